/*
 * Response outcomes: confirm or decline, each optionally with do-not-show-again, or None.
 */
namespace Valvaren.Hrs.UILogic
{
    public enum ResponseType
    {
        Confirmed,
        Declined,
        ConfirmedWithDoNotShowAgain,
        DeclinedWithDoNotShowAgain,
        None
    }
}
