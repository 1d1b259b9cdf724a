namespace Valvaren.Hrs.DomainObjects
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Windows.Threading;
	using global::Valvaren.Hrs.CliUtils;
	using global::msclr._detail;
	using global::msclr.com;

	/// <summary>
	/// The rest of FrameOfReference: its construction over the frame of the DO server (one per
	/// UID, from the cache), its registration to another frame on the server, and the registration
	/// context read back when the server reports a change.
	/// </summary>
	public sealed partial class FrameOfReference
	{
		static FrameOfReference()
		{
			_map = new FrameOfReferenceCache(CreateFrameOfReference);
			_UpdateRegistration = frameOfReference => frameOfReference.UpdateRegistration();
		}

		private FrameOfReference(string id, FrameOfReferenceComPtr frameOfReference)
		{
			_id = id;
			_frameOfReference = frameOfReference;
			_dispatcher = Dispatcher.CurrentDispatcher;
			_registrationContext = new RegistrationContext(this);
			_eventListener = new FrameOfReferenceEventsListener();
			_eventListener.StartListening(this, _frameOfReference);
		}

		/// <summary>The managed frame of a server frame; the pointer's reference is released.</summary>
		internal static unsafe FrameOfReference FromComPtr(DO.IMcKDOFrameOfReference* frameOfReference)
		{
			string uid;
			frameOfReference->GetUid(out uid);
			FrameOfReference result;
			if (!_map.TryGetValue(uid, out result))
			{
				_map.FromKey(uid, out result, new FrameOfReferenceComPtr(frameOfReference));
			}
			SAL.ComObject.Release(frameOfReference);
			return result;
		}

		internal void Advised()
		{
		}

		/// <summary>Registers this frame to the other on the server; the change comes back through RegistrationChanged.</summary>
		public unsafe void Register(IFrameOfReference other, Matrix44 transformToOther)
		{
			_dispatcher.VerifyAccess();
			FrameOfReference target = (FrameOfReference)other;
			DO.IMcKDOFrameOfReference* self = _frameOfReference.GetInterface();
			DO.IMcKDOFrameOfReference* to = target._frameOfReference.GetInterface();
			try
			{
				double[] elements = new double[16];
				for (int row = 0; row < 4; row++)
				{
					for (int column = 0; column < 4; column++)
					{
						elements[row * 4 + column] = transformToOther.Element(row, column);
					}
				}
				self->Register(to, elements);
			}
			finally
			{
				SAL.ComObject.Release(to);
				SAL.ComObject.Release(self);
			}
		}

		/// <summary>
		/// Reads the chain of registrations from this frame on the server and gives every frame of
		/// it one context: each frame's transform into the last frame of the chain.
		/// </summary>
		private unsafe void UpdateRegistration()
		{
			Dictionary<IFrameOfReference, Matrix44> transforms = new Dictionary<IFrameOfReference, Matrix44>();
			List<FrameOfReference> frames = new List<FrameOfReference>();
			FrameOfReference current = this;
			Matrix44 toCurrent = Matrix44.Identity;
			List<Matrix44> chain = new List<Matrix44>();
			while (current != null && !frames.Contains(current))
			{
				frames.Add(current);
				chain.Add(toCurrent);
				DO.IMcKDOFrameOfReference* next;
				double[] elements;
				using (FrameOfReferenceHandle handle = new FrameOfReferenceHandle(current._frameOfReference.GetInterface()))
				{
					if (handle.op_MemberSelection()->GetRegistration(&next, out elements) < 0)
					{
						break;
					}
				}
				toCurrent = new Matrix44(elements).Multiply(toCurrent);
				current = FromComPtr(next);
			}
			if (frames.Count < 2)
			{
				return;
			}
			// The last frame reached is the base: each frame maps into it by the product of the
			// transforms along the chain from that frame.
			Matrix44 toBase = toCurrent;
			for (int i = 0; i < frames.Count; i++)
			{
				transforms[frames[i]] = toBase.Multiply(chain[i].Invert());
			}
			if (current != null && !transforms.ContainsKey(current))
			{
				frames.Add(current);
				transforms[current] = Matrix44.Identity;
			}
			SetNewRC(frames, transforms);
		}

		/// <summary>Drops this frame's registration on the server.</summary>
		private static unsafe void RemoveRegistrationInformation(FrameOfReference frameOfReference)
		{
			using (FrameOfReferenceHandle handle = new FrameOfReferenceHandle(frameOfReference._frameOfReference.GetInterface()))
			{
				handle.op_MemberSelection()->Register(null, null);
			}
		}
	}
}
