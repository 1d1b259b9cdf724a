/*
 * Describes how an elliptical region annotation looks as an immutable, serializable style: the
 * shared CommonStyle values plus five flags that select which statistics appear. Constructors
 * taking an EllipseROI or a CommonStyle both chain to the full constructor, which just stores the
 * flags. Equality and hashing add the flags to the base comparison.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An EllipseROIStyle provides an immutable description of an EllipseROI annotation graphic's
    /// visual appearance within a given visual context.
    /// </summary>
    [DataContract(Name = "EllipseROIStyle", Namespace = Namespaces.General)]
    public sealed class EllipseROIStyle : CommonStyle, IEquatable<EllipseROIStyle>, IExtensibleDataObject
    {
        /// <summary>
        /// Takes only the styling values from the region and drops the geometry, statistics,
        /// rescale type and calibration, so regions with different measurements can share one
        /// style.
        /// </summary>
        public EllipseROIStyle(EllipseROI ellipse)
            : this(ellipse.Foreground, ellipse.FontSize, ellipse.Thickness, ellipse.Temporary, ellipse.ShowMinMax,
                   ellipse.ShowAverage, ellipse.ShowStandardDeviation, ellipse.ShowArea, ellipse.ShowPerimeter)
        {
        }

        public EllipseROIStyle(CommonStyle commonStyle, bool showMinMax, bool showAverage, bool showStandardDeviation, bool showArea, bool showPerimeter)
            : this(commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, commonStyle.Temporary,
                   showMinMax, showAverage, showStandardDeviation, showArea, showPerimeter)
        {
        }

        /// <summary>
        /// The five bool parameters are in the same order as in the EllipseROI constructor:
        /// min/max, average, standard deviation, area, perimeter. Swapping two compiles silently
        /// and changes which statistic is flagged.
        /// </summary>
        public EllipseROIStyle(System.Windows.Media.Color foregroundColor, double fontSize, double thickness, bool temporary, 
                     bool showMinMax, bool showAverage, bool showStandardDeviation, bool showArea, bool showPerimeter)
            : base(foregroundColor, fontSize, thickness, temporary)
        {
            ShowMinMax = showMinMax;
            ShowAverage = showAverage;
            ShowStandardDeviation = showStandardDeviation;
            ShowArea = showArea;
            ShowPerimeter = showPerimeter;
        }

        /// <summary>
        /// DataContractSerializer writes members without an Order alphabetically, so the order in
        /// which these properties are declared does not affect the serialized form.
        /// </summary>
        [DataMember(Name = "ShowArea")]
        public bool ShowArea {get;private set;}

        [DataMember(Name = "ShowAverage")]
        public bool ShowAverage {get;private set;}

        [DataMember(Name = "ShowMinMax")]
        public bool ShowMinMax {get;private set;}

        [DataMember(Name = "ShowPerimeter")]
        public bool ShowPerimeter{get;private set;}

        [DataMember(Name = "ShowStandardDeviation")]
        public bool ShowStandardDeviation {get;private set;}

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as EllipseROIStyle);
        }

        /// <summary>
        /// Checks the five flags first and the base values last. Since every test must pass, the
        /// order only decides which test ends the call, not the result.
        /// </summary>
        public bool Equals(EllipseROIStyle other)
        {
            if (other != null)
            {
                if (this.ShowMinMax.Equals(other.ShowMinMax))
                {
                    if (this.ShowAverage.Equals(other.ShowAverage))
                    {
                        if (this.ShowStandardDeviation.Equals(other.ShowStandardDeviation))
                        {
                            if (this.ShowArea.Equals(other.ShowArea))
                            {
                                if (this.ShowPerimeter.Equals(other.ShowPerimeter))
                                {
                                    return base.Equals(other);
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Weights the flags by 31, 37, 41, 43 and 47 over the base hash. A bool hashes to 1 when
        /// true and 0 when false, so a style with only ShowArea set adds 43.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + 31 * this.ShowMinMax.GetHashCode() + 37 * this.ShowAverage.GetHashCode() + 41 * this.ShowStandardDeviation.GetHashCode() + 43 * this.ShowArea.GetHashCode() + 47 * this.ShowPerimeter.GetHashCode();
        }
 
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        private ExtensionDataObject _extensionDataObject; //not DataMember!
    }
}
