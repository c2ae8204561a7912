using UnityEngine;

namespace CyveTix.Game.UI
{
    /// <summary>
    /// Receives GUI events from UIManager. Only the most recently added listener is called.
    /// </summary>
    public interface UIEventListener
    {
        void OnEvent(Event pEvent);
    }
}
