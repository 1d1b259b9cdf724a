// Stands in for msclr::lock (msclr/lock.h of the C++/CLI support library): takes the monitor of an
// object for the lifetime of the lock and gives it back on Dispose.
using System;
using System.Threading;

namespace msclr
{
    internal sealed class @lock : IDisposable
    {
        private readonly object _object;
        private bool _locked;

        public @lock(object @object)
        {
            _object = @object;
            Monitor.Enter(_object, ref _locked);
        }

        public void Dispose()
        {
            if (_locked)
            {
                _locked = false;
                Monitor.Exit(_object);
            }
        }
    }
}
