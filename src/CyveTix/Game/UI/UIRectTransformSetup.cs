/*
 * Polls the screen orientation every delay seconds and, on a change, reapplies edge offsets to
 * this RectTransform and raises the static OrientationChanged event. The serialized orientation
 * value is the starting point, so nothing is applied at start if it already matches the screen.
 * Polling stops once the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    public delegate void OnOrientationChanged(ScreenOrientation orientation);
    public class UIRectTransformSetup : MonoBehaviour
    {
        public float LeftOffset;
        public float RightOffset;
        public float TopOffset;
        public float BottomOffset;

        RectTransform rectTransform;
        public float delay = 0.1f;

        /// <summary>
        /// Static, so each instance raises it; with several instances one change raises it several
        /// times.
        /// </summary>
        public static event OnOrientationChanged OrientationChanged;
        public ScreenOrientation orientation;

        bool alive = true;
        bool isIPhone;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            StartCoroutine(CheckForChange());
        }

        IEnumerator CheckForChange()
        {
            while (alive)
            {
                if (orientation != Screen.orientation)
                {
                    orientation = Screen.orientation;
                    SetRectTransformState();
                    OrientationChanged?.Invoke(orientation);
                }

                yield return new WaitForSeconds(delay);
            }
        }

        void SetRectTransformState()
        {
            switch (orientation)
            {
                case ScreenOrientation.LandscapeLeft:
                    rectTransform.offsetMin = new Vector2(LeftOffset, BottomOffset);
                    rectTransform.offsetMax = new Vector2(-RightOffset, -TopOffset);
                    break;
                case ScreenOrientation.LandscapeRight:
                    // Right landscape swaps sides, putting RightOffset and TopOffset on the left
                    // and bottom edges; other orientations keep the current offsets.
                    rectTransform.offsetMin = new Vector2(RightOffset, TopOffset);
                    rectTransform.offsetMax = new Vector2(-LeftOffset, -BottomOffset);
                    break;
                default:
                    break;
            }

        }

        void OnDestroy()
        {
            alive = false;
        }
    }
}
