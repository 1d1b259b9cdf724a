/*
 * Saves a payload as a derived image, a secondary-capture image or an image in a derived series,
 * and refreshes a study after a new derived series. Each public save method packs its arguments
 * into a SaveDerivedImageParams object and hands it to MtaThread.Execute with
 * SaveToFileInMtaThread as the callback. It then returns the shared _saveSucceeded flag, so the
 * callback and the caller talk only through that field. The class also owns three native buffers,
 * freed by CleanUpBuffers from Dispose or from the finalizer. A static helper imports the
 * payload's common attributes into native DICOM objects.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using log4net;

namespace Valvaren.Hrs.DomainObjects
{
    public partial class DerivedImageHelper : IDisposable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe DerivedImageHelper()
        {
            // 26851 - initialize all private pointers to 0.
            _pixelData = null;
            _keyviewStateBuffer = null;
            _volumeIdentBuffer = null;
        }

        #region Dispose and Finalize

        /// <summary>
        /// The finalizer frees the native buffers directly, so they are released even when Dispose
        /// is never called.
        /// </summary>
        ~DerivedImageHelper()
        {
            CleanUpBuffers();
        }

        #endregion

        #region IDerivedImageHelper Members

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SaveAsDerivedImage(Payload payload, DerivedImageInfo derivedImageInfo)
        {
            // A fresh params object per call carries the arguments to the MTA callback, which
            // receives a single object.
            SaveDerivedImageParams param = new SaveDerivedImageParams();
            param.payload_ = payload;
            param.derivedImageInfo_ = derivedImageInfo;
            param.secondaryCaptureInfo_ = null;
            param.forDerivedSeries = false;
            // The flag read below is the value SaveToFileInMtaThread leaves behind;
            // forDerivedSeries false selects the plain derived-image path.
            MtaThread.Execute(SaveToFileInMtaThread, param);

            return _saveSucceeded;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SaveAsSecondaryCaptureDerivedImage(Payload payload, SecondaryCaptureInfo derivedImageInfo)
        {
            SaveDerivedImageParams param = new SaveDerivedImageParams();
            param.payload_ = payload;
            param.derivedImageInfo_ = null;
            // Only secondaryCaptureInfo_ is set, which steers SaveToFileInMtaThread into its
            // secondary-capture branch.
            param.secondaryCaptureInfo_ = derivedImageInfo;
            MtaThread.Execute(SaveToFileInMtaThread, param);
            return _saveSucceeded;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SaveToDerivedSeries(Payload payload, DerivedImageInfo derivedImageInfo)
        {
            SaveDerivedImageParams param = new SaveDerivedImageParams();
            param.payload_ = payload;
            param.derivedImageInfo_ = derivedImageInfo;
            param.secondaryCaptureInfo_ = null;
            // Same as SaveAsDerivedImage except that forDerivedSeries is true, which is passed
            // through to the five-argument save overload.
            param.forDerivedSeries = true;
            MtaThread.Execute(SaveToFileInMtaThread, param);

            return _saveSucceeded;
        }

        public void RefreshStudyForNewDerivedSeries(long studyId)
        {
            // The study id is boxed and passed to RefreshStudyInMtaThread on the MTA thread.
            MtaThread.Execute(RefreshStudyInMtaThread, studyId);
        }

        #endregion

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        private void SaveToFileInMtaThread(Object @params)
        {
            // Reset first, so a null argument or an info object of an unmatched type returns false
            // to the public caller.
            _saveSucceeded = false;
            SaveDerivedImageParams param = (SaveDerivedImageParams)@params;
            if ( null != param)
            {
                // The type test is exact: an instance of a subclass of DerivedImageInfo does not
                // match and falls through to the secondary-capture check. The info goes in the
                // second and third positions, with null in the fourth.
                if (null != param.derivedImageInfo_ && param.derivedImageInfo_.GetType() == typeof(DerivedImageInfo))
                {
                    DerivedImageInfo info = param.derivedImageInfo_;

                    SaveToFileInMtaThread(param.payload_, info, info, null, param.forDerivedSeries);

                }
                else if (null != param.secondaryCaptureInfo_ && param.secondaryCaptureInfo_.GetType() == typeof(SecondaryCaptureInfo))
                {
                    SecondaryCaptureInfo info = param.secondaryCaptureInfo_;
                    // Here the info fills the second and fourth positions and the third is null,
                    // mirroring the derived-image branch.
                    SaveToFileInMtaThread(param.payload_, info, null, info, param.forDerivedSeries);
                }
            }

        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static unsafe bool ImportCommonAttributes(Payload payload, void** metaInfo, void *** dcm)
        {
            // A null payload or an empty CommonAttributes array returns false without touching
            // metaInfo or dcm.
            if (payload == null)
            {
                return false;
            }

            int bytes = payload.CommonAttributes.Length;

            if (bytes == 0)
            {
                return false;
            }

            // The managed byte array is copied into a native heap block because
            // diobj_import_stream takes a native pointer; the block is freed right after the
            // import.
            byte* pData = (byte*)Module1.AllocHeapBlock((UInt32)bytes);
            IntPtr pSource = new IntPtr(pData);
            Marshal.Copy(payload.CommonAttributes, 0, pSource, bytes);
            int result = Module1.diobj_import_stream(pData, (uint) bytes, 0, metaInfo, dcm);
            
            Module1.FreeTaskMem(pData);

            // A native result of 0 counts as success; any other value returns false.
            return (bool)(result == 0);
        }

        #region Buffer management

        /// <summary>
        /// Each pointer is freed only when non-null and is then set to null, so a second call frees
        /// nothing twice.
        /// </summary>
        private unsafe void CleanUpBuffers()
        {
            if ( _keyviewStateBuffer != null)
            {
                Module1.FreeTaskMem(_keyviewStateBuffer);
                _keyviewStateBuffer = null;
            }
            if (_volumeIdentBuffer != null)
            {
                Module1.FreeTaskMem(_volumeIdentBuffer);
                _volumeIdentBuffer = null;
            }
            if (null != _pixelData)
            {
                Module1.FreeTaskMem(_pixelData);
                _pixelData = null;
            }
        }

        #endregion

        #region IDisposable Members & implementation

        /// <summary>
        /// Only the disposing path frees buffers here; the finalizer calls CleanUpBuffers itself.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
                CleanUpBuffers();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization stops the finalizer from running CleanUpBuffers again after
            // Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion
    
        #region IDerivedImageHelper Members
        unsafe private sbyte* _pixelData;
        unsafe private sbyte* _keyviewStateBuffer;
        unsafe private sbyte* _volumeIdentBuffer;
        /// <summary>
        /// Written by SaveToFileInMtaThread and read by the public save methods once
        /// MtaThread.Execute returns; all saves on one instance share it.
        /// </summary>
        private bool _saveSucceeded;
        #endregion
    }
}
