using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
	/// <summary>
	/// Represents a range of sequential integers [Minimum..Maximum].
	/// </summary>
	[DataContract(Namespace = "http://contracts.example/Hrs/2009/08", Name = "Range")]
	public struct Range
	{
		/// <summary>
		/// A single-value range is allowed (minimum equal to maximum); a reversed pair throws.
		/// </summary>
		public Range(int minimum, int maximum)
			: this()
		{
			if (minimum > maximum)
			{
				throw new ArgumentException(string.Format("maximum ({0}) must be greater than or equal to minimum ({1}).", maximum, minimum));
			}
			
			Minimum = minimum;
			Maximum = maximum;
		}
		
		/// <summary>
		/// Builds the inclusive range covering length values, e.g. minimum 5 with length 3 gives
		/// [5..7]. A length of zero or less throws; minimum + length - 1 is unchecked, so large
		/// inputs can wrap.
		/// </summary>
		public static Range CreateFromMinimumAndLength(int minimum, int length)
		{
			if (length <= 0)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			
			return new Range(minimum, minimum + length - 1);
		}

		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			return string.Format("[Minimum={0}, Maximum={1}]", Minimum, Maximum);
		}
		
		/// <summary>
		/// Gets the minimum of the range, inclusive
		/// </summary>
		[DataMember(Name = "Minimum")]
		public int Minimum { get; private set; }
		
		/// <summary>
		/// Gets the maximum of the range, inclusive
		/// </summary>
		[DataMember(Name = "Maximum")]
		public int Maximum { get; private set; }
		
		/// <summary>
		/// Counts both ends, e.g. [5..7] has length 3. The default struct value [0..0] has length
		/// 1.
		/// </summary>
		public int Length { get { return Maximum - Minimum + 1; } }
	}
}
