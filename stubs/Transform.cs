// Stand-in for the Unity engine's transforms: not the engine itself. Positions are kept as
// given; nothing is laid out or rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();

        public Transform parent => parent_;
        public Transform root => parent_ == null ? this : parent_.root;
        public int childCount => children.Count;
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; set; }

        public void SetParent(Transform p)
        {
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        /// <summary>
        /// Adds each angle and takes % 360, so turning 0 by -30 leaves -30; Unity composes
        /// rotations and reports eulerAngles from 0 to 360, giving 330.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            eulerAngles = new Vector3((eulerAngles.x + xAngle) % 360, (eulerAngles.y + yAngle) % 360, (eulerAngles.z + zAngle) % 360);
    }

    public class RectTransform : Transform
    {
        Vector2 size;

        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta
        {
            get => size;
            set
            {
                if (value == size) return;
                size = value;
                foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
                    mb.Send("OnRectTransformDimensionsChange");
            }
        }

        public Rect rect => new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y);

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            float[] xs = { r.x, r.x, r.x + r.width, r.x + r.width };
            float[] ys = { r.y, r.y + r.height, r.y + r.height, r.y };
            for (int i = 0; i < 4; i++)
                corners[i] = position + new Vector3(xs[i] * localScale.x, ys[i] * localScale.y, 0);
        }
    }
}
