/*
 * Sizes and places a world-space object to match a UI rect. Execute, also reached through
 * Initialize, starts a coroutine that waits for the end of the frame, computes a uniform scale
 * from the rect's width or height, moves this object to the rect's world position and then invokes
 * the caller's action. The canvas and rect must be assigned before Awake, and the height in units
 * comes from the canvas camera's orthographicSize.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

namespace CyveTix.Game.UI
{
    public class UIRectToWorldScale : UIElement
    {
        [System.Serializable] public enum Match { Width, Height }

        public RectTransform rectTransform;
        private CanvasScaler canvasScaler;
        public Canvas canvas;
        public Match match = Match.Width;
        public float WorldUnits = 1;

        /// <summary>
        /// Position in world space
        /// </summary>
        public Vector2 WorldPosition { get { return transform.position; } set { transform.position = value; } }

        public float Scale { get; private set; }
        public bool IsActive { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }

        private void Awake()
            {
            canvasScaler = canvas.GetComponent<CanvasScaler>();
            }
  
        public override void Initialize(UnityAction action)
        {
            Execute(action);
        }

        public float GetScaleValue()
        {
            // Blends the reference width and height by matchWidthOrHeight. Example: 1080x1920 at
            // 0.5 gives 1500.
            float referenceValue = Mathf.Lerp(canvasScaler.referenceResolution.x, canvasScaler.referenceResolution.y, canvasScaler.matchWidthOrHeight);
            float canvasHeightInUnits = canvas.worldCamera.orthographicSize * 2f ;
            float rectPercent = 0;

            switch (match)
            {
                case Match.Width:
                    rectPercent = rectTransform.rect.width / referenceValue;
                    break;
                case Match.Height:
                    rectPercent = rectTransform.rect.height / referenceValue;
                    break;
            }

            // Example: reference value 1920 (match 1) and rect height 480 give 0.25;
            // orthographicSize 5 gives 10 units, so the scale is 2.5 with WorldUnits 1.
            return ((rectPercent * canvasHeightInUnits) / WorldUnits);
        }

        IEnumerator UpdateTransform(UnityAction action)
        {
            yield return new WaitForEndOfFrame();
            Scale = GetScaleValue();
            transform.localScale = new Vector3(Scale, Scale, Scale);
            // Assigning through the Vector2 property sets z to 0.
            WorldPosition = rectTransform.position;
            Debug.Log("Pos: " + WorldPosition);
            action.Invoke();
        }

        public override void Execute(UnityAction action)
        {
            StartCoroutine(UpdateTransform(action));
        }
    }
}
