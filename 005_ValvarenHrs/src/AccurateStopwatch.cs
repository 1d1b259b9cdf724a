namespace Valvaren.Hrs
{
    /// <summary>
    /// A high-resolution stopwatch: the system stopwatch's ticks, with Elapsed giving the last
    /// measured interval (Start resets it).
    /// </summary>
    public class AccurateStopwatch : Stopwatch
    {
    }
}
