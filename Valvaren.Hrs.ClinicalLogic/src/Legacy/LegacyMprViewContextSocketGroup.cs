/*
 * Holds one group of three MPR view sockets (axial, coronal, sagittal) as a data contract, with a
 * shared state, a non-shared state, a link id and a group number. The serializer fills the
 * readonly fields directly. Once reading finishes, OnDeserialized gathers the three sockets into
 * the inherited Sockets collection. GetKnownTypes, named by the KnownType attribute, lists the
 * concrete PrimaryState types the serializer may meet behind interface-typed state members.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Legacy {
	/// <summary>
	/// Stored XML is matched against this contract name and namespace, not the class name, so
	/// changing either would stop existing data from reading back.
	/// </summary>
	[DataContract(Name = "MprViewContextSocketGroup", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
	[KnownType("GetKnownTypes")]
	public class LegacyMprViewContextSocketGroup : LegacyViewContextSocketGroup, IExtensibleDataObject {
		/// <summary>
		/// The data contract serializer writes these readonly fields without running a constructor,
		/// and no code here assigns them otherwise.
		/// </summary>
		[DataMember(Name = "ViewLinkId")] private readonly ViewLinkId _viewLinkId;
		[DataMember(Name = "SharedState")] private LegacyMprGroupSharedState _sharedState;
		[DataMember(Name = "OtherState")] private LegacyNonSharedState _otherState;
		[DataMember(Name = "GroupNumber")] private readonly int _groupNumber;
		[DataMember(Name = "AxialSocket")] private readonly LegacyMprViewContextSocket _axialSocket;
		[DataMember(Name = "CoronalSocket")] private readonly LegacyMprViewContextSocket _coronalSocket;
		[DataMember(Name = "SagittalSocket")] private readonly LegacyMprViewContextSocket _sagittalSocket;

		public LegacyMprGroupSharedState SharedState { get { return _sharedState; } }

		private LegacyNonSharedState OtherState { get { return _otherState; } }

		public ViewLinkId LinkId { get { return _viewLinkId; } }

		public Int32 GroupNumber { get { return _groupNumber; } }

		public LegacyMprViewContextSocket AxialMprViewContextSocket { get { return _axialSocket; } }

		public LegacyMprViewContextSocket CoronalMprViewContextSocket { get { return _coronalSocket; } }

		public LegacyMprViewContextSocket SagittalMprViewContextSocket { get { return _sagittalSocket; } }
		
		#region IExtensibleDataObject

		public override ExtensionDataObject ExtensionData { get; set; }

		#endregion

		/// <summary>
		/// This runs after every member has been read, so all three socket fields already hold
		/// their values.
		/// </summary>
		[OnDeserialized]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context", Justification = "A StreamingContext parameter is required for OnDeserialized methods - but we don't need to use it here.")]
		private void OnDeserialized(StreamingContext context) {
			// Consumers of Sockets see them in this order: axial, coronal, sagittal.
			var socketsProcessed = new ObservableCollection<IViewContextSocket> {
				_axialSocket,
				_coronalSocket,
				_sagittalSocket
			};
			Sockets = new ReadOnlyObservableCollection<IViewContextSocket>(socketsProcessed);
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by KnownTypeAttribute.")]
		private static Type[] GetKnownTypes() {
		    // A member declared as IPrimaryState<T> can be read only if its runtime type is listed
		    // here; for example, a Lut state needs PrimaryState<Lut>.
		    var knownTypes = new[]
		    {
                typeof(PrimaryState<Orientation>),
		            typeof(PrimaryState<Matrix44>),
		            typeof(PrimaryState<Vector3>),
		            typeof(PrimaryState<Zoom>),
		            typeof(PrimaryState<double>),
		            typeof(PrimaryState<ProjectionMode>),
		            typeof(PrimaryState<WindowLevel>),
		            typeof(PrimaryState<Lut>),
		            typeof(PrimaryState<Guid>),
		            typeof(PrimaryState<CrosshairLength?>)

		    };

		    return knownTypes;
		}

		/// <summary>
		/// No code here constructs this class, and its private setters are filled only while
		/// OtherState is deserialized.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
		[DataContract(
			Name = "MprViewContextSocketGroup.NonSharedState",
			Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
		private class LegacyNonSharedState : IExtensibleDataObject {
			[DataMember(Name = "Lut")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			public IPrimaryState<Lut> Lut { get; private set; }

			[DataMember(Name = "SlabThickness")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			public IPrimaryState<Double> SlabThickness { get; private set; }

			[DataMember(Name = "ProjectionMode")]
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			public IPrimaryState<ProjectionMode> ProjectionMode { get; private set; }

			/// <summary>
			/// This keeps members the contract does not declare, so they survive a read-then-write
			/// round trip.
			/// </summary>
			public ExtensionDataObject ExtensionData { get; set; }
		}
	}
}
