using System.ComponentModel;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Interface for objects that expose window and level and allow them to be changed. It is guaranteed that an attempt to reset window or level to <see langword="double.NaN"/> will actually result in valid window or level getting computed.
    /// </summary>
    public interface IWindowLevel : INotifyPropertyChanged
    {
        /// <summary>
        /// Setting double.NaN makes the implementation compute a valid window rather than store
        /// NaN.
        /// </summary>
        double Window { get; set; }
        /// <summary>
        /// Setting double.NaN makes the implementation compute a valid level rather than store NaN.
        /// </summary>
        double Level { get; set; }
    }
}
