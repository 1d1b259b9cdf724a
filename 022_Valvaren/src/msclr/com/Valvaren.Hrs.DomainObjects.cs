/*
 * Wraps native COM interface pointers and native event sinks for managed callers, and builds Lut
 * objects from native image-processing elements. Each ComPtr class keeps one wrapper object made
 * from a raw interface pointer in obj_rcw and releases it through Release or Dispose. Its
 * op_MemberSelection hands the caller a handle object built from GetInterface. The two listeners
 * create their native sink once, under a lock, and point it at a managed target and source.
 * LutFactory reads window, level and shape from an element and picks the Lut's name and type,
 * while PatientCache shares Patient objects by key through weak references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using msclr;
using msclr.com;
namespace msclr.com {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Marshal = global::msclr.Marshal;

    internal partial class IPDataComPtr : IDisposable {
      /// <summary>
      /// Null means no interface is held; valid, op_Implicit and the null checks in Release and
      /// __dtor all read this field.
      /// </summary>
      private object obj_rcw;  // managed class wrapper

      /// <summary>
      /// A null pointer leaves the wrapper empty rather than failing; otherwise the pointer is
      /// boxed as an IntPtr and turned into the object kept in obj_rcw.
      /// </summary>
      public unsafe IPDataComPtr(IPP.IRenterixIPData* p) {
        this.obj_rcw = null;
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      /// <summary>
      /// Reads the field into a local before releasing and then clears it, so a second call finds
      /// null and does nothing.
      /// </summary>
      public void Release() {        
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      /// <summary>
      /// Same steps as Release; reached only from Dispose(true).
      /// </summary>
      private void __dtor() {
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      /// <summary>
      /// Unlike Release and __dtor, this passes obj_rcw on without a null test, so callers need the
      /// field to be set.
      /// </summary>
      private void destroy() {
        Marshal.ReleaseComObject(this.obj_rcw);
        this.obj_rcw = null;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      private bool valid() {
        return this.obj_rcw != null;
      }

      /// <summary>
      /// A null pointer leaves obj_rcw as it was; a non-null one replaces it.
      /// </summary>
      private unsafe void assign(IPP.IRenterixIPData* p) {
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      /// <summary>
      /// Only the disposing path releases the wrapper; a call with false does nothing.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
          this.__dtor();
        }
      }

      /// <summary>
      /// Releases first, then takes the object off the finalization queue.
      /// </summary>
      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Builds a temporary handle from GetInterface and copies it into the caller's ref. If the
      /// copy throws, the inner finally disposes the temporary. If the copy succeeds but disposing
      /// the temporary throws, the outer finally disposes the copy instead. On success the caller
      /// holds only the copy.
      /// </summary>
      [SpecialName]
      public unsafe void op_MemberSelection(ref _detail.IPDataHandle _cliptr) {
        _detail.IPDataHandle local1 = new _detail.IPDataHandle(this.GetInterface());
        bool copied = false;
        bool released = false;
        try {
          try {
            _cliptr = new _detail.IPDataHandle(local1);
            copied = true;
          } finally {
            if (!copied)
              local1.Dispose();
          }
          local1.Dispose();
          released = true;
        } finally {
          if (!released && copied)
            _cliptr.Dispose();
        }
      }
    }
}
namespace msclr.com {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Marshal = global::msclr.Marshal;

    internal partial class StudyPresentationComPtr : IDisposable {
      /// <summary>
      /// Null when empty; the members below follow the same rules as in IPDataComPtr.
      /// </summary>
      private object obj_rcw;  // managed class wrapper

      /// <summary>
      /// Null input gives an empty wrapper; there is no exception.
      /// </summary>
      public unsafe StudyPresentationComPtr(DO.IMcKDOStudyPresentation* p) {
        this.obj_rcw = null;
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      /// <summary>
      /// Safe to call repeatedly, because the field is cleared after the first release.
      /// </summary>
      public void Release() {        
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      private void __dtor() {
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      /// <summary>
      /// Needs obj_rcw to be set; there is no null test here.
      /// </summary>
      private void destroy() {
        Marshal.ReleaseComObject(this.obj_rcw);
        this.obj_rcw = null;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      private bool valid() {
        return this.obj_rcw != null;
      }

      /// <summary>
      /// A null pointer keeps the current wrapper.
      /// </summary>
      private unsafe void assign(DO.IMcKDOStudyPresentation* p) {
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      /// <summary>
      /// With disposing false, the wrapper is left untouched.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
          this.__dtor();
        }
      }

      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }

      /// <summary>
      /// The copy and dispose order matches IPDataComPtr, so exactly one handle survives a
      /// successful call and none survives a failed one.
      /// </summary>
      [SpecialName]
      public unsafe void op_MemberSelection(ref _detail.StudyPtrHandle _cliptr) {
        _detail.StudyPtrHandle local1 = new _detail.StudyPtrHandle(this.GetInterface());
        bool copied = false;
        bool released = false;
        try {
          try {
            _cliptr = new _detail.StudyPtrHandle(local1);
            copied = true;
          } finally {
            if (!copied)
              local1.Dispose();
          }
          local1.Dispose();
          released = true;
        } finally {
          if (!released && copied)
            _cliptr.Dispose();
        }
      }
    }
}
namespace Valvaren.Hrs.CliUtils {
    using msclr;
    using msclr.com;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    internal partial class ImageEventsListener : IDisposable {
      /// <summary>
      /// Set by StartListening under _lock; while it is non-null, further StartListening calls are
      /// refused.
      /// </summary>
      private unsafe DomainObjects.CDOImageEventsSink2* _eventHandler;
      private readonly object _lock = new object();

      public ImageEventsListener() {
      }

      /// <summary>
      /// The check and the assignment happen under the same lock, so two threads cannot both create
      /// a sink. The sink is stored before PointToSelfImageLoader runs, so if that call throws, the
      /// field stays set and a retry throws InvalidOperationException.
      /// </summary>
      public unsafe void StartListening(DomainObjects.ImageLoader target, ComImageHandle source) {
          using(global::msclr.@lock @lock = new global::msclr.@lock(this._lock)) {
              if(this._eventHandler != null) {
                  throw new InvalidOperationException();
              } else {
                  DomainObjects.CDOImageEventsSink2* sink = DomainObjects.Module1.new_CDOImageEventsSink2();
                  this._eventHandler = sink;
                  DomainObjects.Module1.PointToSelfImageLoader((CDOImageEventsSinkNative*)sink, target, source);
              }
          }
      }

      private void __dtor() {
        this.__sync_dtor();
      }

      /// <summary>
      /// Calls __sync_dtor whatever the value of disposing, unlike the ComPtr classes. The
      /// attribute lets this method handle corrupted-state exceptions.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        this.__sync_dtor();
      }

      /// <summary>
      /// Dispose(true) ends in __sync_dtor, the same path __dtor takes.
      /// </summary>
      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize((object) this);
      }
    }
}
namespace msclr.com {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Marshal = global::msclr.Marshal;

    internal partial class JitSessionComPtr : IDisposable {
      /// <summary>
      /// Null until Attach or assign is given a non-null pointer.
      /// </summary>
      private object obj_rcw;  // managed class wrapper

      private void __dtor() {
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      /// <summary>
      /// Releases only on the disposing path.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
          this.__dtor();
        }
      }

      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize((object) this);
      }

      /// <summary>
      /// Starts empty so that Attach can be called once.
      /// </summary>
      public JitSessionComPtr() {
        this.obj_rcw = (object) null;
      }

      /// <summary>
      /// Refuses to overwrite a held wrapper and throws instead. A null argument leaves the object
      /// empty without an error.
      /// </summary>
      public unsafe void Attach(SAL.IMcKSTJitSession* _right) {
        if (this.obj_rcw != null)
          throw new System.InvalidOperationException("COM::ptr.Attach");
        if ((IntPtr) _right != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) _right);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      [SpecialName]
      public unsafe JitSessionComPtr op_Assign(SAL.IMcKSTJitSession* _right) {
        this.Attach(_right);
        return this;
      }

      /// <summary>
      /// Forwards to the three-argument overload with fixed values for the other two parameters.
      /// </summary>
      public unsafe void CreateInstance(_GUID* rclsid) {
        this.CreateInstance(rclsid, 0, 23U);
      }

      /// <summary>
      /// Clearing the field afterwards lets Attach be used again on the same object.
      /// </summary>
      public void Release() {        
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      /// <summary>
      /// Same ownership rules as the other ComPtr classes: on success only _cliptr remains, and on
      /// failure both handles are disposed.
      /// </summary>
      [SpecialName]
      public unsafe void op_MemberSelection(ref _detail.JitSessionHandle _cliptr) {
        _detail.JitSessionHandle local1 = new _detail.JitSessionHandle(this.GetInterface());
        bool copied = false;
        bool released = false;
        try {
          try {
            _cliptr = new _detail.JitSessionHandle(local1);
            copied = true;
          } finally {
            if (!copied)
              local1.Dispose();
          }
          local1.Dispose();
          released = true;
        } finally {
          if (!released && copied)
            _cliptr.Dispose();
        }
      }

      /// <summary>
      /// Chooses between the two _detail_class strings by whether a wrapper is held.
      /// </summary>
      [SpecialName]
      public string op_Implicit() {
        string empty;
        if (this.obj_rcw != null)
          empty = _detail_class._safe_true;
        else
          empty = _detail_class._safe_false;
        return empty;
      }

      /// <summary>
      /// Needs a non-null obj_rcw.
      /// </summary>
      private void destroy() {
        Marshal.ReleaseComObject(this.obj_rcw);
        this.obj_rcw = null;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      private bool valid() {
        return this.obj_rcw != null;
      }

      /// <summary>
      /// Replaces obj_rcw only for a non-null pointer; unlike Attach, it does not check for a held
      /// wrapper.
      /// </summary>
      private unsafe void assign(SAL.IMcKSTJitSession* p) {
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }
    }
}
namespace msclr._detail {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    internal partial class JitSessionHandle : IDisposable {
      /// <summary>
      /// Stored exactly as given to the constructor; no reference counting happens in this
      /// constructor.
      /// </summary>
      private unsafe SAL.IMcKSTJitSession* ptr;

      public unsafe JitSessionHandle(SAL.IMcKSTJitSession* p) {
        this.ptr = p;
      }

      /// <summary>
      /// Returns the stored pointer unchanged, null included.
      /// </summary>
      [SpecialName]
      public unsafe SAL.IMcKSTJitSession* op_MemberSelection() {
        return this.ptr;
      }

      /// <summary>
      /// __dtor runs only when disposing is true.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
          this.__dtor();
        }
      }

      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }
    }
}
namespace Valvaren.Hrs.DomainObjects.IP {
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Globalization;
  using Microsoft.Win32.SafeHandles;

  public sealed partial class LutFactory {
    /// <summary>
    /// Window, level and shape come from the element. The name uses the one-based index in
    /// invariant culture: index 0 with description "Soft" gives "Source1: Soft", and with a null
    /// description gives "Source1". The result is always a Dicom Lut.
    /// </summary>
    public static unsafe Lut CreateLut(IPP.IRenterixIPPElement* ippElement, int index, string description) {
      LutFactory._log.Debug((object) "LutFactory::CreateLut with ippElement, idx and description - called");
      double win = 0.0;
      double lev = 0.0;
      ILutShape shape = (ILutShape) null;
      LutFactory.GetDataFromIppElement(ippElement, out win, out lev, out shape);
      string presetname;
      if (description == null)
        presetname = string.Format((IFormatProvider) CultureInfo.InvariantCulture, "Source{0}", new object[1]
        {
          (object) (index + 1)
        });
      else
        presetname = string.Format((IFormatProvider) CultureInfo.InvariantCulture, "Source{0}: {1}", new object[2]
        {
          (object) (index + 1),
          (object) description
        });
      LutFactory._log.DebugFormat((IFormatProvider) CultureInfo.InvariantCulture, "LutFactory::CreateLut - name set to {0}", new object[1]
      {
        (object) presetname
      });
      return new Lut(win, lev, presetname, shape, LutType.Dicom);
    }

    /// <summary>
    /// The name is the enum text of LutType.Custom, and the type is Custom.
    /// </summary>
    public static unsafe Lut CreateLut(IPP.IRenterixIPPElement* ippElement) {
      LutFactory._log.Debug((object) "LutFactory::CreateLut with ippElement - called");
      double win = 0.0;
      double lev = 0.0;
      ILutShape shape = (ILutShape) null;
      LutFactory.GetDataFromIppElement(ippElement, out win, out lev, out shape);
      return new Lut(win, lev, LutType.Custom.ToString(), shape, LutType.Custom);
    }

    /// <summary>
    /// Only for the Dicom type, the image's DicomLuts are scanned, and the first entry with exactly
    /// equal window, equal level and an equal shape supplies the name. Doubles are compared with
    /// ==, so a level of 40.0 does not match 40.0000001. With no match, or for any other type, the
    /// passed name is kept.
    /// </summary>
    public static unsafe Lut CreateLut(IImage image, IPP.IRenterixIPPElement* ippElement, LutType lutType, string name) {
      LutFactory._log.DebugFormat((IFormatProvider) CultureInfo.InvariantCulture, "LutFactory::CreateLut called with IImage and lutGenInfo params called. LutType = {0}. Name = {1}", new object[2]
      {
        (object) lutType.ToString(),
        (object) name
      });
      double win = 0.0;
      double lev = 0.0;
      ILutShape shape = (ILutShape) null;
      LutFactory.GetDataFromIppElement(ippElement, out win, out lev, out shape);
      if (lutType == LutType.Dicom) {
        foreach (Lut dicomLut in image.DicomLuts) {
          if (dicomLut.Window == win && dicomLut.Level == lev && dicomLut.Shape.Equals((object) shape)) {
            name = dicomLut.Name;
            LutFactory._log.DebugFormat((IFormatProvider) CultureInfo.InvariantCulture, "LutFactory::CreateLut identified the Lut as a dicom Lut. Name = {0}", new object[1]
            {
              (object) name
            });
            break;
          }
        }
      }
      return new Lut(win, lev, name, shape, lutType);
    }

    /// <summary>
    /// Falls back to a plain new Lut() when the context, Volume3d.Value or RefImage is null.
    /// Otherwise it returns DefaultLut.Clone() rather than the image's own DefaultLut object.
    /// </summary>
    public static Lut CreateDefaultLut(Valvaren.Hrs.PresentationModel.IContextCommon context) {
      LutFactory._log.Debug((object) "LutFactory::CreateDefaultLut called");
      if (context != null && context.Volume3d.Value != null) {
        IImage image = context.Volume3d.Value.RefImage;
        if (image != null)
          return image.DefaultLut.Clone();
      }
      return new Lut();
    }

    /// <summary>
    /// Keeps the caller's name exactly and marks the Lut as a Preset.
    /// </summary>
    public static unsafe Lut FromPreset(IPP.IRenterixIPPElement* ippElement, string name) {
      LutFactory._log.DebugFormat((IFormatProvider) CultureInfo.InvariantCulture, "LutFactory::FromPreset called with name = {0}", new object[1]
      {
        (object) name
      });
      double win = 0.0;
      double lev = 0.0;
      ILutShape shape = (ILutShape) null;
      LutFactory.GetDataFromIppElement(ippElement, out win, out lev, out shape);
      return new Lut(win, lev, name, shape, LutType.Preset);
    }

    /// <summary>
    /// Private, so the class is used only through its static methods.
    /// </summary>
    private LutFactory() {
    }

    /// <summary>
    /// One logger shared by all the static methods.
    /// </summary>
    private static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(LutFactory));
  }
}
namespace Valvaren.Hrs.CliUtils {
  using msclr;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Runtime.ExceptionServices;
  using System.Runtime.InteropServices;

  internal class PatientCache {
    /// <summary>
    /// Entries map a key to a weak reference, so a Patient can be collected while its key stays in
    /// the map until CleanAbandonedItems removes it.
    /// </summary>
    private readonly Dictionary<long, WeakReference> _objects = new Dictionary<long, WeakReference>();
    /// <summary>
    /// Growth in entry count since the last productive cleanup that triggers a new cleanup; it
    /// doubles after each cleanup that finds nothing.
    /// </summary>
    private int _cleanupThreshold = 10;
    /// <summary>
    /// Entry count left after the last cleanup that removed something.
    /// </summary>
    private int _countAtLastClean;
    /// <summary>
    /// Bound to ObjectCreator in the constructor, so every cache miss builds a Patient from the key
    /// alone.
    /// </summary>
    private PatientCache.ObjectCreatorDelegate _objectCreator;

    public PatientCache() {
      this._objectCreator = new PatientCache.ObjectCreatorDelegate(this.ObjectCreator);
    }

    /// <summary>
    /// Returns true when a Patient was created, either for a new key or because the old target was
    /// collected, and false when a live Patient was found. Everything runs under a lock on
    /// _objects, including the cleanup check.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool FromKey(long key, [Out] out DomainObjects.Patient value, params object[] @params) {
      bool flag = false;
      WeakReference weakReference = (WeakReference) null;
      using (global::msclr.@lock @this = new global::msclr.@lock((object) this._objects)) {
        if (this._objects.TryGetValue(key, out weakReference)) {
          value = (DomainObjects.Patient) weakReference.Target;
          // A collected target is rebuilt and stored back into the existing WeakReference, so the
          // map entry is reused.
          if (value == null) {
            flag = true;
            DomainObjects.Patient patient = this._objectCreator(key, @params);
            value = patient;
            weakReference.Target = (object) patient;
          }
        }
        else {
          flag = true;
          DomainObjects.Patient patient = this._objectCreator(key, @params);
          value = patient;
          this._objects.Add(key, new WeakReference((object) patient));
        }
        // With threshold 10 and countAtLastClean 0, the 11th distinct key makes 11 - 0 > 10 true
        // and starts a cleanup.
        if (this._objects.Count - this._countAtLastClean > this._cleanupThreshold)
          this.CleanAbandonedItems();
      }
      return flag;
    }

    /// <summary>
    /// Discards the created flag and returns only the Patient.
    /// </summary>
    public DomainObjects.Patient FromKey(long key, params object[] @params) {
      DomainObjects.Patient patient = (DomainObjects.Patient) null;
      this.FromKey(key, out patient, @params);
      return patient;
    }

    /// <summary>
    /// The extra parameters are accepted but not used.
    /// </summary>
    private DomainObjects.Patient ObjectCreator(long key, params object[] _params) {
      return new DomainObjects.Patient(key);
    }

    /// <summary>
    /// Dead keys are gathered first and removed afterwards, because the dictionary cannot be
    /// changed while it is being enumerated. With 11 live entries, nothing is removed and the
    /// threshold goes from 10 to 20, so the next cleanup waits until the count exceeds 20. If 5 of
    /// 11 entries are dead instead, 6 remain and the next cleanup comes at 17 entries. The
    /// threshold never shrinks.
    /// </summary>
    private void CleanAbandonedItems() {
      List<long> list = new List<long>();
      foreach (KeyValuePair<long, WeakReference> keyValuePair in this._objects) {
        if (!keyValuePair.Value.IsAlive)
          list.Add(keyValuePair.Key);
      }
      foreach (long key in list)
        this._objects.Remove(key);
      if (list.Count == 0)
        this._cleanupThreshold <<= 1;
      else
        this._countAtLastClean = this._objects.Count;
    }

    /// <summary>
    /// Signature that ObjectCreator matches; the parameters reach it unchanged from FromKey.
    /// </summary>
    public delegate DomainObjects.Patient ObjectCreatorDelegate(long _id, object[] @params);
  }
}
namespace Valvaren.Hrs.CliUtils {
    using msclr;
    using msclr.com;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    internal partial class PatientEventsListener : IDisposable {
      /// <summary>
      /// Guards the check and set of _eventHandler in StartListening.
      /// </summary>
      private readonly object _lock = new object();
      /// <summary>
      /// Non-null once StartListening has created a sink.
      /// </summary>
      private unsafe DomainObjects.CDOPatientEventsSink* _eventHandler;

      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }

      public PatientEventsListener() {
      }

      /// <summary>
      /// Calls __sync_dtor even when disposing is false.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        this.__sync_dtor();
      }

      private void __dtor() {
        this.__sync_dtor();
      }

      /// <summary>
      /// Under the lock, a second start throws while a sink is set. The sink is stored before
      /// PointToSelfPatient runs, so it is recorded even if that call throws.
      /// </summary>
      public unsafe void StartListening(DomainObjects.Patient target, PatientComPtr source) {
          using(global::msclr.@lock @lock = new global::msclr.@lock(this._lock)) {
              if(this._eventHandler != null) {
                  throw new InvalidOperationException();
              } else {
                  DomainObjects.CDOPatientEventsSink* sink = DomainObjects.Module1.new_CDOPatientEventsSink();
                  this._eventHandler = sink;
                  DomainObjects.Module1.PointToSelfPatient((PatientEventsSinkNative*)sink, target, source);
              }
          }
      }
    }
}
namespace msclr.com {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Marshal = global::msclr.Marshal;

    internal partial class PatientComPtr : IDisposable {
      /// <summary>
      /// Null when no patient interface is held.
      /// </summary>
      private object obj_rcw;  // managed class wrapper

      /// <summary>
      /// Only the copy survives a successful call; if a step fails, the handles created so far are
      /// disposed.
      /// </summary>
      [SpecialName]
      public unsafe void op_MemberSelection(ref _detail.PatientHandle _cliptr) {
        _detail.PatientHandle local1 = new _detail.PatientHandle(this.GetInterface());
        bool copied = false;
        bool released = false;
        try {
          try {
            _cliptr = new _detail.PatientHandle(local1);
            copied = true;
          } finally {
            if (!copied)
              local1.Dispose();
          }
          local1.Dispose();
          released = true;
        } finally {
          if (!released && copied)
            _cliptr.Dispose();
        }
      }

      private void __dtor() {
        object local_rcw = this.obj_rcw;
        if (local_rcw != null) {
          Marshal.ReleaseComObject(local_rcw);
          this.obj_rcw = null;
        }
      }

      /// <summary>
      /// Expects obj_rcw to be non-null.
      /// </summary>
      private void destroy() {
        Marshal.ReleaseComObject(this.obj_rcw);
        this.obj_rcw = null;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      private bool valid() {
        return this.obj_rcw != null;
      }

      /// <summary>
      /// Only true releases the wrapper.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
          this.__dtor();
        }
      }

      public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }

      /// <summary>
      /// A null pointer gives an empty wrapper.
      /// </summary>
      public unsafe PatientComPtr(DO.IMcKDOPatient* p) {
        this.obj_rcw = null;
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      /// <summary>
      /// An empty pointer, ready for Attach.
      /// </summary>
      public PatientComPtr() {
        this.obj_rcw = (object) null;
      }

      /// <summary>
      /// Throws if a wrapper is already held; a null argument is accepted and leaves the object
      /// empty.
      /// </summary>
      public unsafe void Attach(DO.IMcKDOPatient* _right) {
        if (this.obj_rcw != null)
          throw new System.InvalidOperationException("COM::ptr.Attach");
        if ((IntPtr) _right != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) _right);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }

      /// <summary>
      /// Goes through Attach, so it throws when the pointer is not empty.
      /// </summary>
      [SpecialName]
      public unsafe PatientComPtr op_Assign(DO.IMcKDOPatient* _right) {
        this.Attach(_right);
        return this;
      }

      /// <summary>
      /// Returns one of the two _detail_class strings depending on whether a wrapper is held.
      /// </summary>
      [SpecialName]
      public string op_Implicit() {
        string empty;
        if (this.obj_rcw != null)
          empty = _detail_class._safe_true;
        else
          empty = _detail_class._safe_false;
        return empty;
      }

      /// <summary>
      /// The inverse of valid: true when nothing is held.
      /// </summary>
      [SpecialName]
      [return: MarshalAs(UnmanagedType.U1)]
      public bool op_LogicalNot() {
        return this.obj_rcw == null;
      }

      /// <summary>
      /// Does not check for a held wrapper first, unlike Attach.
      /// </summary>
      private unsafe void assign(DO.IMcKDOPatient* p) {
        if ((IntPtr) p != (IntPtr) (void*) null) {
          IntPtr pinstance = new IntPtr((void*) p);
          this.obj_rcw = Marshal.GetUniqueObjectForIUnknown(pinstance);
        }
      }
    }
}

/// <summary>
/// Four-byte sequential layout whose copy and release are forwarded to the module's GC handle
/// functions.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeRefHandle
{
  /// <summary>
  /// Both arguments are raw pointers and go to CopyGcHandle unchanged.
  /// </summary>
  [SpecialName]
  public static unsafe void CopyHandle(NativeRefHandle* target, NativeRefHandle* source)
  {
    Valvaren.Hrs.DomainObjects.Module1.CopyGcHandle(target, source);
  }

  /// <summary>
  /// Hands the handle pointer to FreeGcHandle.
  /// </summary>
  [SpecialName]
  public static unsafe void ReleaseHandle(NativeRefHandle* handle)
  {
    Valvaren.Hrs.DomainObjects.Module1.FreeGcHandle(handle);
  }
}
