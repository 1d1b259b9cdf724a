/*
 * Identifies one end of a line: Start or End.
 */
namespace Valvaren.Hrs
{
    public enum LinePoints
    {
        Start,
        End
    }
}
