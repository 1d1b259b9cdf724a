namespace Valvaren.Hmi.Modules.PerfCollector
{
    /// <summary>
    /// Explicit values keep each member's number fixed even if members are reordered.
    /// </summary>
    public enum LoadType
    {
        LoadSingle = 0, // display protocol is known right after create study
        LoadBatchFirstStudy = 1, // display protocol is unknow until FTrim DLL Load and Bind
        LoadBatch = 2  // display protocol is known right after create study
    }
}
