using System;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Base of the wrappers that render through an abortable volume service: while a render runs,
    /// the aborter firing aborts it on the service; each render first resets the service so that
    /// an earlier abort does not stop it. The wrapper also forwards Abort and Reset.
    /// </summary>
    public abstract class SafelyAbortableVolumeRenderingServiceBase : IAbortVolumeRendering, IDisposable
    {
        private readonly IAborter _aborter;
        private readonly IAbortVolumeRendering _volumeServices;
        private readonly object _lock = new object();
        private bool _rendering;

        protected SafelyAbortableVolumeRenderingServiceBase(IAborter aborter, IAbortVolumeRendering volumeServices)
        {
            _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
            _aborter = aborter;
            if (_aborter != null)
            {
                _aborter.AbortedChanged += OnAbortedChanged;
            }
        }

        /// <summary>
        /// Resets the service, then runs the render; an abort that came before the render started
        /// still counts.
        /// </summary>
        protected T ResetAndRender<T>(Func<T> render)
        {
            lock (_lock)
            {
                _volumeServices.Reset();
                _rendering = true;
            }
            try
            {
                if (_aborter != null && _aborter.HasAborted)
                {
                    _volumeServices.Abort();
                }
                return render();
            }
            finally
            {
                lock (_lock)
                {
                    _rendering = false;
                }
            }
        }

        public void Abort()
        {
            _volumeServices.Abort();
        }

        public void Reset()
        {
            _volumeServices.Reset();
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
