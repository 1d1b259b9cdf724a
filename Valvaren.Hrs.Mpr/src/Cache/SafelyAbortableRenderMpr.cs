using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Renders MPR images through an abortable render client: while a render runs, the aborter
    /// firing aborts it on the service; each render first resets the service so that an earlier
    /// abort does not stop it. The mechanism is SafelyAbortableVolumeRenderingServiceBase's, as
    /// for the IP and VR renders.
    /// </summary>
    public class SafelyAbortableRenderMpr : SafelyAbortableVolumeRenderingServiceBase, IRenderMprClient
    {
        /// <summary>
        /// The wrapped service, typed so that RenderMpr can call it directly.
        /// </summary>
        private readonly IAbortableRenderMprClient _volumeServices;

        public SafelyAbortableRenderMpr(IAborter aborter, IAbortableRenderMprClient volumeServices)
            : base(aborter, volumeServices)
        {
            _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
        }

        /// <summary>
        /// A render client for callers without an aborter: it resets the service before each
        /// render.
        /// </summary>
        public static IRenderMprClient CreateAutoResetRenderClient(IAbortableRenderMprClient volumeServices)
        {
            return new SafelyAbortableRenderMpr(null, volumeServices);
        }

        public IBuffer<ushort> RenderMpr(int width, int height, Matrix44 volumeToViewTransform, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels)
        {
            return ResetAndRender(() => _volumeServices.RenderMpr(width, height, volumeToViewTransform, slabRenderingMode, sliceCount, sliceSpacingVoxels));
        }
    }
}
