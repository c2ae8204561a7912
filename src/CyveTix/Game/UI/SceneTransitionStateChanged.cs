/*
 * Delegate type for a callback that takes a UIScene and a UITransitionState.
 */
namespace CyveTix.Game.UI
{
    public delegate void SceneTransitionStateChanged(UIScene scene, UITransitionState state);
}
