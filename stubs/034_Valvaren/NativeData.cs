// Stands in for the native data of 034_Valvaren's DLL (module state, interface ids, the cine tool's speed
// carry, the tree's nil node), which can't be had: declarations only.
internal unsafe partial class Module1
{
    internal static bool bgw;
    internal static _GUID cbm;
    internal static _GUID dgp;
    internal static _GUID IID_IValvaRenCineTool;
    internal static _GUID IID_IValvaRenFloatWndTool;
    internal static float eot;
    internal static void* enj;
}
