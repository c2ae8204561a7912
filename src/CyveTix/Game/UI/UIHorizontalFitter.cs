/*
 * Waits until the end of the first frame after Start, then logs the View rect and its four
 * world-space corners and sets Initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    public class UIHorizontalFitter : MonoBehaviour
    {
        public bool Initialized { get; private set; }
        public RectTransform View;

        Vector3[] viewCorners = new Vector3[4];

        private void Awake()
        {
            
        }

        private void Start()
        {
            StartCoroutine(Initialize());
        }

        IEnumerator Initialize()
        {
            // Waiting for the end of the frame lets layout size View before its rect and corners
            // are read.
            yield return new WaitForEndOfFrame();
            Debug.Log("View Size: " + View.rect);
            // Fills the array in the order bottom-left, top-left, top-right, bottom-right.
            View.GetWorldCorners(viewCorners);

            for(int i = 0; i < viewCorners.Length; i++)
            Debug.Log("corners: " + viewCorners[i]);
            Initialized = true;
        }
    }
}
