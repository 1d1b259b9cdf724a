using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    ///   Interface defining intensity projection properties.
    /// </summary>
    public interface IViewStateIp
    {
        /// <summary>
        /// Sets the projection type and the lookup table used to display it.
        /// </summary>
        ProjectionMode ProjectionMode { get; }
        Lut Lut { get; }
    }
}
