namespace Valvaren.Hrs.DomainObjects
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Windows.Threading;
	using global::Valvaren.Hrs.CliUtils;
	using global::msclr._detail;
	using global::msclr.com;

	/// <summary>
	/// FrameOfReference: its construction over the frame of the DO server (one per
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
		/// Reads this frame's registrations from the server and joins this frame, with the frames of
		/// its context, to the context of each frame it is registered to that it does not share yet:
		/// every frame then maps into that frame's base. Nothing changes for a frame that has no
		/// registration of its own (e.g. a frame another one was registered to).
		/// </summary>
		private unsafe void UpdateRegistration()
		{
			DO.IMcKDOFrameOfReference* next;
			double[] elements;
			using (FrameOfReferenceHandle handle = new FrameOfReferenceHandle(_frameOfReference.GetInterface()))
			{
				for (int i = 0; handle.op_MemberSelection()->GetRegistration(i, &next, out elements) >= 0; i++)
				{
					FrameOfReference target = FromComPtr(next);
					if (_registrationContext.FramesOfReference.Contains(target))
					{
						continue;
					}
					List<FrameOfReference> frames = new List<FrameOfReference>();
					Dictionary<IFrameOfReference, Matrix44> transforms = new Dictionary<IFrameOfReference, Matrix44>();
					CopyAllCorrelatedExceptThis(frames, transforms);
					// This frame maps into the target, then into the target's base; the frames of its
					// context reach that base through this frame.
					Matrix44 toBase = target._registrationContext.GetTransformFor(target).Multiply(new Matrix44(elements));
					Matrix44 ownBaseToBase = toBase.Multiply(_registrationContext.GetTransformFor(this).Invert());
					foreach (FrameOfReference frame in frames)
					{
						transforms[frame] = ownBaseToBase.Multiply(transforms[frame]);
					}
					AddTargetFORsList(target, frames, transforms);
					frames.Add(this);
					transforms.Add(this, toBase);
					SetNewRC(frames, transforms);
				}
			}
		}

		/// <summary>Drops this frame's registrations on the server.</summary>
		private static unsafe void RemoveRegistrationInformation(FrameOfReference frameOfReference)
		{
			using (FrameOfReferenceHandle handle = new FrameOfReferenceHandle(frameOfReference._frameOfReference.GetInterface()))
			{
				handle.op_MemberSelection()->Register(null, null);
			}
		}
	}
}
