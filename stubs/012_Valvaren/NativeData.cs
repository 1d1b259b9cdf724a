// Stands in for the native data of 012_Valvaren's DLL (interface ids, the trees' nil node), which can't be had:
// declarations only.

internal unsafe partial class Module1
{
    internal static _GUID IID_IMcKMGZoomPropertyPage;
    internal static _GUID IID_IMcKPPAlgorithmsTool;
    internal static _GUID IID_IValvaRenHistoricalImagesTool;
    internal static _GUID IID_IValvaRenOrientationTool;
    internal static _GUID IID_IValvaRenSortDlgController;
    internal static _GUID IID_IValvaRenSortPropertyPage;
    internal static _GUID IID_IValvaRenWindowLevelDialogController;
    internal static _GUID IID_IValvaRenWindowLevelTool;
    internal static void* hym;
    internal static _GUID iav;
    internal static _GUID jcd;
    internal static _GUID jeg;
    internal static _GUID jjh;
    internal static _GUID kaf;
    internal static _GUID kdr;
    internal static _GUID kse;
    internal static _GUID lil;
}
