/*
 * Identifies a view's place in a link group and is serialized as a data contract. Only the link
 * number and participation flag are data members, so the optional group identity is not written,
 * while unknown fields round-trip through ExtensionData. NextLinkId hands out process-wide
 * increasing numbers.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace Valvaren.Hrs
{
	[DataContract(Name = "ViewLinkId", Namespace = "http://www.vendor.example/Valvaren.Hrs/2009/08")]
	public class ViewLinkId : IExtensibleDataObject
	{
		private ExtensionDataObject _extensionDataObject;
		/// <summary>
		/// Not a data member, so a deserialized instance has no group identity and ClinicalLogicId
		/// returns null.
		/// </summary>
		private readonly UniqueGroupId? _uniqueGroupId;

		[DataMember(Name = "ParticipatingInLinkedGroup")]
		private bool _participatingInLinkedGroup = true;

		[DataMember(Name = "LinkId")]
		private int _linkId;
		private static int _NextLinkId;

		public ViewLinkId() : this(null,0)
		{
		}

		public ViewLinkId(Guid clinicalLogicId, Guid groupId, int linkId) : this(new UniqueGroupId(clinicalLogicId, groupId), linkId)
		{
		}

		public ViewLinkId(UniqueGroupId? uniqueGroupId,
						  int linkId)
		{
			_uniqueGroupId = uniqueGroupId;
			_linkId = linkId;
		}

		public Guid? ClinicalLogicId
		{
			get { return _uniqueGroupId == null ? (Guid?) null : _uniqueGroupId.Value.ClinicalLogicInstanceId; }
		}

		public UniqueGroupId? UniqueGroupId
		{
			get 
			{
				return _uniqueGroupId;
			}
		}

		public int LinkId
		{
			get { return _linkId; }

			set { _linkId = value; }
		}

		public bool ParticipatingInLinkedGroup
		{
			get
			{
				return _participatingInLinkedGroup;
			}

			set
			{
				_participatingInLinkedGroup = value;
			}
		}

		public static int NextLinkId
		{
			get
			{
				// Interlocked.Increment gives concurrent callers distinct values; the first read
				// returns 1, and every read uses up a number.
				int linkId = Interlocked.Increment(ref _NextLinkId);
				return linkId;
			}
		}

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
	}
}
