/*
 * Pairs a name with a HapticFeedbackLevel flags value.
 */
namespace CyveTix.Game.Utility {

    public class HapticOption {
        public string name;
        public HapticFeedbackLevel value;
    }
}
