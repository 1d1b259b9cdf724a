using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region CommonStyle Class

    /// <summary>
    /// Contains a collection of annotation styles.
    /// </summary>
    [DataContract (Name = "CommonStyle", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class CommonStyle : IEquatable<CommonStyle>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CommonStyle class.
        /// </summary>
        /// <param name="annotation"> Object representing the annotation whose style is to be
        /// represented by the object being constructed. </param>
        public CommonStyle (Annotation annotation)
                : this (annotation.Foreground, annotation.FontSize, annotation.Thickness, annotation.Temporary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CommonStyle class.
        /// </summary>
        /// <param name="foregroundColor"> Object representing an RGB color. </param>
        /// <param name="fontSize"> Value representing the annotation font size. </param>
        /// <param name="thickness"> Value representing the annotation thickness. </param>
        /// <param name="temporary"> Value representing whether the annotation is intended to be temorary. </param>
        public CommonStyle (Color foregroundColor, double fontSize, double thickness, bool temporary)
        {
            // NOTE!: when changing values update Equals

            Foreground = foregroundColor;
            FontSize = fontSize;
            Thickness = thickness;
            // A style holds only colour, font size, thickness and the temporary flag. The
            // constructor that takes an annotation copies these four and drops geometry, Id and
            // placement.
            Temporary = temporary;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets value representing the annotation font size.
        /// </summary>
        [DataMember (Name = "FontSize")]
        public double FontSize { get; private set;}

        /// <summary>
        /// Gets object representing an RGB color.
        /// </summary>
        [DataMember (Name = "Foreground")]
        public Color Foreground { get; private set;}

        /// <summary>
        /// Gets value representing whether the annotation is intended to be temorary.
        /// </summary>
        [DataMember (Name = "Temporary")]
        public bool Temporary { get; private set;}

        /// <summary>
        /// Gets value representing the annotation thickness.
        /// </summary>
        [DataMember (Name = "Thickness")]
        public double Thickness { get; private set;}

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
            // A null or non-CommonStyle argument yields false through the cast.
            return Equals (obj as CommonStyle);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{CommonStyle} does not define this method.
        /// </remarks>
        public bool Equals (CommonStyle other)
        {
            // Doubles are compared exactly, so styles that differ by any rounding in font size or
            // thickness are unequal.
            return other != null && Temporary.Equals (other.Temporary) && FontSize.Equals (other.FontSize) &&
                   Thickness.Equals (other.Thickness) && Foreground.Equals (other.Foreground);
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
            // Uses the same four members as Equals(CommonStyle), which keeps equal styles on equal
            // hashes. Derived styles add their own members on top of this value.
            return 13 + (17 * Foreground.GetHashCode ()) + (19 * FontSize.GetHashCode ()) +
                   (23 * Thickness.GetHashCode ()) + (29 * Temporary.GetHashCode ());
        }


        #endregion Equality

        #endregion Methods

        #region Key Members Accommodation for Derived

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
        public virtual ExtensionDataObject ExtensionData
        {
            // The property is virtual so that each derived style can override it with its own
            // backing field. For those instances the serializer goes through the override, not
            // this field.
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

    #endregion CommonStyle Class
}
