namespace Valvaren.Hrs.Sal
{
    /// <summary>
    /// What the user did with the confirmation of an activity (HrsSal.LogActivityConfirmationEvent).
    /// </summary>
    public enum ConfirmedActivityEvent
    {
        ActivityConfirmed,
        ConfirmationDismissed
    }
}
