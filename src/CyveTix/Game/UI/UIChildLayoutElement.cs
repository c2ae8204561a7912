/*
 * Copies the content rect's height (sizeDelta.y) into this object's LayoutElement preferred height
 * once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    [System.Serializable]
    public class UIChildLayoutElement : MonoBehaviour
    {
        [SerializeField] public RectTransform contentRect;
        [SerializeField] public float maxHeight;
  
        void Start()
        {
            GetComponent<LayoutElement>().preferredHeight = contentRect.sizeDelta.y;
        }
    }
}
