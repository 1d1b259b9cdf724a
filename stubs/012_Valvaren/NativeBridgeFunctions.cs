// Stands in for the functions and header constants of 012_Valvaren's DLL that its managed bridges call
// (ManagedAnnotationHelper, ManagedHelper, HrcAnnotations) and that can't be had: the annotation tool's command pool and
// property panel, the delete tool's event entry, the window-level dialog's pin state. extern declarations in the form
// the recovered code uses; the constants' values live in the native headers and are not known here.
using System;
using System.Runtime.CompilerServices;
using System.Security;
using Valvaren.Hrs.DomainObjects.Annotations;

internal partial class ManagedAnnotationHelper
{
  /// <summary>
  /// These are uninitialized static fields, so each reads its type's default in this stub, whatever
  /// the native headers define; the code reading them gets no real command id or direction value.
  /// </summary>
  internal static int CMD_UPDATE_ANNOTATION_MODE_AFTER_SELECTION;
  internal static int ANNOTATION_SPINELABELING_VERTEBRAE_DIRECTION_FOR_NO_RESET;
  internal static int ANNOTATION_SPINELABELING_DISK_DIRECTION_FOR_NO_RESET;
  internal static Guid ANNOTATION_TOOL_GUID;

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_EnqueueCommand(CValvaRenAnnotationTool* p0, int p1, bool p2, int p3);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe int ManagedCommandPool_ComputeSpineLabelOvverideDirection(CValvaRenAnnotationTool* p0, int p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_RemoveSpineLabelByTypeAndChangeDirection(CValvaRenAnnotationTool* p0, string p1, int p2);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_RemoveDiscLabelAndChangeDirection(CValvaRenAnnotationTool* p0, string p1, int p2);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_BuildLabelAndDirection(CValvaRenAnnotationTool* p0, int p1, string p2, int p3, int p4, ref string p5);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_AddSpineLabel(CValvaRenAnnotationTool* p0, string p1, int p2, string p3);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_AddDiscLabel(CValvaRenAnnotationTool* p0, string p1, int p2, string p3);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedCommandPool_GetOverrideSpineLabel(CValvaRenAnnotationTool* p0, int p1, ref string p2);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedDisplayFlagResetForSLAndAllOverrides(CValvaRenAnnotationTool* p0, int p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedDisplayFlagResetForSLAndDirection(CValvaRenAnnotationTool* p0, int p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe int ManagedDisplayFlag(CValvaRenAnnotationTool* p0, int p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedActiveDisplayFlagReset(CValvaRenAnnotationTool* p0, int p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe uint ManagedAnnotationPropertiesColor(CValvaRenAnnotationTool* p0);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForArrow(CValvaRenAnnotationTool* p0, Arrow p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForDistance(CValvaRenAnnotationTool* p0, Distance p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForEllipse(CValvaRenAnnotationTool* p0, Ellipse p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForEllipseROI(CValvaRenAnnotationTool* p0, EllipseROI p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForAngle(CValvaRenAnnotationTool* p0, Angle p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForCobbAngle(CValvaRenAnnotationTool* p0, CobbAngle p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForPointAnalysis(CValvaRenAnnotationTool* p0, PointAnalysis p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForText(CValvaRenAnnotationTool* p0, Text p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForDiscSpineLabel(CValvaRenAnnotationTool* p0, DiscSpineLabel p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForVertebraSpineLabel(CValvaRenAnnotationTool* p0, VertebraSpineLabel p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void ManagedAnnotationPropertiesForSculpt(CValvaRenAnnotationTool* p0);
}
internal static partial class NativeMethods
{
  /// <summary>
  /// This is an uninitialized static field, so it reads 0 in this stub rather than the command id
  /// the native header defines.
  /// </summary>
  internal static int CMD_DISCARD_SAVING_DERIVED_IMAGES;

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void OnProcessEvent(CValvaRenDeleteImageToolControl* p0, int p1);
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern void HideWindowLevelDlg();
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern unsafe void UserSetPinState(CValvaRenWindowLevelDialogController* p0, int p1);
}
