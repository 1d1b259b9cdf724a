using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
	/// <summary>
	/// Represents the named key used to identify a command/activity.
	/// </summary>
	[DataContract(Namespace = "http://contracts.example/Hrs/2009/08", Name = "CommandId")]
	public sealed class CommandId : DictionaryId<CommandId>, IExtensibleDataObject
	{
		/// <summary>
		/// Equality and lookup come from DictionaryId keyed on this id.
		/// </summary>
		public CommandId(string id)
			: base(id)
		{
		}

		/// <summary>
		/// Default constructor needed for string extension
		/// </summary>
		public CommandId()
		{
		}

		#region IExtensibleDataObject Members

		/// <summary>
		/// Holds members from newer contract versions so they survive a deserialize-then-serialize
		/// round trip.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;

		public override ExtensionDataObject ExtensionData
		{
			get { return _extensionDataObject; }
			set { _extensionDataObject = value; }
		}

		#endregion
	}
}
