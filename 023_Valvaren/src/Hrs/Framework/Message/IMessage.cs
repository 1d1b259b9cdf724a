/*
 * A main message plus extensions. AddExtension adds one extension, and IsFrozen reports whether
 * the message is frozen.
 */
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Message
{
	public interface IMessage
	{
		IMainMessage GenericMainMessage { get; }
		ImmutableCollection<IMessageExtension> Extensions { get; }
		bool IsFrozen { get; }
		void AddExtension(IMessageExtension extension);
	}
}
