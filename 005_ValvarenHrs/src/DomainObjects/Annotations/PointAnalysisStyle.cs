/*
 * Holds color, font size and thickness for a point analysis annotation as an immutable,
 * serializable style with no data of its own. Every constructor ends in the base with temporary
 * set to true, so each instance built in code is temporary.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A PoitnAnalysisStyle provides an immutable description of an PointAnalysis annotation graphic's
    /// visual appearance within a given visual context.
    /// </summary>
    [DataContract(Name = "PointAnalysisStyle", Namespace = Namespaces.General)]
    public sealed class PointAnalysisStyle : CommonStyle, IEquatable<PointAnalysisStyle>, IExtensibleDataObject
    {
        /// <summary>
        /// Reads only Foreground, FontSize and Thickness from the point analysis.
        /// </summary>
        public PointAnalysisStyle(PointAnalysis pointAnalysis)
            : this(pointAnalysis.Foreground, pointAnalysis.FontSize, pointAnalysis.Thickness)
        {
        }

        public PointAnalysisStyle(CommonStyle commonStyle)
            : this(commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness)
        {
        }

        public PointAnalysisStyle(System.Windows.Media.Color foregroundColor, double fontSize, double thickness)
            : base(foregroundColor, fontSize, thickness, true)
        {
        }

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as PointAnalysisStyle);
        }

        /// <summary>
        /// Adds only a null check to the base comparison, so two styles match exactly when their
        /// common values match.
        /// </summary>
        public bool Equals(PointAnalysisStyle other)
        {
            return other != null && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
 
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        private ExtensionDataObject _extensionDataObject; //not DataMember!
    }
}
