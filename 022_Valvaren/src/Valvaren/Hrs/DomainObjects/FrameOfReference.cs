/*
 * Tracks a spatial frame together with a registration context that it shares with every frame
 * registered to it, so membership and transform queries are answered by that shared context rather
 * than by the frame itself. Public queries first check that the caller is on the frame's
 * dispatcher thread. Unregister splits a group: the remaining frames and their transforms are
 * copied into a new shared context, and the leaving frame gets a context of its own. A group of
 * two is dissolved entirely. Property change notifications use a lock-free handler list, and
 * disposal releases the event listener before the COM pointer.
 */
namespace Valvaren.Hrs.DomainObjects
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.Runtime.CompilerServices;
	using global::System.Runtime.ExceptionServices;
	using global::System.Runtime.InteropServices;
	using global::System.Security;
	using global::System.Threading;
	using global::System.Windows.Threading;
	using global::Valvaren.Hrs.CliUtils;
	using global::msclr.com;


    /**
     * Represents a point in the physical spcae from which spatial measurements are understood
     */
    public sealed partial class FrameOfReference
		: IFrameOfReference, IDisposable
	{
		/// <summary>
		/// Signature of the static callback that RegistrationChanged queues on the dispatcher,
		/// taking the frame whose registration changed.
		/// </summary>
		private delegate void UpdateRegistrationDelegate(FrameOfReference frameOfReference);

		[NonSerialized]
		private readonly FrameOfReferenceComPtr _frameOfReference;

		[NonSerialized]
		private readonly FrameOfReferenceEventsListener _eventListener;

		/// <summary>
		/// Throws if called off the dispatcher thread; the answer comes from the shared context's
		/// frame list, so every frame in one group gives the same result for a given other frame.
		/// </summary>
		public bool IsRegisteredTo(IFrameOfReference other)
		{
			_dispatcher.VerifyAccess();
			return _registrationContext.FramesOfReference.Contains(other);
		}

		/// <summary>
		/// The lookup is delegated to the shared context with this frame as the source;
		/// TryGetTransformTo is the variant that reports a failed lookup through its return value.
		/// </summary>
		public Matrix44 GetTransformTo(IFrameOfReference other)
		{
			_dispatcher.VerifyAccess();
			return _registrationContext.GetTransform(this, other);
		}

		public bool TryGetTransformTo(IFrameOfReference other, out Matrix44 transform)
		{
			_dispatcher.VerifyAccess();
			return _registrationContext.TryGetTransform(this, other, out transform);
		}

		public void Unregister()
		{
			_dispatcher.VerifyAccess();
			// A null context, or a context listing only one frame, is treated as already
			// unregistered, so the call does nothing.
			if (_registrationContext != null && _registrationContext.FramesOfReference.Count != 1)
			{
				// With two frames, removing one would leave a group of one, so every member gets
				// its own context instead; for example, if A and B are registered, A.Unregister()
				// leaves both A and B alone.
				if (_registrationContext.FramesOfReference.Count <= 2)
				{
					this.UnregisterAllFORs();
					return;
				}
				// Example: with A, B and C registered, A.Unregister() copies B and C with their
				// transforms, puts them on a new shared context built from that map, and gives A a
				// fresh context of its own.
				List<FrameOfReference> corrFramesOfReference = new List<FrameOfReference>();
				Dictionary<IFrameOfReference, Matrix44> newTransformMap = new Dictionary<IFrameOfReference, Matrix44>();
				// Copying must come before UnregisterFOR, because that call replaces this frame's
				// context and the copy reads from the old one.
				CopyAllCorrelatedExceptThis(corrFramesOfReference, newTransformMap);
				FrameOfReference.UnregisterFOR(this);
				SetNewRC(corrFramesOfReference, newTransformMap);
				RemoveRegistrationInformation(this);
			}
		}

		public IRegistrationContext RegistrationContext
		{
			get
			{
				Dispatcher.VerifyAccess();
				return _registrationContext;
			}
		}

		public Dispatcher Dispatcher
		{
			get
			{
				return _dispatcher;
			}
		}

		public string ID
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Combines the handler into the current list and publishes it with CompareExchange,
		/// retrying whenever another thread changed the field between the read and the write, so no
		/// concurrent subscription is lost.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				PropertyChangedEventHandler propertyChangedEventHandler = this._propertyChanged;
				PropertyChangedEventHandler propertyChangedEventHandler2;
				do
				{
					propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, value2, propertyChangedEventHandler2);
				}
				while (propertyChangedEventHandler != propertyChangedEventHandler2);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				PropertyChangedEventHandler propertyChangedEventHandler = this._propertyChanged;
				PropertyChangedEventHandler propertyChangedEventHandler2;
				do
				{
					propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, value2, propertyChangedEventHandler2);
				}
				while (propertyChangedEventHandler != propertyChangedEventHandler2);
			}
		}

		protected void raise_PropertyChanged(object value0, PropertyChangedEventArgs value1)
		{
			// The handler list is copied to a local first, so an unsubscribe that runs between the
			// null check and the call cannot leave a null to invoke.
			PropertyChangedEventHandler propertyChanged = this._propertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(value0, value1);
			}
		}

		public static FrameOfReference FromId(string frameOfReferenceId)
		{
			SEHException ex = null;
			FrameOfReference result = null;
			// A null or empty id is rejected before the cache is consulted.
			if (string.IsNullOrEmpty(frameOfReferenceId))
			{
				throw new ArgumentOutOfRangeException("frameOfReferenceId", frameOfReferenceId, "FOR id string is invalid.");
			}
			try
			{
				FrameOfReference._map.TryGetValue(frameOfReferenceId, out result);
			}
			catch (SEHException ex2)
			{
				ex = ex2;
				// Only this one error code from the cache lookup is turned into an
				// ArgumentOutOfRangeException naming the id; any other SEHException is rethrown
				// unchanged.
				if (ex.ErrorCode == -2147467259)
				{
					throw new ArgumentOutOfRangeException("frameOfReferenceId", frameOfReferenceId, "FOR not found");
				}
				throw;
			}
			return result;
		}

		internal void RegistrationChanged()
		{
			// Queues the static update callback asynchronously at Normal priority, so this can be
			// called from any thread while the update itself runs later on the frame's dispatcher
			// thread.
			_dispatcher.BeginInvoke(DispatcherPriority.Normal, FrameOfReference._UpdateRegistration, this);
		}

		/// <summary>
		/// Replaces the context without a dispatcher check and without raising PropertyChanged.
		/// </summary>
		internal void SetRegistrationContext(RegistrationContext registrationContext)
		{
			_registrationContext = registrationContext;
		}

		internal void OnPropertyChanged(string propertyName)
		{
			raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private static FrameOfReference CreateFrameOfReference(string id, params object[] @params)
		{
			// The first param must be the FrameOfReferenceComPtr for the frame; an empty array or a value of
			// another type throws.
			return new FrameOfReference(id, (FrameOfReferenceComPtr)@params[0]);
		}

		/// <summary>
		/// Collects every frame of targetFOR's group except this one, each with its transform taken
		/// from targetFOR's context; Dictionary.Add throws if newMap already holds one of those
		/// frames.
		/// </summary>
		private void AddTargetFORsList(FrameOfReference targetFOR, List<FrameOfReference> allFrames, Dictionary<IFrameOfReference, Matrix44> newMap)
		{
			using (IEnumerator<IFrameOfReference> enumerator = targetFOR._registrationContext.FramesOfReference.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IFrameOfReference current = enumerator.Current;
					FrameOfReference frameOfReference = (FrameOfReference)current;
					if (this != frameOfReference)
					{
						allFrames.Add(frameOfReference);
						Matrix44 transformFor = targetFOR._registrationContext.GetTransformFor(current);
						newMap.Add(current, transformFor);
					}
				}
			}
		}

		private void UnregisterAllFORs()
		{
            // The members are copied to a list first, so the group's collection is fully
            // enumerated before any frame's context is replaced.
            List<FrameOfReference> allFOR = new List<FrameOfReference>();
			using (IEnumerator<IFrameOfReference> enumerator = this._registrationContext.FramesOfReference.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IFrameOfReference current = enumerator.Current;
                    allFOR.Add((FrameOfReference)current);
				}
			}

            foreach (FrameOfReference item in allFOR)
            {
                FrameOfReference.UnregisterFOR(item);
            }
            // Registration information is removed only after every member has been given its own
            // context.
            foreach (FrameOfReference item in allFOR)
            {
                RemoveRegistrationInformation(item);
            }
		}

		/// <summary>
		/// Fills both collections with every other frame of this group and its transform from the
		/// current context; SetNewRC reads them to build the replacement context.
		/// </summary>
		private void CopyAllCorrelatedExceptThis(List<FrameOfReference> corrFramesOfReference, Dictionary<IFrameOfReference, Matrix44> newTransformMap)
		{
			using (IEnumerator<IFrameOfReference> enumerator = this._registrationContext.FramesOfReference.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IFrameOfReference current = enumerator.Current;
					if (this != current)
					{
						Matrix44 transformFor = this._registrationContext.GetTransformFor(current);
						FrameOfReference frameOfReference = (FrameOfReference)current;
						corrFramesOfReference.Add(frameOfReference);
						newTransformMap.Add(current, transformFor);
					}
				}
			}
		}

		private static void SetNewRC(List<FrameOfReference> corrFramesOfReference, Dictionary<IFrameOfReference, Matrix44> newTransformMap)
		{
			// Every frame is switched to the new context before any notification is raised, so a
			// handler for one frame already sees the whole group on the same context.
			RegistrationContext registrationContext = new RegistrationContext(newTransformMap);
			foreach (FrameOfReference current in corrFramesOfReference)
			{
				current._registrationContext = registrationContext;
			}
			foreach (FrameOfReference current2 in corrFramesOfReference)
			{
				current2.raise_PropertyChanged(current2, new PropertyChangedEventArgs("RegistrationContext"));
			}
		}

		private static void UnregisterFOR(IFrameOfReference forUnregister)
		{
			// The cast throws InvalidCastException for any IFrameOfReference that is not a
			// FrameOfReference; the frame then gets a fresh context built from itself alone.
			FrameOfReference frameOfReference = (FrameOfReference)forUnregister;
			frameOfReference._registrationContext = new RegistrationContext(frameOfReference);
		}

		[HandleProcessCorruptedStateExceptions]
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The finally makes the COM pointer's Dispose run even when disposing the event
				// listener throws.
				try
				{
					_eventListener.Dispose();
				}
				finally
				{
					_frameOfReference.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Volatile so each read in raise_PropertyChanged and in the event accessors sees the most
		/// recently published handler list.
		/// </summary>
		private volatile PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Shared by reference among all frames registered together; assigning a new context to one
		/// frame does not change the others.
		/// </summary>
		[NonSerialized]
		private RegistrationContext _registrationContext;

		[NonSerialized]
		private Dispatcher _dispatcher;

		private string _id;

		private static UpdateRegistrationDelegate _UpdateRegistration;
		/// <summary>
		/// Id-to-frame cache that FromId reads.
		/// </summary>
		private static FrameOfReferenceCache _map;
	}

}
