namespace Valvaren.Hrs.PresentationModel
{
	using System;

	using Valvaren.Hrs.DomainObjects;

	/// <summary>
	/// The common part a view context keeps its volume and focused annotation in; it starts on the
	/// given volume (which may be null) and that volume's sequence.
	/// </summary>
	public class ContextCommon : IContextCommon
	{
		private readonly PrimaryState<IVolume3d> _volume3d;
		private readonly PrimaryState<Guid> _focusedAnnotationId;
		private readonly PrimaryState<ISequence> _sequence;

		public ContextCommon(IVolume3d volume3d)
		{
			_volume3d = new PrimaryState<IVolume3d>(volume3d);
			_focusedAnnotationId = new PrimaryState<Guid>(Guid.Empty);
			_sequence = new PrimaryState<ISequence>(volume3d == null ? null : volume3d.Sequence);
		}

		public IPrimaryState<IVolume3d> Volume3d
		{
			get { return _volume3d; }
		}

		public IPrimaryState<Guid> FocusedAnnotationId
		{
			get { return _focusedAnnotationId; }
		}

		public IPrimaryState<ISequence> Sequence
		{
			get { return _sequence; }
		}

		public string SequenceDescription { get; set; }
	}
}
