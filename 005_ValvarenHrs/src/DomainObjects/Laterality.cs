/*
 * Side of the body, with None as the zero default.
 */
namespace Valvaren.Hrs.DomainObjects
{
    public enum Laterality
    {
        None,
        Left,
        Right
    }
}
