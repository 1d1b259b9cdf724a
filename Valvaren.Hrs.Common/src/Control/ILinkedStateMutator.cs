using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Interface for updating view from laed views.
    /// </summary>
    public interface ILinkedStateMutator
    {
        /// <summary>
        ///   Updates view from linked views view states using provided transformation matrix.
        /// </summary>
        void UpdateFromLinkedView(IViewState viewState, Matrix44 transform);
    }
}
