// Stands in for RenterixDicom.dll, the native DICOM toolkit behind 026's DicomCreator (outside code;
// no DICOM package is served here), in place of its interop declarations (026's RenterixDicom.cs,
// listed in excluded.txt): the entry points, enum values and records 026 uses, done in managed
// code. A data set is kept as its elements by tag; import reads a DICOM stream (Part 10 meta
// header, explicit or implicit VR little endian), export writes explicit VR little endian.
// JPEG-lossless compression is a plain stand-in: the pixels stay uncompressed and the transfer
// syntax stays as it is.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Valvaren.Hrs.Services.SaveDerivedSeries.Dicom {
    /// <summary>
    /// Keeps each data set as a SortedDictionary of elements, keyed by the group in the high 16
    /// bits and the element number in the low 16, behind a GCHandle whose IntPtr is the handle
    /// callers pass around. Import fills a meta set and a data set, the setters write into them,
    /// and the size and export calls encode them afresh each time. Handles from import and
    /// diobj_time_create stay allocated until the matching close or destroy call frees them. The
    /// size and export calls never read their transfer_syntax argument.
    /// </summary>
    internal static class RenterixDicom {
        public const int OK = 0;
        public const int ERR = -1;
        private const int ERR_NOT_FOUND = -2;
        private const int ERR_BAD_STREAM = -3;
        private const int ERR_CALLBACK = -4;

        private const string ExplicitLittleEndian = "1.2.840.10008.1.2.1";
        private const string ImplicitLittleEndian = "1.2.840.10008.1.2";

        /// <summary>One element: its value representation and its value bytes.</summary>
        private sealed class Element {
            public string Vr;
            public byte[] Value;
            public bool UndefinedLength;
        }

        /// <summary>A data set (or meta header): its elements in tag order.</summary>
        private sealed class DataSet : SortedDictionary<uint, Element> {
        }

        private static DataSet Of(IntPtr handle) {
            if (handle == IntPtr.Zero) {
                throw new ArgumentNullException("handle");
            }
            return (DataSet)GCHandle.FromIntPtr(handle).Target;
        }

        private static IntPtr NewHandle(object value) {
            return GCHandle.ToIntPtr(GCHandle.Alloc(value));
        }

        private static void Close(ref IntPtr handle) {
            if (handle != IntPtr.Zero) {
                GCHandle.FromIntPtr(handle).Free();
                handle = IntPtr.Zero;
            }
        }

        private static uint Tag(ushort group, ushort element) {
            return ((uint)group << 16) | element;
        }

        private static int Set(ref IntPtr dcm_object, uint tag, string vr, byte[] value) {
            if (dcm_object == IntPtr.Zero) {
                return ERR;
            }
            Of(dcm_object)[tag] = new Element { Vr = vr, Value = value };
            return OK;
        }

        private static int SetString(ref IntPtr dcm_object, uint tag, string vr, string value) {
            return value == null ? ERR : Set(ref dcm_object, tag, vr, Encoding.ASCII.GetBytes(value));
        }

        private static int SetUShort(ref IntPtr dcm_object, uint tag, ushort value) {
            return Set(ref dcm_object, tag, "US", BitConverter.GetBytes(value));
        }

        private static string Number(int value) {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        // Import and export

        public static int diobj_import_stream(byte[] stream, uint stream_length, string transfer_syntax, ref IntPtr meta_info, ref IntPtr dcm_object) {
            DataSet meta = new DataSet();
            DataSet data = new DataSet();
            try {
                int position = 0;
                if (stream_length >= 132 && Encoding.ASCII.GetString(stream, 128, 4) == "DICM") {
                    position = 132;
                    while (position + 4 <= stream_length && BitConverter.ToUInt16(stream, position) == 0x0002) {
                        position = Read(stream, (int)stream_length, position, true, meta);
                    }
                }
                Element syntax;
                string dataSyntax = transfer_syntax ?? (meta.TryGetValue(Tag(0x0002, 0x0010), out syntax) ? Encoding.ASCII.GetString(syntax.Value).TrimEnd('\0', ' ') : ExplicitLittleEndian);
                bool explicitVr = dataSyntax != ImplicitLittleEndian;
                while (position < stream_length) {
                    position = Read(stream, (int)stream_length, position, explicitVr, data);
                }
            } catch (ArgumentException) {
                return ERR_BAD_STREAM;
            } catch (IndexOutOfRangeException) {
                return ERR_BAD_STREAM;
            }
            meta_info = NewHandle(meta);
            dcm_object = NewHandle(data);
            return OK;
        }

        private static bool LongLength(string vr) {
            return vr == "OB" || vr == "OW" || vr == "OF" || vr == "SQ" || vr == "UT" || vr == "UN";
        }

        private static int Read(byte[] stream, int length, int position, bool explicitVr, DataSet into) {
            uint tag = Tag(BitConverter.ToUInt16(stream, position), BitConverter.ToUInt16(stream, position + 2));
            position += 4;
            string vr;
            uint valueLength;
            if (explicitVr) {
                vr = Encoding.ASCII.GetString(stream, position, 2);
                if (LongLength(vr)) {
                    valueLength = BitConverter.ToUInt32(stream, position + 4);
                    position += 8;
                } else {
                    valueLength = BitConverter.ToUInt16(stream, position + 2);
                    position += 4;
                }
            } else {
                vr = "UN";
                valueLength = BitConverter.ToUInt32(stream, position);
                position += 4;
            }
            Element element = new Element { Vr = vr };
            int end;
            if (valueLength == 0xFFFFFFFF) {
                // A sequence of undefined length runs to its delimitation item (FFFE,E0DD).
                element.UndefinedLength = true;
                end = SkipUndefined(stream, length, position, explicitVr);
                element.Value = new byte[end - position];
                Buffer.BlockCopy(stream, position, element.Value, 0, end - position);
                end += 8;
            } else {
                end = position + (int)valueLength;
                if (end > length) {
                    throw new ArgumentException("value runs past the stream");
                }
                element.Value = new byte[valueLength];
                Buffer.BlockCopy(stream, position, element.Value, 0, (int)valueLength);
            }
            into[tag] = element;
            return end;
        }

        /// <summary>The position of the sequence delimitation item that closes the value starting here.</summary>
        private static int SkipUndefined(byte[] stream, int length, int position, bool explicitVr) {
            while (position + 8 <= length) {
                uint tag = Tag(BitConverter.ToUInt16(stream, position), BitConverter.ToUInt16(stream, position + 2));
                uint itemLength = BitConverter.ToUInt32(stream, position + 4);
                if (tag == 0xFFFEE0DD) {
                    return position;
                }
                position += 8;
                if (tag == 0xFFFEE000 && itemLength == 0xFFFFFFFF) {
                    // An item of undefined length: its elements up to the item delimitation (FFFE,E00D).
                    DataSet item = new DataSet();
                    while (Tag(BitConverter.ToUInt16(stream, position), BitConverter.ToUInt16(stream, position + 2)) != 0xFFFEE00D) {
                        position = Read(stream, length, position, explicitVr, item);
                    }
                    position += 8;
                } else {
                    position += (int)itemLength;
                }
            }
            throw new ArgumentException("sequence without delimitation");
        }

        private static byte[] Encode(DataSet set) {
            using (MemoryStream stream = new MemoryStream()) {
                using (BinaryWriter writer = new BinaryWriter(stream)) {
                    foreach (KeyValuePair<uint, Element> pair in set) {
                        Element element = pair.Value;
                        byte[] value = element.Value;
                        bool pad = (value.Length & 1) != 0;
                        uint valueLength = element.UndefinedLength ? 0xFFFFFFFF : (uint)(value.Length + (pad ? 1 : 0));
                        writer.Write((ushort)(pair.Key >> 16));
                        writer.Write((ushort)(pair.Key & 0xFFFF));
                        writer.Write(Encoding.ASCII.GetBytes(element.Vr));
                        if (LongLength(element.Vr)) {
                            writer.Write((ushort)0);
                            writer.Write(valueLength);
                        } else {
                            writer.Write((ushort)valueLength);
                        }
                        writer.Write(value);
                        if (element.UndefinedLength) {
                            writer.Write(0xE0DDFFFEu);
                            writer.Write(0u);
                        } else if (pad) {
                            // UIDs and binary values are padded with a null byte, text with a space.
                            writer.Write(element.Vr == "UI" || element.Vr == "OB" || element.Vr == "UN" ? (byte)0 : (byte)' ');
                        }
                    }
                }
                return stream.ToArray();
            }
        }

        /// <summary>The meta header as written: its group length first, the transfer syntax explicit VR little endian.</summary>
        private static byte[] EncodeMeta(DataSet meta) {
            DataSet written = new DataSet();
            foreach (KeyValuePair<uint, Element> pair in meta) {
                written[pair.Key] = pair.Value;
            }
            written.Remove(Tag(0x0002, 0x0000));
            written[Tag(0x0002, 0x0010)] = new Element { Vr = "UI", Value = Encoding.ASCII.GetBytes(ExplicitLittleEndian) };
            if (!written.ContainsKey(Tag(0x0002, 0x0001))) {
                written[Tag(0x0002, 0x0001)] = new Element { Vr = "OB", Value = new byte[] { 0, 1 } };
            }
            byte[] elements = Encode(written);
            DataSet groupLength = new DataSet();
            groupLength[Tag(0x0002, 0x0000)] = new Element { Vr = "UL", Value = BitConverter.GetBytes((uint)elements.Length) };
            byte[] head = Encode(groupLength);
            byte[] result = new byte[132 + head.Length + elements.Length];
            Encoding.ASCII.GetBytes("DICM").CopyTo(result, 128);
            head.CopyTo(result, 132);
            elements.CopyTo(result, 132 + head.Length);
            return result;
        }

        public static int diobj_get_meta_info_size(ref IntPtr meta_info, ref uint size) {
            if (meta_info == IntPtr.Zero) {
                return ERR;
            }
            size = (uint)EncodeMeta(Of(meta_info)).Length;
            return OK;
        }

        public static int diobj_get_object_size_for_syntax(ref IntPtr dcm_object, string transfer_syntax, ref uint size) {
            if (dcm_object == IntPtr.Zero) {
                return ERR;
            }
            size = (uint)Encode(Of(dcm_object)).Length;
            return OK;
        }

        public static int diobj_export_stream(IntPtr transfer_syntax, ref IntPtr meta_info, ref IntPtr dcm_object, byte[] stream, uint stream_length, diobj_export_stream_func_p export_callback, IntPtr export_ctx) {
            if (meta_info == IntPtr.Zero || dcm_object == IntPtr.Zero || stream == null || stream_length == 0) {
                return ERR;
            }
            byte[] meta = EncodeMeta(Of(meta_info));
            byte[] data = Encode(Of(dcm_object));
            byte[] all = new byte[meta.Length + data.Length];
            meta.CopyTo(all, 0);
            data.CopyTo(all, meta.Length);
            // The stream goes out through the work buffer, one buffer-full at a time; the flag is 1 on the last.
            for (int offset = 0; offset < all.Length; offset += (int)stream_length) {
                uint chunk = (uint)Math.Min(stream_length, all.Length - offset);
                Buffer.BlockCopy(all, offset, stream, 0, (int)chunk);
                if (export_callback(stream, chunk, offset + chunk >= all.Length ? 1 : 0, export_ctx) != 0) {
                    return ERR_CALLBACK;
                }
            }
            return OK;
        }

        public static int diobj_close_meta_info(ref IntPtr meta_info) {
            Close(ref meta_info);
            return OK;
        }

        public static int diobj_close_dcm_object(ref IntPtr dcm_object) {
            Close(ref dcm_object);
            return OK;
        }

        // Elements

        public static int diobj_add_element_str_single(uint tag, string str, int max_length, int representation, ref IntPtr dcm_object) {
            if (str == null || str.Length > max_length) {
                return ERR;
            }
            return SetString(ref dcm_object, tag, ((diobj_vr_rep_t)representation).ToString().Substring("diobj_VR_".Length), str);
        }

        public static int diobj_add_element_long_single(uint tag, ref int num, int representation, ref IntPtr dcm_object) {
            string vr = ((diobj_vr_rep_t)representation).ToString().Substring("diobj_VR_".Length);
            switch (vr) {
                case "UL":
                    return Set(ref dcm_object, tag, vr, BitConverter.GetBytes(num));
                default:
                    return ERR;
            }
        }

        public static int diobj_get_element_by_buffer(uint tag, ref IntPtr dcm_object, int buffer_size, byte[] buffer, bool mandatory) {
            if (dcm_object == IntPtr.Zero) {
                return ERR;
            }
            Element element;
            if (!Of(dcm_object).TryGetValue(tag, out element)) {
                return mandatory ? ERR_NOT_FOUND : OK;
            }
            Buffer.BlockCopy(element.Value, 0, buffer, 0, Math.Min(buffer_size, element.Value.Length));
            return OK;
        }

        // Modules

        public static int diobj_meta_info_mand1_set_sop_instance_uid(string UID, ref IntPtr meta_info) {
            return SetString(ref meta_info, Tag(0x0002, 0x0003), "UI", UID);
        }

        public static int diobj_sop_common_mand1_set_sop_instance_uid(string UID, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0008, 0x0018), "UI", UID);
        }

        public static int diobj_gen_series_mand1_set_series_instance_uid(string UID, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x000E), "UI", UID);
        }

        public static int diobj_gen_series_mand2_set_series_number(ref int number, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x0011), "IS", Number(number));
        }

        public static int diobj_gen_image_mand2_set_image_number(ref int number, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x0013), "IS", Number(number));
        }

        public static int diobj_image_pixel_mand1_set_samples_per_pixel(ushort number, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0002), number);
        }

        private static readonly string[] PhotometricNames = {
            "MONOCHROME1", "MONOCHROME2", "PALETTE COLOR", "RGB", "HSV", "ARGB", "CMYK",
            "YBR_FULL", "YBR_FULL_422", "YBR_PARTIAL_422", "YBR_ICT", "YBR_RCT"
        };

        public static int diobj_image_pixel_mand1_set_photometric_interpretation(diimg_photointerp_e photointerp, ref IntPtr dcm_object) {
            int index = (int)photointerp;
            return index < 0 || index >= PhotometricNames.Length ? ERR : SetString(ref dcm_object, Tag(0x0028, 0x0004), "CS", PhotometricNames[index]);
        }

        public static int diobj_image_pixel_mand1_set_rows(ushort rows, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0010), rows);
        }

        public static int diobj_image_pixel_mand1_set_columns(ushort columns, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0011), columns);
        }

        public static int diobj_image_pixel_mand1_set_bits_allocated(ushort allocated, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0100), allocated);
        }

        public static int diobj_image_pixel_mand1_set_bits_stored(ushort stored, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0101), stored);
        }

        public static int diobj_image_pixel_mand1_set_high_bit(ushort high_bit, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0102), high_bit);
        }

        public static int diobj_image_pixel_mand1_set_pixel_representation(diimg_pixelrep_e pixelrep, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0103), (ushort)pixelrep);
        }

        public static int diobj_image_pixel_mand1_set_pixel_data(byte[] pixel_data, uint length, ref IntPtr dcm_object) {
            byte[] value = new byte[length];
            Buffer.BlockCopy(pixel_data, 0, value, 0, (int)length);
            return Set(ref dcm_object, Tag(0x7FE0, 0x0010), "OW", value);
        }

        public static int diobj_image_pixel_mand1C_set_planar_configuration(diimg_planarconfig_e planarconfig, ref IntPtr dcm_object) {
            return SetUShort(ref dcm_object, Tag(0x0028, 0x0006), (ushort)planarconfig);
        }

        public static int diobj_image_plane_mand1_set_pixel_spacing(string row, string column, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0028, 0x0030), "DS", row + "\\" + column);
        }

        public static int diobj_image_plane_mand1_set_image_orientation(string rx, string ry, string rz, string cx, string cy, string cz, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x0037), "DS", string.Join("\\", rx, ry, rz, cx, cy, cz));
        }

        public static int diobj_image_plane_mand1_set_image_position(string x0, string y0, string z0, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x0032), "DS", string.Join("\\", x0, y0, z0));
        }

        public static int diobj_image_plane_mand2_set_slice_thickness(string thickness, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0018, 0x0050), "DS", thickness);
        }

        public static int diobj_frame_of_ref_mand1_set_frame_of_ref_uid(string UID, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x0052), "UI", UID);
        }

        public static int diobj_frame_of_ref_mand2_set_position_ref_indicator(string position, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x1040), "LO", position);
        }

        public static int diobj_gen_equip_opt3_set_pixel_padding(ref short value, diimg_pixelrep_e context, ref IntPtr dcm_object) {
            return Set(ref dcm_object, Tag(0x0028, 0x0120), context == diimg_pixelrep_e.DCM_PIXELUNSIGNED ? "US" : "SS", BitConverter.GetBytes(value));
        }

        public static int diobj_gen_image_opt3_set_image_comments(string comments, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0020, 0x4000), "LT", comments);
        }

        public static int diobj_gen_image_opt3_set_derivation_description(string description, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0008, 0x2111), "ST", description);
        }

        public static int diobj_sop_common_opt3_set_instance_creation_date(string date, ref IntPtr dcm_object) {
            return SetString(ref dcm_object, Tag(0x0008, 0x0012), "DA", date);
        }

        public static int diobj_time_create(ref short hour, ref short minutes, ref short seconds, ref double frac, ref IntPtr time) {
            if (hour < 0 || hour > 23 || minutes < 0 || minutes > 59 || seconds < 0 || seconds > 59) {
                return ERR;
            }
            string text = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00}", hour, minutes, seconds);
            if (frac != 0.0) {
                text += frac.ToString(".######", CultureInfo.InvariantCulture);
            }
            time = NewHandle(text);
            return OK;
        }

        public static int diobj_sop_common_opt3_set_instance_creation_time(IntPtr time, ref IntPtr dcm_object) {
            return time == IntPtr.Zero ? ERR : SetString(ref dcm_object, Tag(0x0008, 0x0013), "TM", (string)GCHandle.FromIntPtr(time).Target);
        }

        public static int diobj_time_destroy(ref IntPtr time) {
            Close(ref time);
            return OK;
        }

        /// <summary>Plain stand-in: the pixels stay as they are (uncompressed); only a missing data set fails.</summary>
        public static int dif_cmp_compress(ref dif_cmp_compression_rec_t compression_rec, ref IntPtr meta_info, ref IntPtr dcm_object) {
            return meta_info == IntPtr.Zero || dcm_object == IntPtr.Zero ? ERR : OK;
        }

        private static readonly Dictionary<int, IntPtr> Messages = new Dictionary<int, IntPtr>();

        /// <summary>The text of an error code, kept for the life of the process as the library's own texts are.</summary>
        public static IntPtr dierr_get_message(int rc) {
            lock (Messages) {
                IntPtr message;
                if (!Messages.TryGetValue(rc, out message)) {
                    string text = rc == OK ? "no error" : rc == ERR_NOT_FOUND ? "element not found" : rc == ERR_BAD_STREAM ? "not a DICOM stream" : rc == ERR_CALLBACK ? "export callback failed" : "DICOM toolkit error " + Number(rc);
                    message = Marshal.StringToHGlobalAnsi(text);
                    Messages.Add(rc, message);
                }
                return message;
            }
        }

        public enum diobj_vr_rep_t : int {
            diobj_VR_CS = 3,
            diobj_VR_DS = 6,
            diobj_VR_LO = 10,
            diobj_VR_UL = 21,
        }

        public struct dif_cmp_compression_rec_t {
            public diimg_compression_e compression;
        }

        public enum diimg_compression_e : int {
            diimg_JPEGLOSSLESSPROC14 = 8,
        }

        public enum diimg_photointerp_e : int {
            diimg_MONOCHROME1,
            diimg_MONOCHROME2,
            diimg_RGB = 3,
        }

        public enum diimg_pixelrep_e : int {
            DCM_PIXELUNSIGNED,
            DCM_PIXELTWOSCOMPLEMENT,
        }

        public enum diimg_planarconfig_e : int {
            diimg_COLORBYPIXEL,
            diimg_COLORBYPLANE,
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int diobj_export_stream_func_p([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1), In] byte[] buffer, uint length, int flag, IntPtr export_ctx);

    }

}
