/*
 * Units of rescaled pixel values; Unspecified is the zero default.
 */
namespace Valvaren.Hrs.DomainObjects
{
    public enum RescaleType
    {
        Unspecified,
        HounsfieldUnits
    }
}
