/*
 * Transition states; the example treats every state except Changed as busy.
 */
namespace CyveTix.Game.UI
{
    public enum UITransitionState
    {
        None,
        FadeIn,
        Opaque,
        FadeOut,
        Transparent,
        Changed
    }
}
