using System;
using Valvaren.Hrs.DomainObjects.Dicom;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// The rest of DerivedImageHelper: the save itself, on the MTA thread, of a derived image (or
    /// a secondary capture) into its study on the DO server, and the refresh of the study after.
    /// </summary>
    public partial class DerivedImageHelper
    {
        private unsafe void SaveToFileInMtaThread(Payload payload, DerivedImageInfo info, DerivedImageInfo derivedImageInfo, SecondaryCaptureInfo secondaryCaptureInfo, bool forDerivedSeries)
        {
            CleanUpBuffers();
            void* metaInfo = null;
            void** dcm = null;
            // The common attributes of the payload (the source's DICOM header) must import;
            // without them nothing is saved.
            if (!ImportCommonAttributes(payload, &metaInfo, &dcm))
            {
                return;
            }
            Module1.FreeTaskMem(metaInfo);
            byte[] pixelData = info.PixelData ?? new byte[0];
            _pixelData = (sbyte*)Module1.AllocHeapBlock((uint)Math.Max(1, pixelData.Length));
            System.Runtime.InteropServices.Marshal.Copy(pixelData, 0, new IntPtr(_pixelData), pixelData.Length);
            if (payload.KeyviewStateBuffer != null)
            {
                _keyviewStateBuffer = (sbyte*)Module1.AllocHeapBlock((uint)Math.Max(1, payload.KeyviewStateBuffer.Length));
                System.Runtime.InteropServices.Marshal.Copy(payload.KeyviewStateBuffer, 0, new IntPtr(_keyviewStateBuffer), payload.KeyviewStateBuffer.Length);
            }
            // One stored value a pixel: two bytes for more than eight bits allocated, else one
            // (the first sample of a colour pixel).
            int bytesPerValue = info.BitsAllocated > 8 ? 2 : 1;
            int samples = Math.Max(1, (int)info.SamplesPerPixel);
            ushort[] values = new ushort[info.Rows * info.Columns];
            for (int i = 0; i < values.Length && (i * samples + 1) * bytesPerValue <= pixelData.Length; i++)
            {
                int offset = i * samples * bytesPerValue;
                values[i] = bytesPerValue == 2 ? BitConverter.ToUInt16(pixelData, offset) : pixelData[offset];
            }
            DO.ImageObject image = new DO.ImageObject
            {
                SopInstanceUid = payload.imageInstanceUid,
                ImageNumber = payload.imageNumber,
                Columns = info.Columns,
                Rows = info.Rows,
                BitsStored = info.BitsUsed,
                Pixels = values,
                Windows = info.WindowWidth > 0 ? new[] { info.WindowWidth } : new double[0],
                Levels = info.WindowWidth > 0 ? new[] { info.WindowLevel } : new double[0],
                PhotometricInterpretation = info.PhotometricInterpretation == PhotometricInterpretation.Rgb ? "RGB" : info.PhotometricInterpretation == PhotometricInterpretation.Monochrome1 ? "MONOCHROME1" : "MONOCHROME2",
                Flagged = payload.Flag,
            };
            image.Modality = secondaryCaptureInfo != null ? "OT" : null;
            _saveSucceeded = DO.DomainObjectServer.Current.SaveDerivedImage(payload.studyId, payload.seriesInstanceUid, payload.seriesDescription, payload.seriesNumber, forDerivedSeries, image) >= 0;
        }

        /// <summary>Reads the study's sequences again, so a new derived series shows.</summary>
        private void RefreshStudyInMtaThread(object studyId)
        {
            Study.FromId((long)studyId).SequencesChanged();
        }
    }
}
