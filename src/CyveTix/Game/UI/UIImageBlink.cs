/*
 * Each frame, blends the attached Image's color between the first two colors, weighted by an
 * animation curve sampled at a time that loops through 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;
namespace CyveTix.Game.UI
{
    public class UIImageBlink : MonoBehaviour
    {
        public float speed = 1;
        Image image;

        void Start()
        {
            image = GetComponent<Image>();
        }

        public AnimationCurve animation;

        public Color[] colors;

        void Update()
        {           
            time = time + Time.deltaTime * speed;
            // Wraps the time back into range, so at speed 2 a total of 1.2 becomes 0.2, while
            // exactly 1 is kept.
            while (time > 1)
            {
                time = time - 1;
            }
            float a = animation.Evaluate(time);
            image.color = Color.Lerp(colors[0], colors[1], a);
        }
        float time;
    }
}
