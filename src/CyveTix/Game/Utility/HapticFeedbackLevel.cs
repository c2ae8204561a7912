using System;

namespace CyveTix.Game.Utility {

    /// <summary>
    /// Flags: HapticFeedback.vibrate( type, level ) plays only when the current level shares a bit
    /// with the requested one.
    /// </summary>
    [Flags]
    public enum HapticFeedbackLevel {
        None = 0,
        Light = 1,
        Medium = 2,
        Heavy = 4
    }
}
