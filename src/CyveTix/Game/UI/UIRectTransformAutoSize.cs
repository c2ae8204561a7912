/*
 * Resizes this RectTransform once, in Awake, to the summed preferred sizes of its children that
 * carry a layout element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    public class UIRectTransformAutoSize : MonoBehaviour
    {
        public bool autoSizeWidth = true;
        public bool autoSizeHeight = true;

        private RectTransform rectTransform;

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            CalculateSize();
        }

        void CalculateSize()
        {
            var canvasSize = rectTransform.sizeDelta;
            Vector2 size = Vector2.zero;

            // Example: children preferring heights 40 and 60 give height 100. A disabled axis
            // takes the current sizeDelta value, but with no qualifying child both axes become 0.
            for (int i = 0; i < transform.childCount; ++i)
            {
                var layout = transform.GetChild(i).GetComponent<ILayoutElement>();
                if (rectTransform != null && (layout != null))
                {
                    if(autoSizeWidth)
                        size.x += layout.preferredWidth;
                    else
                        size.x = canvasSize.x;

                    if (autoSizeHeight)
                        size.y += layout.preferredHeight; 
                    else
                        size.y = canvasSize.y;
                }

              
            }


            rectTransform.sizeDelta = size;
        }
    }
}
