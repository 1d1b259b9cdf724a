/*
 * Abstract data-contract base for objects that have a selection state, mode and selection, raise
 * property-change notifications and define their own equality.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
	[DataContract(Name = "Selectable", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
	public abstract class Selectable : IEquatable<Selectable>, ISelectable, INotifyPropertyChanged, IExtensibleDataObject
	{
		/// <summary>
		/// Holds members that a DataContractSerializer found in incoming data but could not map, so
		/// they are written back out on the next serialization instead of being lost.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;

		#region ISelectable Members

		public abstract SelectionState SelectionState { get; internal set; }
		public abstract SelectionMode SelectionMode { get; internal set; }
		public abstract Selection Selection { get; internal set; }

		public abstract event PropertyChangedEventHandler PropertyChanged;
		public abstract bool Equals(Selectable other);

		public virtual ExtensionDataObject  ExtensionData
		{
			get { return _extensionDataObject; }
			set{ _extensionDataObject = value; }
		}
		#endregion
	}
}
