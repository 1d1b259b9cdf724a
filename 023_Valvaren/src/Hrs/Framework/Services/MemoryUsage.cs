using System;

namespace Valvaren.Hrs.Framework.Services {
	/// <summary>
	///   Type to represent the memory usage of a process.
	/// </summary>
	public struct MemoryUsage : IEquatable<MemoryUsage> {
		/// <summary>
		///   Root constructor.
		/// </summary>
		public MemoryUsage( Int64 workingSet, Int64 virtualMemory ) : this() {
			// The ": this()" call zeroes the backing fields first; C# requires this before a
			// struct constructor can assign auto-properties.
			this.WorkingSet = workingSet;
			this.VirtualMemory = virtualMemory;
		}

		#region IEquatable<MemoryUsage>

		/// <inheritdoc />
		public override Boolean Equals( object obj ) {
			return obj is MemoryUsage && this.Equals( (MemoryUsage)obj );
		}

		/// <inheritdoc />
		public Boolean Equals( MemoryUsage other ) {
			return this.WorkingSet.Equals( other.WorkingSet ) && this.VirtualMemory.Equals( other.VirtualMemory );
		}

		/// <inheritdoc />
		public override Int32 GetHashCode() {
			// The arithmetic is unchecked and may wrap. For values 1 and 2 the Int64 hashes are 1
			// and 2, so the result is 13 + 17 + 38 = 68.
			return 13 + 17 * this.WorkingSet.GetHashCode() + 19 * VirtualMemory.GetHashCode();
		}
		#endregion

		/// <inheritdoc />
		public static Boolean operator==( MemoryUsage memoryUsageA, MemoryUsage memoryUsageB ) {
			return memoryUsageA.Equals( memoryUsageB );
		}

		/// <inheritdoc />
		public static Boolean operator!=( MemoryUsage memoryUsageA, MemoryUsage memoryUsageB ) {
			return ! memoryUsageA.Equals( memoryUsageB );
		}


		/// <summary>
		///   Memory: Working Set Memory Usage.
		/// </summary>
		public Int64 WorkingSet { get; private set; }
		/// <summary>
		///   Memory: Virtual Memory Usage.
		/// </summary>
		public Int64 VirtualMemory { get; private set; }
	}
}
