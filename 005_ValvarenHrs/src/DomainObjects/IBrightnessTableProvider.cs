namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// This interface serves to abstract away the details of how contrast values get computed based on LUT and volume,
    /// which allows for different providers to supply these values in an unified way.
    /// </summary>
    public interface IBrightnessTableProvider
    {
        /// <summary>
        /// Computes mapping from 8-bit gray level to contrast value and writes resulting values into given array.
        /// Returns true if table received is valid and can be safely used.
        /// </summary>
        bool TryGetBrightnessTable(Lut lut, IVolume3d volume, byte[] brightnessTable);
    }
}
