using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
	//
	// Summary:
	//     Message filter to match id
	public class SameIdMessageFilter : IMessageFilter
	{
		/// <summary>
		/// The id to match against each message's source Id; it is fixed for the filter's lifetime.
		/// </summary>
		private readonly Guid _id;

		//
		// Summary:
		//     Initializes a new instance of the Valvaren.Hrs.Common.Message.SameIdMessageFilter class.
		//
		// Parameters:
		//   id:
		//     ID to match
		public SameIdMessageFilter(Guid id)
		{
			_id = id;
		}

		/// <summary>
		/// Accepts a message only when its source Id equals the id given at construction.
		/// </summary>
		public bool AcceptMessage(MessageSource source)
		{
			return source.Id == _id;
		}
	}
}
