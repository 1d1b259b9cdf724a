using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Valvaren.Hrs.Logging
{

	/// <summary>
	/// Represents an event message in the form of serializable class.
	/// </summary>
	public abstract class PerformanceEvent
	{
		#region public static data members.
		
		/// <summary>
		/// A set of stopwatches that can be retrieved by other classes and disposed of.
		/// </summary>
		public static Dictionary<string, Stopwatch> Stopwatches
		{
			// Returns the live static dictionary shared by every event in the process. Changes
			// made through it are seen by all callers.
			get { return _Stopwatches; }
		}
		
		#endregion
		
		#region protected static  data members.
		
		/// <summary>
		/// Stopwatches that are used to calculate durations.
		/// </summary>
		private static Dictionary<string, Stopwatch> _Stopwatches = new Dictionary<string, Stopwatch>();
		
		/// <summary>
		/// Since the XML that we want to produce is ugly when XML namespaces are used,
		/// specifying this serializer namespace will remove the attributes.
		/// </summary>
		protected static readonly XmlSerializerNamespaces _NoNamespaces = new XmlSerializerNamespaces();

		static PerformanceEvent()
		{
			// Mapping the empty prefix to the empty namespace makes XmlSerializer leave out the
			// xmlns:xsi and xmlns:xsd attributes. They disappear only when this instance is passed
			// to Serialize.
			_NoNamespaces.Add("", "");
		}
		
		#endregion

		#region public methods.
		
		/// <summary>
		/// Serialize the performance event object.
		/// </summary>
		/// <param name="xmlStream">The stream to write the XML representation to.</param>
		public abstract void Serialize( Stream xmlStream );

		#endregion

		#region public properties
		
		/// <summary>
		/// The name of this performance event.  Note that this disregards the actual type of the event.
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// The timestamp of this event, with respect to the last event. Represented in ticks
		/// </summary>
		[XmlAttribute]
		public long TicksSinceLast
		{
			get { return _ticksSinceLast; }
			set { _ticksSinceLast = value; }
		}

		/// <summary>
		/// The timestamp of this event, with respect to the first event. Represented in ticks
		/// </summary>
		[XmlAttribute]
		public long TicksSinceStart
		{
			get { return _ticksSinceStart; }
			set { _ticksSinceStart = value; }
		}

		/// <summary>
		/// Resets the stipwatches to an "empty" state
		/// </summary>
		public static void ResetStopwatches()
		{
			// Stopwatches already held by running AutoEvents keep working but are no longer in the
			// dictionary. The next AutoEvent for the same key creates a new one.
			_Stopwatches.Clear();
		}
		
		/// <summary>
		/// Returns a text representation of the object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Null when the parameterless constructor was used and Name was never set.
			return _name;
		}
		
		#endregion
		
		#region protected methods.

		/// <summary>
		/// Object initializer that takes in the name.
		/// </summary>
		/// <param name="name">The name of the performance event object</param>
		protected PerformanceEvent(string name)
		{
			_name = name;
		}

		/// <summary>
		/// Default constructor for the performance event.
		/// </summary>
		protected PerformanceEvent()
		{
			
		}
		
		#endregion
		
		#region private attributes.
			private long _ticksSinceLast; // The time stamp (ticks) of the previous event.
			private long _ticksSinceStart; // The time stamp (ticks) of the first event.
			
			private string _name;
		
		#endregion
	}
}
