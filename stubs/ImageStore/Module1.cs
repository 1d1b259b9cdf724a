// Stands in for the native half of 027's image provider (its Module1 functions and native classes,
// outside code): the COM enumerator over a ManagedEnumerator and the image events sink that passes
// the store's image events to the managed Image. Kept under 027's namespace, apart from the other
// parts' Module1.
using System;
using System.Runtime.InteropServices;
using SAL;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>COM's IUnknown (unknwn.h), as 027's enumerator hands out its elements.</summary>
    internal struct IUnknown
    {
    }

    /// <summary>The native enumerator: a handle on the ManagedEnumerator it serves.</summary>
    internal struct CEnumerator
    {
    }

    /// <summary>The native image events sink: a handle on its ImageEventsSink.</summary>
    internal struct CDOImageEventsSink
    {
    }

    /// <summary>The sink as its advise function takes it.</summary>
    internal struct NativeSinkBinding
    {
    }

    /// <summary>The image server's attribute value types (RenterixAG type library).</summary>
    internal enum tagERenterixAGAttributeType
    {
        kRenterixAG_AttributeType_UInt8 = 1,
        kRenterixAG_AttributeType_UInt16 = 2,
        kRenterixAG_AttributeType_Int16 = 3,
        kRenterixAG_AttributeType_Int32 = 4,
        kRenterixAG_AttributeType_UInt32 = 5,
        kRenterixAG_AttributeType_Single = 6,
        kRenterixAG_AttributeType_Double = 7
    }

    /// <summary>A sink advised to one image: passes the image's status changes to its managed Image.</summary>
    internal sealed class ImageEventsSink
    {
        public Image Target;
        public StoredImage Source;

        public void OnStatusChanged(object sender, EventArgs e)
        {
            Image target = Target;
            if (target != null)
            {
                target.PixelDataChanged();
            }
        }
    }

    internal static unsafe class Module1
    {
        public static CEnumerator* CreateEnumerator(ManagedEnumerator callback)
        {
            return (CEnumerator*)GCHandle.ToIntPtr(GCHandle.Alloc(callback));
        }

        public static ManagedEnumerator EnumeratorOf(IRenterixGERandomEnumX* enumerator)
        {
            return (ManagedEnumerator)GCHandle.FromIntPtr((IntPtr)enumerator).Target;
        }

        public static void ReleaseEnumerator(CEnumerator* enumerator)
        {
            if (enumerator != null)
            {
                GCHandle.FromIntPtr((IntPtr)enumerator).Free();
            }
        }

        public static CDOImageEventsSink* CreateEventHandler()
        {
            return (CDOImageEventsSink*)GCHandle.ToIntPtr(GCHandle.Alloc(new ImageEventsSink()));
        }

        public static void AdviseEventHandler(NativeSinkBinding* sink, Image target, msclr.com.ba source)
        {
            ImageEventsSink events = (ImageEventsSink)GCHandle.FromIntPtr((IntPtr)sink).Target;
            events.Target = target;
            events.Source = source.Stored;
            events.Source.StatusChanged += events.OnStatusChanged;
        }

        public static void RevokeEventHandler(CDOImageEventsSink* sink)
        {
            if (sink == null)
            {
                return;
            }
            GCHandle handle = GCHandle.FromIntPtr((IntPtr)sink);
            ImageEventsSink events = (ImageEventsSink)handle.Target;
            if (events.Source != null)
            {
                events.Source.StatusChanged -= events.OnStatusChanged;
            }
            events.Target = null;
            handle.Free();
        }
    }
}
