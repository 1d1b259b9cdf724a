/*
 * Describes a value range together with window and level adjustment factors, as immutable data
 * contract values. The abstract base holds the two factors. Each subclass's With methods build a
 * new descriptor that copies every other field and replaces one factor. The fixed-bound subclass
 * keeps an integer minimum and maximum, offers one shared CT instance, and compares and hashes by
 * all four fields.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Describes the range of values a window/level or transfer function spans, with the window and
    /// level adjustment factors the manipulators have applied. Descriptors are immutable: the With
    /// methods return new ones.
    /// </summary>
    [DataContract(Name = "RangeDescriptor", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    [KnownType(typeof(DicomWindowLevelRangeDescriptor))]
    [KnownType(typeof(MinMaxRangeDescriptor))]
    [KnownType(typeof(FixedRangeDescriptor))]
    public abstract class RangeDescriptor
    {
        /// <summary>
        /// Only subclasses can set the factors; the private setters leave them fixed after
        /// construction apart from data contract deserialization.
        /// </summary>
        protected RangeDescriptor(double windowAdjustmentFactor, double levelAdjustmentFactor)
        {
            WindowAdjustmentFactor = windowAdjustmentFactor;
            LevelAdjustmentFactor = levelAdjustmentFactor;
        }

        [DataMember(Name = "WindowAdjustmentFactor")]
        public double WindowAdjustmentFactor { get; private set; }

        [DataMember(Name = "LevelAdjustmentFactor")]
        public double LevelAdjustmentFactor { get; private set; }

        public abstract RangeDescriptor WithWindowAdjustmentFactor(double value);

        public abstract RangeDescriptor WithLevelAdjustmentFactor(double value);
    }

    /// <summary>
    /// A range with fixed bounds in volume units, used as they stand (CT: -1024 to 3072 HU).
    /// </summary>
    [DataContract(Name = "FixedRangeDescriptor", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public class FixedRangeDescriptor : RangeDescriptor
    {
        /// <summary>
        /// Built once with both factors at 0.0 through the two-argument constructor; as nothing can
        /// change it, every caller of CT can share it.
        /// </summary>
        private static readonly FixedRangeDescriptor _CT = new FixedRangeDescriptor(-1024, 3072);

        /// <summary>
        /// Chains to the four-argument constructor with both adjustment factors at zero.
        /// </summary>
        public FixedRangeDescriptor(int minimum, int maximum)
            : this(minimum, maximum, 0.0d, 0.0d)
        {
        }

        public FixedRangeDescriptor(int minimum, int maximum, double windowAdjustmentFactor, double levelAdjustmentFactor)
            : base(windowAdjustmentFactor, levelAdjustmentFactor)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public static FixedRangeDescriptor CT
        {
            get { return _CT; }
        }

        [DataMember(Name = "Minimum")]
        public int Minimum { get; private set; }

        [DataMember(Name = "Maximum")]
        public int Maximum { get; private set; }

        /// <summary>
        /// Returns a new descriptor, so CT.WithWindowAdjustmentFactor(0.5) gives -1024 to 3072 with
        /// window 0.5 and level 0.0 while CT itself stays unchanged.
        /// </summary>
        public override RangeDescriptor WithWindowAdjustmentFactor(double value)
        {
            return new FixedRangeDescriptor(Minimum, Maximum, value, LevelAdjustmentFactor);
        }

        public override RangeDescriptor WithLevelAdjustmentFactor(double value)
        {
            return new FixedRangeDescriptor(Minimum, Maximum, WindowAdjustmentFactor, value);
        }

        public override bool Equals(object obj)
        {
            // Null or any object that is not a FixedRangeDescriptor returns false; the factors
            // must then match exactly as doubles.
            FixedRangeDescriptor range = obj as FixedRangeDescriptor;
            if (range == null)
            {
                return false;
            }
            return Minimum == range.Minimum && Maximum == range.Maximum &&
                   WindowAdjustmentFactor == range.WindowAdjustmentFactor &&
                   LevelAdjustmentFactor == range.LevelAdjustmentFactor;
        }

        public override int GetHashCode()
        {
            // Weights all four compared fields by distinct primes so equal descriptors hash alike;
            // CT gives 13 + 0 + 0 + 23 * -1024 + 29 * 3072 = 65549, and large values wrap in
            // unchecked int arithmetic.
            return 13 + 17 * WindowAdjustmentFactor.GetHashCode() + 19 * LevelAdjustmentFactor.GetHashCode() + 23 * Minimum + 29 * Maximum;
        }
    }
}
