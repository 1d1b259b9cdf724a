/*
 * Holds a single COM object reference and releases it through Marshal.ReleaseComObject when it is
 * replaced or disposed. Attach lets go of any current object before storing the new one.
 * GetInterface returns the held reference without giving up ownership. Dispose performs the final
 * release.
 */
namespace Interop.com
{
    internal class ComObjectHolder : System.IDisposable
    {
        private object obj_rcw;

        public ComObjectHolder()
        {
            obj_rcw = null;
        }

        // Przejecie referencji com (msclr com::ptr Attach)
        public void Attach(object _right)
        {
            // Releasing first means a replaced object does not keep its COM reference count
            // raised.
            ReleaseObject();
            obj_rcw = _right;
        }

        public object GetInterface()
        {
            return obj_rcw;
        }

        private void ReleaseObject()
        {
            object s = obj_rcw;
            if (s != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(s);
                // Clearing the field makes a repeated release, such as calling Dispose twice, do
                // nothing.
                obj_rcw = null;
            }
        }

        // Destruktor com
        private void destroy()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        // Sprawdzenie poprawnoci com
        private bool valid()
        {
            return obj_rcw != null;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose call releases the object, because with disposing false
            // nothing is done.
            if (disposing)
            {
                ReleaseObject();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
