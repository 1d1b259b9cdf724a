using System;
using System.Windows.Threading;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Waits for a view's volume to finish loading: polls the data provider every 100 ms on the
    /// dispatcher that built the helper and raises VolumeLoaded once.
    /// </summary>
    internal sealed class VolumeHelper : IDisposable
    {
        private readonly IWindowLevelDataProvider _dataProvider;
        private readonly DispatcherTimer _timer;

        public event Action VolumeLoaded;

        public VolumeHelper(IWindowLevelDataProvider dataProvider)
        {
            if (dataProvider == null) { throw new ArgumentNullException("dataProvider"); }
            _dataProvider = dataProvider;
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Background, OnTick, Dispatcher.CurrentDispatcher);
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (_dataProvider.IsVolumeLoaded())
            {
                _timer.Stop();
                var handler = VolumeLoaded;
                if (handler != null)
                {
                    handler();
                }
            }
        }

        public void Dispose()
        {
            _timer.Stop();
        }
    }
}
