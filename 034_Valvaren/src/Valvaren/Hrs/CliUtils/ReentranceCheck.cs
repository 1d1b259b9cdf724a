/*
 * Detects reentrant entry into a code region by counting entries on a shared ReentranceGuard. Each
 * check atomically increments the guard's token and remembers the value it held before. Only the
 * outermost check, which saw zero, resets the token when disposed.
 */
using System;
using System.Threading;

namespace Valvaren.Hrs.CliUtils
{
    class ReentranceCheck : IDisposable
    {
        #region Private Fields

        private ReentranceGuard _guard;
        private int _guardValue;
        private int _lastCheck;

        #endregion

        #region Constructor

        public ReentranceCheck(ReentranceGuard guard)
        {
            _guard = guard;
            // Example: the outer check sees 0 and the token becomes 1; an inner check sees 1, the
            // token becomes 2, and the inner check reports Reentering.
            int n = (Interlocked.Increment(ref _guard.Token) - 1);
            _guardValue = n;
            _lastCheck = n;
        }

        #endregion

        #region Public methods

        void cleanup() {
            // Inner checks leave the token as it is; the outermost check sets it straight back to
            // 0, which clears all nested counts at once.
            if (_guardValue == 0) {
                Interlocked.Exchange(ref _guard.Token, 0);
            }
        }

        public bool Reentering
        {
            get
            {
                return _guardValue != 0;
            }
        }

        /// <summary>
        /// Lets a check be tested directly in a condition: true means reentering.
        /// </summary>
        public static implicit operator bool(ReentranceCheck check)
        {
            return check._guardValue != 0;
        }

        public void VerifyAccess()
        {
            if (_guardValue != 0)
            {
                throw new InvalidOperationException("Reentrance detected." 
                    + "This method does not support reentrance.");
            }
        }
        #endregion

        #region Dispose Method

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.cleanup();
            }
        }
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Dispose Method
    }
}
