/*
 * Abstract base for objects that draw into a WriteableBitmap at a given resolution. Render hands
 * the call straight to the subclass's DoRender. As a DerivedStateUpdate, its update step reports
 * success even when inputs are invalid. Per-resolution invalidation is sealed as a no-op, so
 * subclasses cannot turn it back on. Disposal follows the standard pattern: a finalizer plus a
 * public Dispose that suppresses it.
 */
using System.Windows.Media.Imaging;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;


namespace Valvaren.Hrs.Framework.Underlay
{
    public abstract class Underlay : DerivedStateUpdate, IUnderlay
    {
        protected abstract StatusCode DoRender(WriteableBitmap underlayBitmap, Resolution resolution);		

        protected Underlay (UpdateType type, Resolution defaultResolution, params Resolution[] otherValidResolutions)
            : base(type, defaultResolution, otherValidResolutions)
        {
        }

        /// <summary>
        /// Runs only if Dispose() was never called, and passes false so that managed objects are
        /// not touched during finalisation.
        /// </summary>
        ~Underlay()
        {
            Dispose(false);
        }

        #region IUnderlay Members
        public StatusCode Render(WriteableBitmap underlayBitmap, Resolution resolution)
        {
            return DoRender(underlayBitmap, resolution);
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {             
            Dispose(true);
            // Once disposal has run explicitly, the finalizer is no longer needed.
            System.GC.SuppressFinalize(this);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Both branches return Success, so inputsValid never changes the result. Subclasses deal
        /// with invalid inputs when rendering.
        /// </summary>
        protected override StatusCode DoUpdate(IAborter aborter, Resolution resolution, bool freshStart, bool inputsValid)
        {
            if (inputsValid)
            { 
                return StatusCode.Success;
            } 
            
            // Having invalid inputs for an underlay is NOT a failure case. It is
            // something that the derived class allows for and handles in the DoRender()
            // routine.
            return StatusCode.Success;
        }

        /// <summary>
        /// Sealed with an empty body, so calls asking to invalidate a resolution have no effect for
        /// any underlay.
        /// </summary>
        protected override sealed void MarkResolutionInvalid(Resolution resolution)
	    {
            // Intentionally make this function inert.
	    }
        #endregion

        #region Private
        
        bool _disposed = false;
		
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {

            }
            _disposed = true;
        }
        #endregion
    }
}
