using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

namespace Valvaren.Hrs.Services.SaveDerivedSeries.Dicom {
    [GeneratedCode("CA is a tool", "0.0")]
    internal static class RenterixDicom {
        public const int OK = 0;
        public const int ERR = -1;
        private const string LibName = "RenterixDicom.dll";

        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_import_stream", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_import_stream([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1), In] byte[] stream, uint stream_length, [MarshalAs(UnmanagedType.LPStr), In] string transfer_syntax, ref IntPtr meta_info, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_sop_common_opt3_set_instance_creation_date", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_sop_common_opt3_set_instance_creation_date([MarshalAs(UnmanagedType.LPStr), In] string date, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_time_create", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_time_create(ref short hour, ref short minutes, ref short seconds, ref double frac, ref IntPtr time);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_sop_common_opt3_set_instance_creation_time", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_sop_common_opt3_set_instance_creation_time(IntPtr time, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_time_destroy", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_time_destroy(ref IntPtr time);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_gen_image_opt3_set_derivation_description", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_gen_image_opt3_set_derivation_description([MarshalAs(UnmanagedType.LPStr), In] string description, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_add_element_str_single", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_add_element_str_single(uint tag, [MarshalAs(UnmanagedType.LPStr), In] string str, int max_length, int representation, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_add_element_long_single", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_add_element_long_single(uint tag, ref int num, int representation, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_get_element_by_buffer", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_get_element_by_buffer(uint tag, ref IntPtr dcm_object, int buffer_size, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2), In, Out] byte[] buffer, [MarshalAs(UnmanagedType.I1), In] bool mandatory);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_add_element_other", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_add_element_other(uint tag, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2), In] byte[] data, uint length, diobj_vr_rep_t representation, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_meta_info_mand1_set_sop_instance_uid", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_meta_info_mand1_set_sop_instance_uid([MarshalAs(UnmanagedType.LPStr), In] string UID, ref IntPtr meta_info);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_sop_common_mand1_set_sop_instance_uid", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_sop_common_mand1_set_sop_instance_uid([MarshalAs(UnmanagedType.LPStr), In] string UID, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_gen_series_mand1_set_series_instance_uid", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_gen_series_mand1_set_series_instance_uid([MarshalAs(UnmanagedType.LPStr), In] string UID, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_gen_series_mand2_set_series_number", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_gen_series_mand2_set_series_number(ref int number, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_gen_image_mand2_set_image_number", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_gen_image_mand2_set_image_number(ref int number, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_samples_per_pixel", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_samples_per_pixel(ushort number, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_photometric_interpretation", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_photometric_interpretation(diimg_photointerp_e photointerp, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_rows", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_rows(ushort rows, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_columns", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_columns(ushort columns, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_close_meta_info", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_close_meta_info(ref IntPtr meta_info);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_close_dcm_object", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_close_dcm_object(ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_get_meta_info_size", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_get_meta_info_size(ref IntPtr meta_info, ref uint size);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_get_object_size_for_syntax", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_get_object_size_for_syntax(ref IntPtr dcm_object, [MarshalAs(UnmanagedType.LPStr), In] string transfer_syntax, ref uint size);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_export_stream", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_export_stream(IntPtr transfer_syntax, ref IntPtr meta_info, ref IntPtr dcm_object, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4), In, Out] byte[] stream, uint stream_length, diobj_export_stream_func_p export_callback, IntPtr export_ctx);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_bits_allocated", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_bits_allocated(ushort allocated, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_bits_stored", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_bits_stored(ushort stored, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_high_bit", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_high_bit(ushort high_bit, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_pixel_representation", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_pixel_representation(diimg_pixelrep_e pixelrep, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1_set_pixel_data", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1_set_pixel_data([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1), In] byte[] pixel_data, uint length, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_pixel_mand1C_set_planar_configuration", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_pixel_mand1C_set_planar_configuration(diimg_planarconfig_e planarconfig, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_plane_mand1_set_pixel_spacing", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_plane_mand1_set_pixel_spacing([MarshalAs(UnmanagedType.LPStr), In] string row, [MarshalAs(UnmanagedType.LPStr), In] string column, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_plane_mand1_set_image_orientation", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_plane_mand1_set_image_orientation([MarshalAs(UnmanagedType.LPStr), In] string rx, [MarshalAs(UnmanagedType.LPStr), In] string ry, [MarshalAs(UnmanagedType.LPStr), In] string rz, [MarshalAs(UnmanagedType.LPStr), In] string cx, [MarshalAs(UnmanagedType.LPStr), In] string cy, [MarshalAs(UnmanagedType.LPStr), In] string cz, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_plane_mand1_set_image_position", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_plane_mand1_set_image_position([MarshalAs(UnmanagedType.LPStr), In] string x0, [MarshalAs(UnmanagedType.LPStr), In] string y0, [MarshalAs(UnmanagedType.LPStr), In] string z0, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_image_plane_mand2_set_slice_thickness", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_image_plane_mand2_set_slice_thickness([MarshalAs(UnmanagedType.LPStr), In] string thickness, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_frame_of_ref_mand1_set_frame_of_ref_uid", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_frame_of_ref_mand1_set_frame_of_ref_uid([MarshalAs(UnmanagedType.LPStr), In] string UID, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_frame_of_ref_mand2_set_position_ref_indicator", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_frame_of_ref_mand2_set_position_ref_indicator([MarshalAs(UnmanagedType.LPStr), In] string position, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "dif_cmp_compress", CallingConvention = CallingConvention.Cdecl)] public static extern int dif_cmp_compress(ref dif_cmp_compression_rec_t compression_rec, ref IntPtr meta_info, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_gen_equip_opt3_set_pixel_padding", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_gen_equip_opt3_set_pixel_padding(ref short value, diimg_pixelrep_e context, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "diobj_gen_image_opt3_set_image_comments", CallingConvention = CallingConvention.Cdecl)] public static extern int diobj_gen_image_opt3_set_image_comments([MarshalAs(UnmanagedType.LPStr), In] string comments, ref IntPtr dcm_object);
        [DllImport("RenterixDicom.dll", EntryPoint = "dierr_get_message", CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr dierr_get_message(int rc);

        public enum diobj_vr_rep_t : int {
            diobj_VR_AE,
            diobj_VR_AS,
            diobj_VR_AT,
            diobj_VR_CS,
            diobj_VR_DA,
            diobj_VR_DD,
            diobj_VR_DS,
            diobj_VR_FD,
            diobj_VR_FL,
            diobj_VR_IS,
            diobj_VR_LO,
            diobj_VR_LT,
            diobj_VR_UT,
            diobj_VR_OT,
            diobj_VR_SH,
            diobj_VR_SL,
            diobj_VR_SQ,
            diobj_VR_SS,
            diobj_VR_ST,
            diobj_VR_TM,
            diobj_VR_UI,
            diobj_VR_UL,
            diobj_VR_US,
            diobj_VR_UNKNOWN,
            diobj_VR_RET,
            diobj_VR_CTX,
            diobj_VR_PN,
            diobj_VR_OB,
            diobj_VR_OW,
            diobj_VR_OF,
            diobj_VR_DT,
            diobj_VR_DLM,
        }

        public enum J_DCT_METHOD : int {
            JDCT_ISLOW,
            JDCT_IFAST,
            JDCT_FLOAT,
        }

        public struct dif_cmp_compression_rec_t {
            public diimg_compression_e compression;
            int quality;
            int smooth_val;
            [MarshalAs(UnmanagedType.I1)]
            bool parmOptimize;
            J_DCT_METHOD DCTMethod;
            uint maxMemory;
            int ptTransform;
            int numSelValue;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            int[] psvSet;
            IntPtr wavelet_params;
            IntPtr j2k_params;
        }

        public enum diimg_compression_e : int {
            diimg_NONE,
            diimg_JPEGBASELINEPROCESS1,
            diimg_JPEGEXTENDEDPROC2AND4,
            diimg_JPEGEXTENDEDPROC3AND5,
            diimg_JPEGSPECTRALPROC6AND8,
            diimg_JPEGSPECTRALPROC7AND9,
            diimg_JPEGFULLPROGRESSPROC10AND12,
            diimg_JPEGFULLPROGRESSPROC11AND13,
            diimg_JPEGLOSSLESSPROC14,
            diimg_JPEGLOSSLESSPROC15,
            diimg_JPEGEXTENDEDPROC16AND18,
            diimg_JPEGEXTENDEDPROC17AND19,
            diimg_JPEGSPECTRALPROC20AND22,
            diimg_JPEGSPECTRALPROC21AND23,
            diimg_JPEGFULLPROGRESSPROC24AND26,
            diimg_JPEGFULLPROGRESSPROC25AND27,
            diimg_JPEGLOSSLESSPROC28,
            diimg_JPEGLOSSLESSPROC29,
            diimg_JPEGLOSSLESSPROCFIRSTORDERREDICT,
            diimg_RLE,
            diimg_PEGASUSWAVELETPRIVATE,
            diimg_J2KLOSSLESS,
            diimg_J2KLOSSY,
        }

        public enum diimg_photointerp_e : int {
            diimg_MONOCHROME1,
            diimg_MONOCHROME2,
            diimg_PALETTECOLOR,
            diimg_RGB,
            diimg_HSV,
            diimg_ARGB,
            diimg_CMYK,
            diimg_YBR_FULL,
            diimg_YBR_FULL_422,
            diimg_YBR_PARTIAL_422,
            diimg_YBR_ICT,
            diimg_YBR_RCT,
            diimg_NOT_IMPLEMENTED,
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
