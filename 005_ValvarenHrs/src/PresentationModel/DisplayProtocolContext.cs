namespace Valvaren.Hrs.PresentationModel
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using DomainObjects;
	using License;

	#region PropertyNames

	/// <summary>
	/// This partial class is a stopgap measure to generate a type-safe list of the names of properties for Câµði dynamic properties.
	/// It seems these are being generated for P/Invoked objects from Visual Studio, but for some reason, .NET objects are missing.
	/// </summary>
	public partial class PropertyNames
	{
		#region Properties

		#region ScrollToPointLocation
		/// <summary>
		/// These constants must match the property names exactly, because dynamic properties are
		/// looked up by string.
		/// </summary>
		public const string ScrollToPointLocation = "ScrollToPointLocation";
		#endregion 

		#region AllowScrollTo
		public const string AllowScrollTo = "AllowScrollTo";
		#endregion 

		#region AllowPointer
		public const string AllowPointer = "AllowPointer";
		#endregion 

		#region PointerLocation
		public const string PointerLocation = "PointerLocation";
		#endregion 

		#region RelevantFramesOfReference
		public const string RelevantFramesOfReference = "RelevantFramesOfReference";
		#endregion 

		#endregion 
	}

	#endregion PropertyNames

	[DataContract(Name = "DisplayProtocolContext", Namespace = MetaData.HrsNamespace)]
	public partial class DisplayProtocolContext
	{
		#region Constructors

		/// <summary>
		/// Partial methods with no implementation are removed along with their call sites, so
		/// leaving these unimplemented costs nothing.
		/// </summary>
		partial void OnConstructed();
		#endregion 

		#region Event Handlers

		#region Handle_PatientLocationChangeIndication
		/// <summary>
		/// A node in another Display Protocol Context has a possibly new location which should be shown by scrolling to it.
		/// </summary>
		partial void Handle_PatientLocationChangeIndication(PatientSpaceLocation psl);
		#endregion 

		#region Handle_PlanePatientLocationChangeIndication
		/// <summary>
		/// A node in another Display Protocol Context has a possibly new location which should be shown by scrolling to it.
		/// </summary>
		partial void Handle_PlanePatientLocationChangeIndication(PatientSpaceLocation psl);
		#endregion 

		#region Handle_FrameOfReferenceChangeIndication
		/// <summary>
		/// Receives the frame of reference UID that another context reported as changed.
		/// </summary>
		partial void Handle_FrameOfReferenceChangeIndication(string frameOfReferenceUid);
		#endregion 

		#region NotifyOfScrollPropertyChanged
		/// <summary>
		/// Raised when scroll-related properties change so that dependents can refresh.
		/// </summary>
		partial void NotifyOfScrollPropertyChanged();
		#endregion 

		#endregion 
	}

	/// <summary>
	/// Joins data contract round-tripping, dispatcher affinity and change notification with the
	/// cross reference, linked scroll, linked view, frame of reference and relevance contracts.
	/// </summary>
	public interface IDisplayProtocolContext : IExtensibleDataObject, IDispatcherObject, INotifyPropertyChanged, IContextCrossReferenceLines, IContextLinkedScroll, IContextLinkedViews, IContextFramesOfReference, IContextRelevance
	{
		#region Properties

		Guid Id
		{
			get;
		}

		/// <summary>
		/// Writing a location here asks the context to scroll so that point is shown.
		/// </summary>
		IReadWriteState<PatientSpaceLocation> ScrollToPointLocation
		{
			get;
		}
		#endregion 
	}

	/// <summary>
	/// A flagged key view is kept together with its saved view state.
	/// </summary>
	public interface IKeyView
	{
		IKeyViewState KeyViewState { get; }

		Boolean Flagged { get; }

		Int32 Id { get; }

		String Description { get; }
	}

	public interface IKeyViewState
	{
		String OriginatorId { get; }

		/// <summary>
		/// Decides whether an earlier state may be reused in place of this one.
		/// </summary>
		Boolean CanReuse(IKeyViewState previous);

		/// <summary>
		/// Compares only the viewing plane, not the whole state.
		/// </summary>
		Boolean MatchPlane(IKeyViewState other);
	}
}
