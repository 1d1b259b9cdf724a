using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
	/// <summary>
	/// This class models a pair of types.
	/// This is a value type and has value semantics. Equality and hash code are defined accordingly.
	/// </summary>
	[DataContract( Namespace = "http://www.vendor.example/Valvaren.Hrs/2009/08" )]
	public struct Pair<T1, T2> : IEquatable<Pair<T1,T2>>, IExtensibleDataObject
		where T1 : struct where T2 : struct {
		/// <summary>
		/// Data member names are fixed so renaming the fields does not change the serialized
		/// contract; both items are value types, so a default pair holds default items rather than
		/// nulls.
		/// </summary>
		[DataMember( Name = "First" )] private T1 _first; 
		[DataMember( Name = "Second" )] private T2 _second;
		/// <summary>
		/// Holds members from newer contract versions so a round trip through this type keeps them;
		/// it takes no part in equality or hashing.
		/// </summary>
		private ExtensionDataObject	_extensionDataObject;

		/// <summary>
		/// Constructor
		/// </summary>
		[DebuggerStepThrough]
		public Pair( T1 first, T2 second ) {
			_first = first;
			_second = second;
			_extensionDataObject = null;
		}

		/// <summary>
		/// First item of the pair
		/// </summary>
		public T1 First { [DebuggerStepThrough] get { return _first; } [DebuggerStepThrough] set { _first = value; } }
	
		/// <summary>
		/// Second item of the pair
		/// </summary>
		public T2 Second { [DebuggerStepThrough] get { return _second; } [DebuggerStepThrough] set { _second = value; } }

	    public ExtensionDataObject ExtensionData {
            get {
                return _extensionDataObject;
            }
            set {
                _extensionDataObject = value;
            }
        }

	    /// <summary>
		/// Equality operation 
		/// </summary>
		public override bool Equals( object obj ) {
			return ( obj is Pair<T1,T2> ) && Equals( (Pair<T1,T2>) obj );
		}
		
		/// <summary>
		/// Equality operation
		/// </summary>
		public bool Equals( Pair<T1,T2> other ) {
			// Extension data is ignored here, so pairs with the same items compare equal even when
			// their unknown data differs.
			return _first.Equals( other._first ) && _second.Equals( other._second );
		}

		/// <summary>
		/// Equality operator
		/// </summary>
		public static bool operator==( Pair<T1,T2> lhs, Pair<T1,T2> rhs ) {
			return lhs.Equals( rhs );
		}
		
		/// <summary>
		/// Equality operator
		/// </summary>
		public static bool operator!=( Pair<T1,T2> lhs, Pair<T1,T2> rhs ) {
			return ! lhs.Equals( rhs );
		}

		/// <summary>
		/// Hash code
		/// </summary>
		public override int GetHashCode() {
			// Arithmetic is unchecked by default, so large item hashes wrap instead of throwing;
			// equal pairs always give equal hashes.
			return 13 + 17 * _first.GetHashCode() + 19 * _second.GetHashCode();
		}

		/// <summary>
		/// String representation of the pair
		/// </summary>
		public override string ToString() {
			return String.Format( "Pair({0}, {1})", _first, _second );
		}
	}
}
