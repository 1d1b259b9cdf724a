/*
 * Wraps a CommandEvent built from a CommandId in an AutoEvent.
 */
namespace Valvaren.Hrs.Logging
{
    public sealed class AutoCommandEvent : AutoEvent
    {
        public AutoCommandEvent(CommandId id) : base(new CommandEvent(id))
        {
        }
    }
}
