namespace Valvaren.Hmi.Modules.PerfCollector
{
}
