using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region ArrowStyle Sealed Class

    /// <summary>
    /// Contains a collection of arrow styles.
    /// </summary>
    [DataContract (Name = "ArrowStyle", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class ArrowStyle : CommonStyle, IEquatable<ArrowStyle>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ArrowStyle class.
        /// </summary>
        /// <param name="arrow"> Object representing the annotation whose style is to be
        /// represented by the object being constructed.</param>
        public ArrowStyle (Arrow arrow)
                : this (arrow.Foreground, arrow.FontSize, arrow.Thickness, arrow.Temporary,
                        arrow.ArrowHeadPosition, arrow.ShowText)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArrowStyle class.
        /// </summary>
        /// <param name="commonStyle"> Object representing the common annotation styles to be
        /// included in the object being constructed. </param>
        /// <param name="arrowHeadPosition"> Value representing where the arrowhead will be placed
        /// with respect to the arrow's starting and ending points. </param>
        /// <param name="showText">indicates whether to show the annotation text.</param>
        public ArrowStyle (CommonStyle commonStyle, ArrowHeadPosition arrowHeadPosition,
                           bool showText)
                : this (commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, commonStyle.Temporary,
                        arrowHeadPosition, showText)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArrowStyle class.
        /// </summary>
        /// <param name="foregroundColor"> Object representing an RGB color. </param>
        /// <param name="fontSize"> Value representing the annotation font size. </param>
        /// <param name="thickness"> Value representing the annotation thickness. </param>
        /// <param name="temporary"> Value representing whether the annotation is intended to be temorary. </param>
        /// <param name="arrowHeadPosition"> Value representing where the arrowhead will be placed
        /// with respect to the arrow's starting and ending points. </param>
        /// <param name="showText">indicates whether to show the annotation text.</param>
        public ArrowStyle (Color foregroundColor, double fontSize, double thickness, bool temporary,
                           ArrowHeadPosition arrowHeadPosition, bool showText)
                : base (foregroundColor, fontSize, thickness, temporary)
        {
            // NOTE!: when changing values update Equals

            ArrowHeadPosition = arrowHeadPosition;
            // ShowText belongs to the style, so styles that differ only in whether text is shown
            // are unequal. The constructor that takes an Arrow copies its ShowText along with the
            // head position.
            ShowText = showText;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets value representing where the arrowhead will be placed with respect
        /// to the arrow's starting and ending points.
        /// </summary>
        [DataMember (Name = "ArrowHeadPosition")]
        public ArrowHeadPosition ArrowHeadPosition { get; private set;}

        /// <summary>
        /// Gets value representing whether to show the annotation text.
        /// </summary>
        [DataMember (Name = "ShowText")]
        public bool ShowText { get; private set;}

        #endregion Properties

        #region Methods

        #region Equality

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current Object.
        /// </summary>
        /// <param name="obj"> The object to compare to the current object. </param>
        /// <returns>
        /// true if the specified Object is equal to the current Object; otherwise, false.
        /// </returns>
        /// <remarks>
        /// For any objects x and y:
        /// <para><term>x.GetType().Equals( y.GetType() ) && x.Equals( y ) == y.Equals( x )</term></para>
        /// </remarks>
        public override bool Equals (Object obj)
        {
            // Only an ArrowStyle can compare equal here. A null, a plain CommonStyle or an
            // AngleStyle gives false.
            return Equals (obj as ArrowStyle);
        }


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{ArrowStyle} does not define this method.
        /// </remarks>
        public bool Equals (ArrowStyle other)
        {
            // The base call binds to Equals(CommonStyle). It checks colour, font size, thickness
            // and the temporary flag before the arrow members are compared.
            if (other != null && base.Equals (other))
            {
                return ShowText.Equals (other.ShowText) && ArrowHeadPosition.Equals (other.ArrowHeadPosition);
            }
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object.. </returns>
        /// <remarks>
        /// This is a very quick hash for the style that will
        /// change whenever one of the fields change.
        /// </remarks>
        public override int GetHashCode ()
        {
            // Base hash plus head position and ShowText, which matches Equals(ArrowStyle) so equal
            // styles hash equal.
            return base.GetHashCode () + (31 * ArrowHeadPosition.GetHashCode ()) + (37 * ShowText.GetHashCode ());
        }


        #endregion Equality

        #endregion Methods

        #region Key Members Accommodation for Derived

        /// <summary>
        /// This override replaces CommonStyle's virtual property. For an ArrowStyle the unknown XML
        /// is kept in this field, and the base field is left untouched.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Gets or sets the structure that contains the extra XML data used during serialization and deserialization.
        /// </summary>
        /// <remarks>
        /// Do not modify.
        /// </remarks>
        /// <exception cref="SerializationException"> A duplicate member was found during deserialization. </exception>
        /// <exception cref="InvalidDataContractException">
        /// The structure of the type is not valid for serialization.
        /// </exception>
        /// <exception cref="SerializationException"> A deserialization callback has been registered in a base type. </exception>
        public override ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }

        #endregion Key Members Accommodation for Derived
    }

    #endregion ArrowStyle Sealed Class
}
