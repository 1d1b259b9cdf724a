using System;
using Valvaren.Hrs.DomainObjects.Dicom;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// DerivedImageHelper: the save itself, on the MTA thread, of a derived image (or
    /// a secondary capture) into its study on the DO server, and the refresh of the study after.
    /// </summary>
    public partial class DerivedImageHelper
    {
        /// <summary>Saves either info: the derived image's or the secondary capture's (info is the one given).</summary>
        private unsafe void SaveToFileInMtaThread(Payload payload, object info, DerivedImageInfo derivedImageInfo, SecondaryCaptureInfo secondaryCaptureInfo, bool forDerivedSeries)
        {
            bool derived = derivedImageInfo != null;
            int rows = derived ? derivedImageInfo.Rows : secondaryCaptureInfo.Rows;
            int columns = derived ? derivedImageInfo.Columns : secondaryCaptureInfo.Columns;
            int bitsAllocated = derived ? derivedImageInfo.BitsAllocated : secondaryCaptureInfo.BitsAllocated;
            int bitsUsed = derived ? derivedImageInfo.BitsUsed : secondaryCaptureInfo.BitsUsed;
            double samplesPerPixel = derived ? derivedImageInfo.SamplesPerPixel : secondaryCaptureInfo.SamplesPerPixel;
            PhotometricInterpretation photometric = derived ? derivedImageInfo.PhotometricInterpretation : secondaryCaptureInfo.PhotometricInterpretation;
            byte[] pixelData = (derived ? derivedImageInfo.PixelData : secondaryCaptureInfo.PixelData) ?? new byte[0];
            double windowWidth = derived ? derivedImageInfo.WindowWidth : 0.0;
            double windowLevel = derived ? derivedImageInfo.WindowLevel : 0.0;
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
            _pixelData = (sbyte*)Module1.AllocHeapBlock((uint)Math.Max(1, pixelData.Length));
            System.Runtime.InteropServices.Marshal.Copy(pixelData, 0, new IntPtr(_pixelData), pixelData.Length);
            if (payload.KeyviewStateBuffer != null)
            {
                _keyviewStateBuffer = (sbyte*)Module1.AllocHeapBlock((uint)Math.Max(1, payload.KeyviewStateBuffer.Length));
                System.Runtime.InteropServices.Marshal.Copy(payload.KeyviewStateBuffer, 0, new IntPtr(_keyviewStateBuffer), payload.KeyviewStateBuffer.Length);
            }
            // One stored value a pixel: two bytes for more than eight bits allocated, else one
            // (the first sample of a colour pixel).
            int bytesPerValue = bitsAllocated > 8 ? 2 : 1;
            int samples = Math.Max(1, (int)samplesPerPixel);
            ushort[] values = new ushort[rows * columns];
            for (int i = 0; i < values.Length && (i * samples + 1) * bytesPerValue <= pixelData.Length; i++)
            {
                int offset = i * samples * bytesPerValue;
                values[i] = bytesPerValue == 2 ? BitConverter.ToUInt16(pixelData, offset) : pixelData[offset];
            }
            DO.ImageObject image = new DO.ImageObject
            {
                SopInstanceUid = payload.imageInstanceUid,
                ImageNumber = payload.imageNumber,
                Columns = columns,
                Rows = rows,
                BitsStored = bitsUsed,
                Pixels = values,
                Windows = windowWidth > 0 ? new[] { windowWidth } : new double[0],
                Levels = windowWidth > 0 ? new[] { windowLevel } : new double[0],
                PhotometricInterpretation = photometric == PhotometricInterpretation.Rgb ? "RGB" : photometric == PhotometricInterpretation.Monochrome1 ? "MONOCHROME1" : "MONOCHROME2",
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
