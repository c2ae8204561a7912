/*
 * Four UI event kinds: key down or up, mouse down or up.
 */
namespace CyveTix.Game.UI
{
    public enum UIEventType
    {
        KeyDown,
        KeyUp,
        MouseDown,
        MouseUp
    }
}
