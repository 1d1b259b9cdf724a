/*
 * Pairs the shared CommonStyle values with a ShowText flag in an immutable, serializable style for
 * ellipse marks. Constructors taking an Ellipse or a CommonStyle both chain to the full
 * constructor, and equality and hashing add ShowText to the base comparison.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An EllipseStyle provides an immutable description of an ellipse Annotation's
    /// visual appearance.
    /// </summary>
    [DataContract(Name = "EllipseStyle", Namespace = Namespaces.General)]
    public sealed class EllipseStyle : CommonStyle, IEquatable<EllipseStyle>, IExtensibleDataObject
    {
        /// <summary>
        /// Constructs an instance of EllipseStyle using the values from the passed in Ellipse.
        /// </summary>
        /// <param name="ellipse"></param>
        public EllipseStyle(Ellipse ellipse)
            : this(ellipse.Foreground, ellipse.FontSize, ellipse.Thickness, ellipse.Temporary, ellipse.ShowText)
        {
        }

        /// <summary>
        /// Reuses the common values of an existing style and sets only the text flag.
        /// </summary>
        public EllipseStyle(CommonStyle commonStyle, bool showText)
            : this(commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, commonStyle.Temporary, showText)
        {
        }

        public EllipseStyle(System.Windows.Media.Color foregroundColor, double fontSize, double thickness, bool temporary, bool showText)
            : base(foregroundColor, fontSize, thickness, temporary)
        {
            ShowText = showText;
        }

        [DataMember(Name = "ShowText")]
        public bool ShowText {get;private set;}

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as EllipseStyle);
        }

        public bool Equals(EllipseStyle other)
        {
            // Short-circuits so base.Equals never receives null; a null argument, or one that is
            // not an EllipseStyle, returns false.
            return (other != null && base.Equals(other) && this.ShowText.Equals(other.ShowText));
        }

        /// <summary>
        /// A true ShowText adds 31 to the base hash and a false one adds nothing, because a bool
        /// hashes to 1 or 0.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + 31 * this.ShowText.GetHashCode();
        }
 
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        private ExtensionDataObject _extensionDataObject; //not DataMember!
    }
}
