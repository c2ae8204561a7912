/*
 * Base UI component whose Initialize and Execute take a callback and do nothing unless overridden.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI
{
    public class UIElement : MonoBehaviour
    {
        public virtual void Initialize(UnityAction action) { }

        public virtual void Execute(UnityAction action) { }
    }
}
