using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Interface for adding/removing linked views.
    /// </summary>
    public interface ILinkedViewsMutator
    {
        /// <summary>
        ///   Adds affected view and provided linked views into linked view collection
        /// </summary>
        void AddToLinkedViews(params IViewContext[] contexts);

        /// <summary>
        ///   Removes affected view and provided linked views into linked view collection
        /// </summary>
        void RemoveFromLinkedViews(params IViewContext[] contexts);
    }
}
