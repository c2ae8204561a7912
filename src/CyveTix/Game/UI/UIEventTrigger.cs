/*
 * Serializable settings that pair a UI event type, mouse button index and key with a UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI
{
    [System.Serializable]
    public class UIEventTrigger
    {
        public UIEventType type;
        public int button = 0;
        public KeyCode keyCode;
        public UnityEvent unityEvent = null;
    }
}
