namespace Valvaren.Hrs
{
    /// <summary>
    /// SuccessWithNoChange is 0, so a default value means success with nothing changed.
    /// </summary>
    public enum StatusCode
    {
        SuccessWithNoChange,
        Success,
        Aborted,
        Invalid
    }
}
