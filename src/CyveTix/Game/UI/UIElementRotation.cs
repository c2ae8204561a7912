/*
 * Spins this object's RectTransform about its Z axis at RotateSpeed degrees per second, scaled by
 * frame time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveTix.Game.UI
{
    public class UIElementRotation : MonoBehaviour
    {
        private RectTransform rt;
        public float RotateSpeed;
        private void Awake()
        {
            rt = GetComponent<RectTransform>();
        }

        private void Update()
        {
            if(rt != null)
                rt.Rotate(0, 0, RotateSpeed * Time.deltaTime);
        }
    }
}
