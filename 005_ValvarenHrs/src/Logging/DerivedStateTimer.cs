using System;

namespace Valvaren.Hrs.Logging
{
	/// <summary>
	/// This struct provides a resusable object that is uniquely
	/// identified by the name & the stopwatch object.
	/// </summary>
    public struct DerivedStateTimer :
        IEquatable<DerivedStateTimer>
    {
		/// <summary>
		/// Creates a new performance state timer.
		/// </summary>
        /// <param name="name">The state name of the timer.</param>
        /// <param name="stopwatch">The derived class of stopwatch which holds the timing info</param>
		public DerivedStateTimer(string name, AccurateStopwatch stopwatch)
		{
            // An empty name is rejected too, with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (stopwatch == null)
            {
                throw new ArgumentNullException("stopwatch");
            }

            // Equals and GetHashCode dereference both fields, so they rely on instances built
            // here. default(DerivedStateTimer) leaves both null, and comparing or hashing it can
            // throw NullReferenceException.
            _name = name;
			_stopwatch = stopwatch;
		}

		/// <summary>
		/// The name of the state timer.   
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The stopwatch (with any derived type)
		/// </summary>
        public AccurateStopwatch Stopwatch
		{
			get { return _stopwatch; }
		}

		/// <summary>
		/// Checks to see if this instance is equal to another object.
		/// </summary>
		/// <param name="obj">The object we are going to check against.</param>
		/// <returns>
		/// Returns true if the object is a state timer whose Name and Stopwatch match.
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null or a value of another type gives false.
			return obj is DerivedStateTimer && Equals((DerivedStateTimer)obj);
		}

		/// <summary>
		/// Checks to see if this instance is equal to another instance.
		/// </summary>
		/// <param name="other">The instance we are going to check against.</param>
		/// <returns>
		/// Returns true if the Name of the event and the Stopwatch match others.
		/// </returns>
		public bool Equals(DerivedStateTimer other)
		{
			// The name comparison is ordinal and case-sensitive. The stopwatch comparison uses
			// AccurateStopwatch's own Equals.
			return other.Name.Equals(Name) && other.Stopwatch.Equals(Stopwatch);
		}

		/// <summary>
		/// Returns true if the two state timers are equal
		/// </summary>
        /// <param name="timerA">Timer A to compare with</param>
        /// <param name="timerB">Timer B to compare</param>
		/// <returns>True if the state name & Stopwatch are the same</returns>
        public static bool operator ==(DerivedStateTimer timerA, DerivedStateTimer timerB)
		{
            return timerA.Equals(timerB);
		}

		/// <summary>
		/// Returns true if the two state timers are not equal
		/// </summary>
		/// <param name="timerA">Timer A</param>
		/// <param name="timerB">Timer B</param>
		/// <returns>True if the state name & Stopwatch are not the same</returns>
        public static bool operator !=(DerivedStateTimer timerA, DerivedStateTimer timerB)
		{
            return !(timerA.Equals(timerB));
		}

		/// <summary>
		/// Returns the computed hash value of the StateTimer struct.
		/// </summary>
		/// <returns>The computer hash code</returns>
		public override int GetHashCode()
		{
			// Example: a name hash of 2 and a stopwatch hash of 3 give 13 + 34 + 57 = 104. Large
			// hashes wrap around in the default unchecked context rather than throw.
			return 13 + 17 * Name.GetHashCode() + 19 * Stopwatch.GetHashCode();
		}

		private string _name;
		private AccurateStopwatch _stopwatch;
	}
}
