/*
 * LUT kinds, numbered explicitly from 0 to 5.
 */
namespace Valvaren.Hrs.DomainObjects
{
    public enum LutType
    {
        Interactive = 0,
        Preset = 1,
        External = 2,
        Estimated = 3,
        Dicom = 4,
        Custom = 5
    }
}
