using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    [DataContract(Namespace = "http://www.mig.vendor.example/Valvaren.Hrs/2009/08")]
    [KnownType("GetKnownTypes")]
	public sealed class ImmutableStack<T> : IEnumerable<T>, IExtensibleDataObject
		{
		#region Fields

		private ExtensionDataObject _extensionDataObject;

		[DataMember(Name = "Head")]
		private readonly T _head;

		[DataMember(Name = "Tail")]
		private readonly ImmutableStack<T> _tail;

		#endregion

		#region Odds and ends

		/// <summary>
		/// Only the shared empty instance has a null tail, and that is what marks it as empty.
		/// </summary>
		private ImmutableStack()
		{
			_tail = null;
			}

		private ImmutableStack(T head, ImmutableStack<T> tail)
		{
			// A null tail would make this node look empty and hide its head, so every pushed node
			// must point at a real stack.
			if (tail == null)
				throw new ArgumentNullException("tail");

            _head = head;
			_tail = tail;
		}

        static readonly ImmutableStack<T> _EmptyImmutableStack = new ImmutableStack<T>();

		/// <summary>
		/// A shared instance of the empty immutable stack.
		/// </summary>
		/// <value>The empty stack.</value>
		[SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "The method needs to be static in order to get an empty stack")]
		public static ImmutableStack<T> Empty
		{
			get { return _EmptyImmutableStack; }
		}

		#endregion

		#region Queries

		/// <summary>
		/// Gets a value that indicates whether this instance is empty.
		/// </summary>
		/// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
		public bool IsEmpty
		{
			// Emptiness is read from the tail, not the head, so a stack whose head is null or
			// default is still non-empty.
			get { return _tail == null; }
		}

		/// <summary>
		/// Peeks this instance.
		/// </summary>
		/// <returns>The node at the top of the stack</returns>
		/// <exception cref="System.InvalidOperationException">Thrown when the stack is empty</exception>
		public T Peek()
		{
			if (IsEmpty)
				throw new InvalidOperationException("The stack is empty.");
			return _head;
		}

		#endregion

		#region Commands

		/// <summary>
		/// Pops this instance.
		/// </summary>
		/// <returns>An updated stack without the head</returns>
		/// <exception cref="System.InvalidOperationException">Thrown when the stack is empty</exception>
		public ImmutableStack<T> Pop()
		{
			if (IsEmpty)
				throw new InvalidOperationException("The stack is empty");
			// Returns the existing tail; the original stack is not changed, so both stacks stay
			// usable and share nodes.
			return _tail;
		}

		/// <summary>
		/// Pushes the specified value.
		/// </summary>
		/// <param name="value">A value.</param>
		/// <returns>A new immutable stack</returns>
		public ImmutableStack<T> Push(T value)
		{
			// Building the new node costs the same whatever the stack's depth, because it only
			// links to this stack. For example, Empty.Push(1).Push(2) enumerates as 2 then 1.
			return new ImmutableStack<T>(value, this);
		}

		#endregion

		#region Enumeration Implementation

		public IEnumerator<T> GetEnumerator()
		{
			ImmutableStack<T> stack = this;

			// Enumeration goes from top to bottom and ends at the shared empty instance.
			while (!stack.IsEmpty)
			{
				yield return stack.Peek();
				stack = stack.Pop();
			}
		}

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

		#endregion

		#region IExtensibleDataObject Members

		public ExtensionDataObject ExtensionData
		{
			get
			{
				return _extensionDataObject;
			}
			set
			{
				_extensionDataObject = value;
			}
		}

		#endregion

        /// <summary>
        /// Named by the KnownType attribute, so the serializer accepts T as the head's declared
        /// type when reading and writing.
        /// </summary>
        private static Type[] GetKnownTypes()
        {
            return new Type[] { typeof(T) };
        }
	}
}
