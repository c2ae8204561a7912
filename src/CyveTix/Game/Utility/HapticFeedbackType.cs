/*
 * Three haptic feedback types, LIGHT, MEDIUM and HEAVY, as plain enum values.
 */
namespace CyveTix.Game.Utility {

    public enum HapticFeedbackType {
        LIGHT,
        MEDIUM,
        HEAVY
    }
}
