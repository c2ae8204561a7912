/*
 * Whenever this rect's size changes, looks up IRectTransformUpdate on the parent object each time
 * and calls its UpdateTransform; without one nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    public class UIRectTransformUpdate : MonoBehaviour
    {
        public GameObject parent;
        IRectTransformUpdate parentTransform;

        private void OnRectTransformDimensionsChange()
        {
            if(parent != null)
            {
                parentTransform = parent.GetComponent<IRectTransformUpdate>();
                if (parentTransform != null)
                {
                    parentTransform.UpdateTransform();
                }
            }      
        }
    }
}
