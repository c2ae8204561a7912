namespace CyveTix.Game.UI
{
    /// <summary>
    /// Implemented by a component that UIRectTransformUpdate notifies when a child rect changes size.
    /// </summary>
    public interface IRectTransformUpdate
    {
        void UpdateTransform();
    }
}
