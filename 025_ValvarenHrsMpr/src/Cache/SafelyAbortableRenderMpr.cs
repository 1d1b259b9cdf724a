using System;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Renders MPR images through an abortable render client: while a render runs, the aborter
    /// firing aborts it on the service; each render first resets the service so that an earlier
    /// abort does not stop it.
    /// </summary>
    public class SafelyAbortableRenderMpr : IRenderMprClient, IDisposable
    {
        private readonly IAborter _aborter;
        private readonly IAbortableRenderMprClient _volumeServices;
        private readonly object _lock = new object();
        private bool _rendering;

        public SafelyAbortableRenderMpr(IAborter aborter, IAbortableRenderMprClient volumeServices)
        {
            _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
            _aborter = aborter;
            if (_aborter != null)
            {
                _aborter.AbortedChanged += OnAbortedChanged;
            }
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
            lock (_lock)
            {
                _volumeServices.Reset();
                _rendering = true;
            }
            try
            {
                // An abort that came before the render started still counts.
                if (_aborter != null && _aborter.HasAborted)
                {
                    _volumeServices.Abort();
                }
                return _volumeServices.RenderMpr(width, height, volumeToViewTransform, slabRenderingMode, sliceCount, sliceSpacingVoxels);
            }
            finally
            {
                lock (_lock)
                {
                    _rendering = false;
                }
            }
        }

        private void OnAbortedChanged(object sender, EventArgs e)
        {
            lock (_lock)
            {
                if (_rendering && _aborter.HasAborted)
                {
                    _volumeServices.Abort();
                }
            }
        }

        public void Dispose()
        {
            if (_aborter != null)
            {
                _aborter.AbortedChanged -= OnAbortedChanged;
            }
        }
    }
}
