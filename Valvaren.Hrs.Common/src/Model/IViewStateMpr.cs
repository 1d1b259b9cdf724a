namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Interface defining MPR-related view state properties.
    /// </summary>
    public interface IViewStateMpr : IViewStateViewport, IViewState3d, IViewStateIp
    {
        /// <summary>
        /// Together with the slab thickness in millimetres, this defines the MPR plane.
        /// </summary>
        Orientation MprOrientation { get; }

        double SlabThicknessMm { get; }
    }
}
