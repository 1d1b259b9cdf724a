/*
 * Models ranked resolution levels that compare by an integer value, and keeps a static registry of
 * instances in descending order. Building an instance registers it unless registration is turned
 * off or an equal resolution is already listed. Equality looks only at the value and ignores the
 * name. Static fields initialise in textual order, so the list and its read-only view exist before
 * Full, Medium and Minimum register themselves. Null is built without registering. Resolutions is
 * a view over the same list, so later registrations show through it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Valvaren.Hrs.Framework.Primitives
{
    public class Resolution : IComparable<Resolution>, IComparable, IEquatable<Resolution>
    {
        public Resolution(int value, string name) : this(value, name, true)
        {
        }

        public Resolution(int value, string name, bool addToResolutionList)
        {
            _value = value;
            _name = name;

            if (!addToResolutionList)
            {
                return;
            }

            // Contains uses Equals, which compares only the value, so a new resolution with an
            // existing value but a different name is not added. The new object can still be used.
            if (_Resolutions.Contains(this))
            {
                return;
            }
            _Resolutions.Add(this);
            // Sort puts the list in ascending CompareTo order and Reverse then makes it
            // descending. For example, once 3 and 2 are listed, adding 1 gives [1,2,3], which
            // becomes [3,2,1].
            _Resolutions.Sort();
            _Resolutions.Reverse();
        }

        public int CompareTo(Resolution other)
        {
            // The sign of the difference gives the order: negative when this value is lower. other
            // must not be null.
            return _value - other._value;
        }

        public int CompareTo(object obj)
        {
            // Anything that is not a Resolution, including null, sorts below this instance, so the
            // result is 1.
            Resolution other = obj as Resolution;
            if (ReferenceEquals(other, null))
            {
                return 1;
            }
            return CompareTo(other);
        }

        /// <summary>
        /// The ordering operators compare Index directly and need both operands to be non-null.
        /// </summary>
        public static bool operator <(Resolution resolutionA, Resolution resolutionB)
        {
            return resolutionA._value < resolutionB._value;
        }

        public static bool operator <=(Resolution resolutionA, Resolution resolutionB)
        {
            return resolutionA._value <= resolutionB._value;
        }

        public static bool operator >(Resolution resolutionA, Resolution resolutionB)
        {
            return resolutionA._value > resolutionB._value;
        }

        public static bool operator >=(Resolution resolutionA, Resolution resolutionB)
        {
            return resolutionA._value >= resolutionB._value;
        }

        public static bool operator !=(Resolution resolutionA, Resolution resolutionB)
        {
            return !(resolutionA == resolutionB);
        }

        /// <summary>
        /// Two nulls are equal and exactly one null is unequal; otherwise the comparison is by
        /// value.
        /// </summary>
        public static bool operator ==(Resolution resolutionA, Resolution resolutionB)
        {
            if (ReferenceEquals(resolutionA, null))
            {
                return ReferenceEquals(resolutionB, null);
            }
            if (ReferenceEquals(resolutionB, null))
            {
                return false;
            }
            return resolutionA.Equals(resolutionB);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Resolution);
        }

        public bool Equals(Resolution other)
        {
            // other != null goes to operator ==, which checks references before calling Equals, so
            // the check does not recurse.
            return other != null && _value.Equals(other._value);
        }

        public override int GetHashCode()
        {
            // The hash uses only the value, which matches Equals. For example, value 2 gives 13 +
            // 17*2 = 47.
            return 13 + 17 * _value.GetHashCode();
        }

        public override string ToString()
        {
            // Produces the name in braces, for example "{Full Resolution}".
            return "{" + _name + "}";
        }

		/// <summary>
		/// Read only index of the resolution. The larger the value, the higher the
		/// resolution. 
		/// </summary>		
		public int Index { get { return _value; } }
	    
		/// <summary>
		/// Returns a collection of available resolutions in descending order.
		/// </summary>
        public static ICollection<Resolution> Resolutions { get { return _ReadOnlyResolutions; } }
		
		/// <summary>
		/// Returns the full resolution.
		/// </summary>
        public static Resolution Full { get { return _FullResolution; } }
		
		/// <summary>
		/// Returns the mid resolution.
		/// </summary>
        public static Resolution Medium { get { return _MedResolution; } }
		
		/// <summary>
		/// Returns the minimum resolution.
		/// </summary>
        public static Resolution Minimum { get { return _MinResolution; } }
		
		/// <summary>
		/// Returns a null resolution. It is not added to the collection of
		/// available resolutions.
		/// </summary>
        public static Resolution Null { get { return _NullResolution; } }

        private int _value;			                            //!< The value of the resolution, higher is better.
        private string _name;		                            //!< The name of the resolution, descriptive.

        private static List<Resolution> _Resolutions = new List<Resolution>();  //!< Collection of valid resolutions.
        /// <summary>
        /// A read-only wrapper over _Resolutions rather than a copy, so it reflects every later Add
        /// and Sort.
        /// </summary>
        private static ReadOnlyCollection<Resolution> _ReadOnlyResolutions = _Resolutions.AsReadOnly();

        private static Resolution _FullResolution = new Resolution(3, "Full Resolution");
        private static Resolution _MedResolution = new Resolution(2, "Medium Resolution");
        private static Resolution _MinResolution = new Resolution(1, "Minimum Resolution");
        /// <summary>
        /// Value 0 is never listed, but it still equals any other resolution whose value is 0.
        /// </summary>
        private static Resolution _NullResolution = new Resolution(0, "Null", false);
    }
}
