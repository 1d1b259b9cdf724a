using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Cache
{

	/// <summary>
	/// Exception to be thrown by any updater (<see cref="Valvaren.Discover.Core.Cache.ICacheableElement.GetUpdater"/>) if
	/// the update process was actively aborted on request.
	/// </summary>
	[Serializable]
	public class UpdateAbortedException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateAbortedException"/> class.
		/// </summary>
		public UpdateAbortedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateAbortedException"/> class
		/// with a specified error message.
		/// </summary>
		/// <param name="description">The message that describes the error.</param>
		public UpdateAbortedException(string description)
			: base(description)
		{
		}

		/// <summary>
		/// Exception instance to rethrow
		/// </summary>
		/// <param name="description"></param>
		/// <param name="inner"></param>
		public UpdateAbortedException(string description, Exception inner)
			: base(description, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateAbortedException"/> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized 
		/// object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual 
		/// information about the source or destination.</param>
		protected UpdateAbortedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

}
