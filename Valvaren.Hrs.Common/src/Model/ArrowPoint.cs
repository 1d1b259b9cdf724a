namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Ends of an arrow annotation, numbered as ArrowAnnotationHandles numbers its handles.
    /// </summary>
    public enum ArrowPoint
    {
        Start,
        End
    }
}
