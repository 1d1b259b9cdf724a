/*
 * Wraps a native DICOM object: the constructor imports an existing encoded DICOM byte array into
 * two native handles, a meta information header and a dataset, which every later call reads or
 * edits by reference. Write-only properties then set single attributes, most through dedicated
 * native setters and the rest through the generic string and number helpers, which address
 * elements by 32-bit tags built with MakeTag. Every non-zero native return code becomes a
 * DicomException. CompressJpegLossless can recompress the object in place. ToByteArray sizes a
 * buffer from the meta size plus the dataset size for explicit little-endian syntax, then streams
 * the object out through a callback and returns only the bytes written. A pixel array handed to
 * the native side stays pinned until it is replaced or the object is disposed, and Dispose or the
 * finalizer closes both native handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.Services.SaveDerivedSeries.Dicom
{
    /// <summary>Used for uncompressed medical image processing.</summary>
    internal class DicomCreator : IDisposable
    {
        #region Private Data Members
        // DICOM uncompressed image pixel data.
        private Byte[] _pixelData;
        /// <summary>
        /// Pin handle for _pixelData. The PixelData setter sets it and FreePixelData releases it,
        /// so the array's address cannot move while it is pinned.
        /// </summary>
        private GCHandle _pinnedPixelData;        

        /// <summary>
        /// Native handle to the file meta information header; IntPtr.Zero means none is open.
        /// Import fills it, and it is passed by reference so native calls such as compression can
        /// replace it.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
        private IntPtr _metaInfo = IntPtr.Zero;

        /// <summary>
        /// Native handle to the dataset that the property setters edit. It follows the same zero
        /// convention and lifetime as _metaInfo and is closed in Dispose.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
        private IntPtr _dcm = IntPtr.Zero;
        #endregion
        #region Constructors
        /// <summary>Create a DICOM creator without data set and meta header.</summary>
        /// <param name="stream">Byte array which needs to be read in.</param>
        public DicomCreator(byte[] stream)
            : base()
        {
            // Both native handles are filled here. If the import fails the constructor throws, and
            // the finalizer still closes any handle left non-zero because Dispose checks each one
            // against IntPtr.Zero.
            Import(stream);
        }
        ~DicomCreator()
        {
            // The finalizer path passes false, so the pinned pixel handle is left alone and only
            // the native handles are closed.
            Dispose(false);
        }
        #endregion
        #region IDisposable Implementation
        /// <summary>Free all unmanaged resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            // The handles are already closed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Valvaren.Hrs.Services.SaveDerivedSeries.Dicom.RenterixDicom.diobj_close_dcm_object(System.IntPtr@)")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Valvaren.Hrs.Services.SaveDerivedSeries.Dicom.RenterixDicom.diobj_close_meta_info(System.IntPtr@)")]
        private void Dispose(bool disposing)
        {
            // Only an explicit Dispose unpins the pixel array; the native handles below are closed
            // on both paths.
            if (disposing)
            {
                FreePixelData();
            }
            if (_metaInfo != IntPtr.Zero)
            {
                RenterixDicom.diobj_close_meta_info(ref _metaInfo);
            }
            if (_dcm != IntPtr.Zero)
            {
                RenterixDicom.diobj_close_dcm_object(ref _dcm);
            }
            // Zeroing both handles makes later Dispose calls skip the native close calls, so
            // disposing twice closes each handle only once.
            _metaInfo = IntPtr.Zero;
            _dcm = IntPtr.Zero;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Copy the DICOM data into a byte array.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Byte[] ToByteArray()
        {
            // Starts at the estimate from GetDcmBufferSize (meta size plus dataset size, rounded
            // up to even, plus 500) and is trimmed to the bytes actually written once the export
            // finishes.
            Byte[] destBuffer = new Byte[GetDcmBufferSize()];
            UInt32 curIdx = 0;
            // Callback the native export invokes with each filled chunk. The lambda captures
            // curIdx, so the index advances across calls and holds the total after Export returns.
            RenterixDicom.diobj_export_stream_func_p func = (Byte[] filledBuffer, UInt32 dataLength, Int32 flag, IntPtr ctx) =>
            {
                try
                {
                    // A chunk as long as the whole destination, arriving while curIdx is still
                    // below that length, restarts writing at offset 0. Example: with a 2000-byte
                    // destBuffer, a 2000-byte chunk arriving at curIdx 600 is copied to offset 0,
                    // and curIdx ends at 2000.
                    if (dataLength == destBuffer.Length && curIdx < dataLength)
                    {
                        curIdx = 0;
                    }
                    // Array.Copy throws when the chunk would run past the end of destBuffer. The
                    // catch turns that into a return of -1 to the native caller, so the exception
                    // does not propagate through the callback.
                    Array.Copy(filledBuffer, 0, destBuffer, curIdx, dataLength);
                }
                catch (Exception)
                {
                    return -1;
                }

                // Advanced only after a successful copy, so the final value is the number of bytes
                // written.
                curIdx += dataLength;
                return 0;
            };

            // Working buffer of 64 * 1024 = 65536 bytes, passed with its length to the native
            // export; output chunks arrive through func.
            Byte[] workBuffer = new byte[64 * 1024];

            // Export to buffer.
            Export(workBuffer, func);

            // Resize buffer.
            Array.Resize(ref destBuffer, (int)curIdx);

            // The returned array is the resized copy, exactly curIdx bytes long, with no unused
            // reserve at its end.
            return destBuffer;
        }
        #endregion
        #region Compression
        /// <summary>
        /// Can only be called if no other compression or pixel data uncompression has been performed.
        /// </summary>
        public void CompressJpegLossless()
        {
            RenterixDicom.dif_cmp_compression_rec_t compressionRecord = new RenterixDicom.dif_cmp_compression_rec_t();
            compressionRecord.compression = RenterixDicom.diimg_compression_e.diimg_JPEGLOSSLESSPROC14;
            // Both handles are passed by reference, so the native compressor may replace them.
            // Later setters and ToByteArray then work on whatever handles it leaves in the fields.
            Int32 error = RenterixDicom.dif_cmp_compress(ref compressionRecord, ref _metaInfo, ref _dcm);
            if (error != 0)
            {
                throw new DicomException("dif_cmp_compress failed.", error);
            }
        }

        #endregion
        #region Image Instance Module Required
        /// <summary>SOP Instance UID, (0008,0018) and (0002,0003).</summary>
        public String ImageInstanceUid
        {
            set
            {
                // The UID goes into the meta header first and then into the dataset. If the second
                // call fails, the exception is thrown after the header has already been changed.
                Int32 error = RenterixDicom.diobj_meta_info_mand1_set_sop_instance_uid(value, ref _metaInfo);
                if (error != 0)
                {
                    throw new DicomException("diobj_meta_info_mand1_set_sop_instance_uid failed.", error);
                }
                error = RenterixDicom.diobj_sop_common_mand1_set_sop_instance_uid(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_sop_common_mand1_set_sop_instance_uid failed.", error);
                }
            }
        }
        #endregion
        #region Series Module Required

        /// <summary>Series Instance UID, (0020,000E); max 64.</summary>
        public String SeriesInstanceUid
        {
            set
            {
                Int32 error = RenterixDicom.diobj_gen_series_mand1_set_series_instance_uid(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_gen_series_mand1_set_series_instance_uid failed.", error);
                }
            }
        }

        /// <summary>Series Number, (0020,0011).</summary>
        public Int32 SeriesNumber
        {
            set
            {
                // value is the setter's own copy, so passing it by reference cannot change
                // anything in the caller; the same holds in ImageNumber.
                Int32 error = RenterixDicom.diobj_gen_series_mand2_set_series_number(ref value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_gen_series_mand2_set_series_number failed.", error);
                }
            }
        }
        #endregion
        #region Image Module Required
        /// <summary>Image Number, (0020,0013).</summary>
        public Int32 ImageNumber
        {
            set
            {
                Int32 error = RenterixDicom.diobj_gen_image_mand2_set_image_number(ref value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_gen_image_mand2_set_image_number failed.", error);
                }
            }
        }
        #endregion
        #region Image Pixel Module Required
        /// <summary>Samples Per Pixel, (0028,0002).</summary>
        public UInt16 SamplesPerPixel
        {
            set
            {
                // Like the other image pixel setters, this writes one attribute of _dcm and throws
                // DicomException carrying the native code when the call returns non-zero.
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_samples_per_pixel(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_samples_per_pixel failed.", error);
                }
            }
        }

        /// <summary>Photometric Interpretation, (0028,0004).</summary>
        public RenterixDicom.diimg_photointerp_e PhotometricInterpretation
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_photometric_interpretation(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_photometric_interpretation failed.", error);
                }
            }
        }

        /// <summary>Rows, (0028,0010).</summary>
        public UInt16 Rows
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_rows(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_rows failed.", error);
                }
            }
        }

        /// <summary>Columns, (0028,0011).</summary>
        public UInt16 Columns
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_columns(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_columns failed.", error);
                }
            }
        }

        /// <summary>Bits Allocated, (0028,0100).</summary>
        public UInt16 BitsAllocated
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_bits_allocated(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_bits_allocated failed.", error);
                }
            }
        }

        /// <summary>Bits Stored, (0028,0101).</summary>
        public UInt16 BitsStored
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_bits_stored(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_bits_stored failed.", error);
                }
            }
        }

        /// <summary>High Bit, (0028,0102).</summary>
        public UInt16 HighBit
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_high_bit(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_high_bit failed.", error);
                }
            }
        }

        /// <summary>Pixel Representation, (0028,0103).</summary>
        public RenterixDicom.diimg_pixelrep_e PixelRepresentation
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_pixel_representation(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_pixel_representation failed.", error);
                }
            }
        }

        /// <summary>Pixel Data, (7FE0,0010); must be exactly 'Rows' * 'Columns' * 'Bits Allocated' / 8.</summary>
        public Byte[] PixelData
        {
            set
            {
                // Releases the pin on any previous array before taking the new one, so repeated
                // sets do not leave older arrays pinned.
                FreePixelData();
                _pixelData = value;
                // Pinning keeps the array at a fixed address while the native dataset may refer to
                // it. The pin is released on the next set or on Dispose.
                _pinnedPixelData = GCHandle.Alloc(_pixelData, GCHandleType.Pinned);

                // The full array length is passed as the pixel data size. Worked against the
                // summary's rule: 512 rows by 512 columns at 16 bits allocated needs 512 * 512 *
                // 16 / 8 = 524288 bytes.
                Int32 error = RenterixDicom.diobj_image_pixel_mand1_set_pixel_data(_pixelData, (UInt32)_pixelData.Length, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1_set_pixel_data failed.", error);
                }
            }
        }

        /// <summary>Planar Configuration, (0028,0006); required if Samples Per Pixel &gt; 1 but for XA should be 0 per standard.</summary>
        public RenterixDicom.diimg_planarconfig_e PlanarConfiguration
        {
            set
            {
                Int32 error = RenterixDicom.diobj_image_pixel_mand1C_set_planar_configuration(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_pixel_mand1C_set_planar_configuration failed.", error);
                }
            }
        }
        #endregion
        #region Image Plane Module Required
        /// <summary>Pixel Spacing, (0028,0030).</summary>
        public Vector2 PixelSpacing
        {
            set
            {
                // Numbers are written with the invariant culture, so the decimal separator is
                // always a period. For example, 0.25 becomes "0.25" even under a culture that
                // would write "0,25".
                Int32 error = RenterixDicom.diobj_image_plane_mand1_set_pixel_spacing(value.X.ToString(System.Globalization.CultureInfo.InvariantCulture), value.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_plane_mand1_set_pixel_spacing failed.", error);
                }
            }
        }

        /// <summary>Image Orientation, (0020,0037).</summary>
        public ImageOrientation ImageOrientation
        {
            set
            {
                // Six strings are passed in order: row direction X, Y, Z, then column direction X,
                // Y, Z, each formatted with the invariant culture.
                Int32 error = RenterixDicom.diobj_image_plane_mand1_set_image_orientation(
                    value.RowOrientation.X.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                    value.RowOrientation.Y.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    value.RowOrientation.Z.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    value.ColumnsOrientation.X.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                    value.ColumnsOrientation.Y.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    value.ColumnsOrientation.Z.ToString(System.Globalization.CultureInfo.InvariantCulture), ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_plane_mand1_set_image_orientation failed.", error);
                }
            }
        }

        /// <summary>Image Position, (0020,0032).</summary>
        public Vector3 ImagePosition
        {
            set
            {
                // X, Y and Z are passed as separate invariant-culture strings, like the
                // orientation values above.
                Int32 error = RenterixDicom.diobj_image_plane_mand1_set_image_position(value.X.ToString(System.Globalization.CultureInfo.InvariantCulture), value.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), value.Z.ToString(System.Globalization.CultureInfo.InvariantCulture), ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_plane_mand1_set_image_position failed.", error);
                }
            }
        }

        /// <summary>Slice Thckness, (0018,0050).</summary>
        public Double SliceThickness
        {
            set
            {
                // The native call receives the thickness as an invariant-culture string, not as
                // the Double itself.
                Int32 error = RenterixDicom.diobj_image_plane_mand2_set_slice_thickness(value.ToString(System.Globalization.CultureInfo.InvariantCulture), ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_image_plane_mand2_set_slice_thickness failed.", error);
                }
            }
        }

        /// <summary>Frame Of Reference UID, (0020,0012); max 64.</summary>
        public String FrameOfReferenceUid
        {
            set
            {
                Int32 error = RenterixDicom.diobj_frame_of_ref_mand1_set_frame_of_ref_uid(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_frame_of_ref_mand1_set_frame_of_ref_uid failed.", error);
                }
            }
        }

        /// <summary>Position Reference Indicator, (0020,1040).</summary>
        public String PositionRefIndicator
        {
            set
            {
                Int32 error = RenterixDicom.diobj_frame_of_ref_mand2_set_position_ref_indicator(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_frame_of_ref_mand2_set_position_ref_indicator failed.", error);
                }
            }
        }
        #endregion

        #region General Equipment Optional
        /// <summary>Pixel Padding, (0028,0120).</summary>
        public PixelPadding PixelPadding
        {
            set
            {
                // Copied to a local because the native call takes the padding value by reference;
                // the pixel representation carried in the same struct is passed alongside it.
                Int16 flag = value.Padding;
                Int32 error = RenterixDicom.diobj_gen_equip_opt3_set_pixel_padding(ref flag, value.PixelRepresentation, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_gen_equip_opt3_set_pixel_padding failed.", error);
                }
            }
        }
        #endregion
        #region General Image Optional
        /// <summary>Image Comments, (0020,4000); max length 10240.</summary>
        public String ImageComments
        {
            set
            {
                Int32 error = RenterixDicom.diobj_gen_image_opt3_set_image_comments(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_gen_image_opt3_set_image_comments failed.", error);
                }
            }
        }
        #endregion
        #region SOP Common Module Optional
        /// <summary>Instance Creation Date (0008,0012) and Instance Creation Time, (0008,0013).</summary>
        public DateTime CreationDateTime
        {
            set
            {
                // Native time object, allocated by diobj_time_create below and destroyed in the
                // finally block once creation has succeeded.
                IntPtr timePtr = IntPtr.Zero;

                // Instance Creation Date, CS, length 8.
                String stringValue = value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                // The date is set before the time, so a failure while creating or setting the time
                // leaves the new creation date already written.
                Int32 error = RenterixDicom.diobj_sop_common_opt3_set_instance_creation_date(stringValue, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_sop_common_opt3_set_instance_creation_date failed.", error);
                }

                // Instance Creation Time, TM, 13.
                Int16 hour = (Int16)value.Hour;
                Int16 minute = (Int16)value.Minute;
                Int16 second = (Int16)value.Second;
                // Fractional seconds are fixed at zero, so any milliseconds in value are dropped;
                // for example, 14:05:09.750 is stored as 14:05:09.
                Double fracSec = 0.0;
                error = RenterixDicom.diobj_time_create(ref hour, ref minute, ref second, ref fracSec, ref timePtr);
                if (error != 0)
                {
                    throw new DicomException("diobj_time_create failed.", error);
                }
                // The try begins only after creation succeeded, so the destroy call never runs on
                // a time object that was not created.
                try
                {
                    error = RenterixDicom.diobj_sop_common_opt3_set_instance_creation_time(timePtr, ref _dcm);
                    if (error != 0)
                    {
                        throw new DicomException("diobj_sop_common_opt3_set_instance_creation_time failed.", error);
                    }
                }
                finally
                {
                    // Runs whether or not setting the time threw, so the native time object is
                    // released on both paths.
                    error = RenterixDicom.diobj_time_destroy(ref timePtr);
                }
            }
        }

        /// <summary>Derivation Description, (0008, 2111); max 1024.</summary>
        public String DerivationDescription
        {
            set
            {
                Int32 error = RenterixDicom.diobj_gen_image_opt3_set_derivation_description(value, ref _dcm);
                if (error != 0)
                {
                    throw new DicomException("diobj_gen_image_opt3_set_derivation_description failed.", error);
                }

                // The same text is also written to the private tag DERIVED_IMAGE_NAME_TAG as an LO
                // element, with the string's own length passed as the limit.
                AddElementStr(DERIVED_IMAGE_NAME_TAG, value, value.Length, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_LO);
            }
        }
        #endregion
        #region NM Image Required

        /// <summary>Modality, (0008, 0060).</summary>
        public String Modality
        {
            get
            {
                // Fixed 32-byte buffer that the native lookup of (0008,0060) writes into.
                Byte[] dstBuffer = new Byte[32];
                GetElementByBuffer(DCM_IDMODALITY, dstBuffer);
                // ASCII decoding keeps all 32 bytes, so unused positions come through as '\0'
                // characters.
                String str = Encoding.ASCII.GetString(dstBuffer);
                // Trailing NUL padding is stripped; for example, "CT" followed by 30 zero bytes
                // returns "CT". Spaces are not trimmed.
                return str.TrimEnd(new char[] { '\0' });
            }
        }

        #endregion
        #region NM Image Optional
        /// <summary>
        /// Static fields initialize in textual order, so group numbers like this one must stay
        /// above the MakeTag calls that use them. A group declared below its first use would still
        /// be 0 when the tag is built.
        /// </summary>
        static ushort DCM_GROUPIMAGE = 0x0028;

        static ushort DCM_GROUPIDENTIFYING = 0x0008;

        /// <summary>
        /// Group number for the private tags Volume Completed and the derived image name; MakeTag
        /// combines it with their element numbers.
        /// </summary>
        private static UInt16 RENTERIX_GROUPPRIVATE = 0x3711;

        /// <summary>Modality, (0008,0060).</summary>
        private static UInt32 DCM_IDMODALITY = MakeTag(DCM_GROUPIDENTIFYING, 0x0060);

        /// <summary>Presentation LUT Shape, (2050,0020).</summary>
        private static UInt16 DCM_GROUPPRESENTATIONLUT = 0x2050;
        /// <summary>
        /// Built right after its group field, as the textual initialization order requires. Group
        /// 0x2050 and element 0x0020 combine to 0x20500020.
        /// </summary>
        private static UInt32 DCM_PRESENTATIONLUTSHAPE = MakeTag(DCM_GROUPPRESENTATIONLUT, 0x0020);

        /// <summary>Image Burned in Annotation, (0028,0301).</summary>
        private static UInt32 DCM_IMGBURNEDINANNOTATION = MakeTag(DCM_GROUPIMAGE, 0x0301);

        /// <summary>Default Window Center, (0028,1050).</summary>
        private static UInt32 DCM_IMGWINDOWCENTER = MakeTag(DCM_GROUPIMAGE, 0x1050);

        /// <summary>Default Window Width, (0028,1051).</summary>
        private static UInt32 DCM_IMGWINDOWWIDTH = MakeTag(DCM_GROUPIMAGE, 0x1051);

        /// <summary>Rescale Intercept, (0028,1052).</summary>
        private static UInt32 DCM_IMGRESCALEINTERCEPT = MakeTag(DCM_GROUPIMAGE, 0x1052);

        /// <summary>Rescale Slope, (0028,1053).</summary>
        private static UInt32 DCM_IMGRESCALESLOPE = MakeTag(DCM_GROUPIMAGE, 0x1053);
        
        /// <summary>
        /// Length limit handed to AddElementStr for CS values; strings are passed through Truncate
        /// with this limit first.
        /// </summary>
        private static Int32 DICOM_CS_LENGTH = 16;

        /// <summary>Image Burned in Annotation, (0028,0301).</summary>
        public Boolean HasBurnedInAnnotation
        {
            set
            {
                // Writes the text YES or NO rather than a number.
                AddElementStr(DCM_IMGBURNEDINANNOTATION, value ? "YES" : "NO", DICOM_CS_LENGTH, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_CS);
            }
        }

        /// <summary>Presentation LUT Shape, (2050,0020).</summary>
        public String PresentationLutShape
        {
            set
            {
                // The value is capped at DICOM_CS_LENGTH, like the other CS attributes here.
                AddElementStr(DCM_PRESENTATIONLUTSHAPE, value, DICOM_CS_LENGTH, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_CS);
            }
        }

        /// <summary>Default Window Width, (0028,1051).</summary>
        public Double WindowWidth
        {
            set
            {
                // DICOM_DS_LENGTH is declared further down, but it is only read when this setter
                // runs, after all static initializers, so its position does not matter.
                AddElementStr(DCM_IMGWINDOWWIDTH, value.ToString(System.Globalization.CultureInfo.InvariantCulture), DICOM_DS_LENGTH, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_DS);
            }
        }

        /// <summary>Default Window Center, (0028,1050).</summary>
        public Double WindowLevel
        {
            set
            {
                AddElementStr(DCM_IMGWINDOWCENTER, value.ToString(System.Globalization.CultureInfo.InvariantCulture), DICOM_DS_LENGTH, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_DS);
            }
        }
        #endregion
        #region NM Image Optional Macros
        /// <summary>Rescale Intercept, (0028,1052) and Rescale Slope, (0028,1053).</summary>
        public SlopeIntercept SlopeIntercept
        {
            set
            {
                // The intercept is written before the slope; if the intercept call throws, the
                // slope is not written.
                AddElementStr(DCM_IMGRESCALEINTERCEPT, value.Intercept.ToString(System.Globalization.CultureInfo.InvariantCulture), DICOM_DS_LENGTH, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_DS);
                AddElementStr(DCM_IMGRESCALESLOPE, value.Slope.ToString(System.Globalization.CultureInfo.InvariantCulture), DICOM_DS_LENGTH, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_DS);
            }
        }
        #endregion
        #region X-Ray Image Required
        /// <summary>Projection Mode, (0008,9207).</summary>
        private static UInt32 PROJECTION_MODE_TAG = MakeTag(DCM_GROUPIDENTIFYING, 0x9207);

        /// <summary>
        /// Length limit for DS (decimal string) values passed to AddElementStr.
        /// </summary>
        private static Int32 DICOM_DS_LENGTH = 16;

        /// <summary>Volume Completed, (3711,0024).</summary>
        private static UInt32 VOLUME_COMPLETED_TAG = MakeTag(RENTERIX_GROUPPRIVATE, 0x0024);

        /// <summary>Projection Mode, (0008,9207).</summary>
        public String ProjectionMode
        {
            set
            {
                // Uses the string's own length as the limit, unlike the other CS setters, which
                // use DICOM_CS_LENGTH.
                AddElementStr(PROJECTION_MODE_TAG, value, value.Length, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_CS);
            }
        }

        /// <summary>Volume Completed, (3711,0024).</summary>
        public Boolean IsVolumeCompleted
        {
            set
            {
                // Stored as an unsigned 32-bit number through AddElementLong: 1 for true, 0 for
                // false.
                AddElementLong(VOLUME_COMPLETED_TAG, value ? 1 : 0, (int)RenterixDicom.diobj_vr_rep_t.diobj_VR_UL);
            }
        }
        #endregion
        #region Private Tags
        /// <summary>
        /// Private tag (3711,0023), written by DerivationDescription.
        /// </summary>
        private static UInt32 DERIVED_IMAGE_NAME_TAG = MakeTag(RENTERIX_GROUPPRIVATE, 0x0023);

        // Transfer Syntax that uses Little Endian byte ordering and explicit Value Representation.
        private static String DICOM_TRANSFERLITTLEENDIANEXPLICIT = "1.2.840.10008.1.2.1";
        #endregion
        #region Helper functions
        /// <summary>
        /// Add a tag with one element.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="str"></param>
        /// <param name="maxLength"></param>
        /// <param name="representation"></param>
        private void AddElementStr(UInt32 tag, String str, Int32 maxLength, int representation)
        {
            // Adds a single string element to the dataset; the truncation and the native call both
            // use the same maxLength.
            Int32 error = RenterixDicom.diobj_add_element_str_single(tag, str.Truncate(maxLength), maxLength, representation, ref _dcm);
            if (error != 0)
            {
                // The tag appears in the message as a decimal number; for example, (0028,0301)
                // prints as 2622209.
                throw new DicomException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "diobj_add_element_str_single for tag {0} failed.", tag), error);
            }
        }

        /// <summary>
        /// Add a tag with one element.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="nbr"></param>
        /// <param name="representation"></param>
        private void AddElementLong(UInt32 tag, Int32 nbr, int representation)
        {
            // nbr is this method's own copy, so passing it by reference leaves the caller's value
            // untouched.
            Int32 error = RenterixDicom.diobj_add_element_long_single(tag, ref nbr, representation, ref _dcm);
            if (error != 0)
            {
                throw new DicomException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "diobj_add_element_long_single for tag {0} failed.", tag), error);
            }
        }

        /// <summary>
        /// Get the meta info size of the dicom object.
        /// </summary>
        /// <returns></returns>
        private UInt32 GetMetaInfoSize()
        {
            UInt32 metaGroupSize = 0;
            // Size of the meta information group reported by the native side; one of the two terms
            // summed in GetDcmBufferSize.
            Int32 error = RenterixDicom.diobj_get_meta_info_size(ref _metaInfo, ref metaGroupSize);
            if (error != 0)
            {
                throw new DicomException("diobj_get_meta_info_size failed.", error);
            }
            return metaGroupSize;
        }

        /// <summary>
        /// Get the object size for the given syntax of the dicom object.
        /// </summary>
        /// <param name="transferSyntax"></param>
        /// <returns></returns>
        private UInt32 GetObjectSizeForSyntax(string transferSyntax)
        {
            UInt32 datasetSize = 0;
            // Dataset size as it would be encoded with the given transfer syntax; ToByteArray asks
            // for the explicit little-endian syntax.
            Int32 error = RenterixDicom.diobj_get_object_size_for_syntax(ref _dcm, transferSyntax, ref datasetSize);
            if (error != 0)
            {
                throw new DicomException("diobj_get_object_size_for_syntax failed.", error);
            }
            return datasetSize;
        }

        /// <summary>
        /// Get the current size of the buffer that is needed to store the dicom object.
        /// </summary>
        /// <returns></returns>
        private UInt32 GetDcmBufferSize()
        {
            // Example: a 131-byte meta header and a 1000-byte dataset give 1131.
            UInt32 requiredDicomBufferSize = GetMetaInfoSize() + GetObjectSizeForSyntax(DICOM_TRANSFERLITTLEENDIANEXPLICIT);
            // Odd totals are rounded up to even, so 1131 becomes 1132.
            if ((requiredDicomBufferSize & 1) != 0)
            {
                ++requiredDicomBufferSize;      // for odd sizes, we need to add one
            }

            // The 500-byte reserve takes the example to 1632; ToByteArray trims any unused tail
            // afterwards.
            return requiredDicomBufferSize + 500; // plus some reserve
        }

        /// <summary>
        /// Import ndicom data as byte array.
        /// </summary>
        /// <param name="stream"></param>
        private void Import(Byte[] stream)
        {
            // No extra argument is passed (null). On success, both handle fields hold the imported
            // header and dataset.
            Int32 error = RenterixDicom.diobj_import_stream(stream, (uint)stream.Length, null, ref _metaInfo, ref _dcm);
            if (error != 0)
            {
                throw new DicomException("diobj_import_stream failed.", error);
            }
        }

        /// <summary>
        /// Export dicom object to stream.
        /// </summary>
        /// <param name="workBuffer"></param>
        /// <param name="StreamingCallback"></param>
        private void Export(byte[] workBuffer, RenterixDicom.diobj_export_stream_func_p StreamingCallback)
        {
            // Output reaches the caller only through StreamingCallback. The final IntPtr.Zero is
            // the context argument, which the callback in ToByteArray does not read.
            Int32 error = RenterixDicom.diobj_export_stream(IntPtr.Zero, ref _metaInfo, ref _dcm, workBuffer, (UInt32)workBuffer.Length, StreamingCallback, IntPtr.Zero);
            if (error != 0)
            {
                throw new DicomException("diobj_export_stream failed.", error);
            }
        }

        /// <summary>
        /// Get the dicom element by its buffer.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="buffer"></param>
        private void GetElementByBuffer(UInt32 tag, byte[] buffer)
        {
            // buffer.Length is passed as the capacity for the element's value; callers choose the
            // size, as Modality does with 32 bytes.
            Int32 error = RenterixDicom.diobj_get_element_by_buffer(tag, ref _dcm, buffer.Length, buffer, false);
            if (error != 0)
            {
                throw new DicomException("diobj_get_element_by_buffer failed.", error);
            }
        }

        private void FreePixelData()
        {
            // The IsAllocated check prevents freeing twice, so this can run from the PixelData
            // setter, from Dispose, or from both.
            if (_pixelData != null && _pinnedPixelData.IsAllocated)
            {
                _pinnedPixelData.Free();
            }

            // Clearing the reference lets the array be collected once it is unpinned.
            _pixelData = null;
        }

        /// <summary>Combine group and tag.</summary>
        /// <param name="group">Group number.</param>
        /// <param name="element">Element number.</param>
        /// <returns>Combine group number and tag number to a 32 bit Integer.</returns>
        private static UInt32 MakeTag(ushort group, ushort element)
        {
            // The group goes in the high 16 bits and the element in the low 16; for example, group
            // 0x0028 with element 0x1053 gives 0x00281053.
            return ((UInt32)(((UInt32)(group)) << 16) & 0xffff0000) | (element & 0xffffu);
        }
        #endregion
    }
}
