/*
 * Signals an attempt to work with a singular matrix, and supports the standard exception
 * constructors and serialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace Valvaren.Hrs
{
	[Serializable]
	public class SingularMatrixException : Exception
	{
		public SingularMatrixException()
		{
		}

		public SingularMatrixException(string message)
			: base(message)
		{
		}

		public SingularMatrixException(string message, Exception other)
			: base(message, other)
		{
		}

		/// <summary>
		/// Used by the serialization runtime, together with [Serializable], to rebuild the
		/// exception.
		/// </summary>
		protected SingularMatrixException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
