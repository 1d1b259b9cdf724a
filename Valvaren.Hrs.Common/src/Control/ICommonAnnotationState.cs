using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   This interface defines state properties common to the interface between an instance of an 
    ///   IAnnotatoinOverlayWidget and its parent instance of AnnotationView.
    /// </summary>
    public interface ICommonAnnotationState
    {
        /// <summary>
        /// The volume outline in view coordinates is shared by the parent view with its annotation
        /// widgets.
        /// </summary>
        IReadOnlyState<Polygon> VolumeBoundsInView { get; }
        ICursorManager CursorManager { get; }
    }
}
