/*
 * Abstract contract: report an element count and fetch one element's interface by index.
 */
using System;

namespace Valvaren.Hrs.Services.ImageProvider
{
    internal abstract class ManagedEnumerator
    {
        public abstract int GetSize();

        public abstract unsafe void GetElementAtIndex(UInt32 inIndex, _GUID* iRiid, IUnknown** oppElement);
    }
}
