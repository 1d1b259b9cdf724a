/*
 * Glossiness levels from None up to Highest, valued 0 to 4.
 */
namespace Valvaren.Hrs
{
    public enum GlossinessType
    {
        None,
        Low,
        Medium,
        High,
        Highest
    }
}
