/*
 * Describes how a distance annotation looks as an immutable, serializable object: the shared
 * CommonStyle values plus a label position and a measurement style. Two convenience constructors
 * copy values from a Distance or a CommonStyle and then chain to the full constructor, which is
 * the only place that rejects a Middle position. Equality and hashing add the two enums to the
 * base comparison.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A DistanceStyle provides an immutable description of an Distance annotation graphic's
    /// visual appearance within a given visual context.
    /// </summary>
    [DataContract(Name = "DistanceStyle", Namespace = Namespaces.General)]
    public sealed class DistanceStyle : CommonStyle, IEquatable<DistanceStyle>, IExtensibleDataObject
    {
        /// <summary>
        /// If the distance's position is Middle, the chained constructor throws ArgumentException,
        /// so no style can be taken from a centered measurement.
        /// </summary>
        public DistanceStyle(Distance distance)
            : this(distance.Foreground, distance.FontSize, distance.Thickness, distance.Temporary, distance.MeasurementPosition, distance.MeasurementStyle)
        {
        }

        public DistanceStyle(CommonStyle commonStyle, MeasurementPosition measurementPosition, MeasurementStyle measurementStyle)
            : this(commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, commonStyle.Temporary, measurementPosition, measurementStyle)
        {
        }

        public DistanceStyle(System.Windows.Media.Color foregroundColor, double fontSize, double thickness, bool temporary, MeasurementPosition measurementPosition,
                             MeasurementStyle measurementStyle)
            : base(foregroundColor, fontSize, thickness, temporary)
        {
            // Only Start and End pass this check. DataContractSerializer does not run constructors
            // when it deserializes, so the check applies only to objects built in code.
            if (measurementPosition == MeasurementPosition.Middle)
            {
                throw new ArgumentException("DistanceStyle cannot have a MeasurementPosition value of 'middle'", "measurementPosition");
            }
            MeasurementPosition = measurementPosition;
            MeasurementStyle = measurementStyle;
        }

        [DataMember(Name = "MeasurementPosition")]
        public MeasurementPosition MeasurementPosition {get;private set;}

        [DataMember(Name = "MeasurementStyle", Order = 2, IsRequired = false)]
        public MeasurementStyle MeasurementStyle { get; private set; }

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as DistanceStyle);
        }

        /// <summary>
        /// Short-circuits on null before calling base.Equals, then compares the two enums with ==.
        /// </summary>
        public bool Equals(DistanceStyle other)
        {
            return other != null && base.Equals(other) && this.MeasurementPosition == other.MeasurementPosition
                && this.MeasurementStyle == other.MeasurementStyle;
        }

        /// <summary>
        /// Adds the two enum hashes, weighted by 31 and 37, to the base hash, which covers the same
        /// fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + 31 * MeasurementPosition.GetHashCode() + 37 * MeasurementStyle.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the extension context.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Holds unrecognized serialized elements so they survive a read-write round trip; it is
        /// not a data member itself.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
    }
}
