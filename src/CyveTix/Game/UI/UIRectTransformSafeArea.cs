/*
 * Fits this RectTransform's anchors to the screen safe area once, in Awake; later safe-area
 * changes are not applied and offsets are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    public class UIRectTransformSafeArea : MonoBehaviour
    {
        private RectTransform rectTransform;
        private Rect safeArea;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            safeArea = Screen.safeArea;

            ApplySafeArea(safeArea);
        }

        private void ApplySafeArea(Rect area)
        {
            var minAnchor = area.position;
            var maxAnchor = area.position + area.size;

            // Converts pixels to 0 to 1 anchors. Example: on a 1000x2000 screen, a safe area at
            // (0,100) sized 1000x1800 gives anchors (0,0.05) to (1,0.95).
            minAnchor.x /= Screen.width;
            minAnchor.y /= Screen.height;
            maxAnchor.x /= Screen.width;
            maxAnchor.y /= Screen.height;

            rectTransform.anchorMin = minAnchor;
            rectTransform.anchorMax = maxAnchor;
        }
    }
}
