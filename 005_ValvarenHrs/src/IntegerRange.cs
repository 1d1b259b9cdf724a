using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// An inclusive range of integers from Min to Max; a range whose Max is below its Min is empty
    /// (e.g. a selection of no characters: 0 to -1).
    /// </summary>
    [DataContract(Name = "IntegerRange", Namespace = MetaData.HrsNamespace)]
    public struct IntegerRange
    {
        public IntegerRange(int min, int max)
            : this()
        {
            Min = min;
            Max = max;
        }

        public static IntegerRange Empty()
        {
            return new IntegerRange(0, -1);
        }

        [DataMember(Name = "Min")]
        public int Min { get; private set; }

        [DataMember(Name = "Max")]
        public int Max { get; private set; }

        public bool IsEmpty
        {
            get { return Max < Min; }
        }

        public int Length
        {
            get { return IsEmpty ? 0 : Max - Min + 1; }
        }

        public bool Contains(int value)
        {
            return value >= Min && value <= Max;
        }

        /// <summary>
        /// The integers in both ranges (empty when they do not overlap).
        /// </summary>
        public IntegerRange And(IntegerRange other)
        {
            return new IntegerRange(System.Math.Max(Min, other.Min), System.Math.Min(Max, other.Max));
        }

        /// <summary>
        /// The range moved by offset.
        /// </summary>
        public IntegerRange Shift(int offset)
        {
            return new IntegerRange(Min + offset, Max + offset);
        }

        /// <summary>
        /// The range holding the one value given.
        /// </summary>
        public static IntegerRange Val(int value)
        {
            return new IntegerRange(value, value);
        }

        /// <summary>
        /// The smallest range holding both ranges; an empty range adds nothing.
        /// </summary>
        public IntegerRange Or(IntegerRange other)
        {
            if (other.IsEmpty)
            {
                return this;
            }
            if (IsEmpty)
            {
                return other;
            }
            return new IntegerRange(System.Math.Min(Min, other.Min), System.Math.Max(Max, other.Max));
        }

        public override string ToString()
        {
            return string.Format("[Min={0}, Max={1}]", Min, Max);
        }
    }
}
