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
        Invalid,
        Failed,
        /// <summary>An input is still being updated.</summary>
        Updating,
        /// <summary>A background step left work that the foreground step must finish.</summary>
        Required,
        TimeOut
    }
}
