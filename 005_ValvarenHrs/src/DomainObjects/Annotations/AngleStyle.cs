using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region AngleStyle Sealed Class

    /// <summary>
    /// Contains a collection of angles styles.
    /// </summary>
    [DataContract (Name = "AngleStyle", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class AngleStyle : CommonStyle, IEquatable<AngleStyle>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AngleStyle class.
        /// </summary>
        /// <param name="angle"> Object representing the annotation whose style is to be
        /// represented by the object being constructed. </param>
        public AngleStyle (Angle angle)
                : this (angle.Foreground, angle.FontSize, angle.Thickness, angle.Temporary, angle.MeasurementPosition)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AngleStyle class.
        /// </summary>
        /// <param name="commonStyle"> Object representing the common annotation styles to be
        /// included in the object being constructed. </param>
        /// <param name="measurementPosition"> Value representing where angle measurement
        /// will occur. </param>
        public AngleStyle (CommonStyle commonStyle, MeasurementPosition measurementPosition)
                : this (commonStyle.Foreground, commonStyle.FontSize,
                        commonStyle.Thickness, commonStyle.Temporary, measurementPosition)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AngleStyle class.
        /// </summary>
        /// <param name="foregroundColor"> Object representing an RGB color. </param>
        /// <param name="fontSize"> Value representing the annotation font size. </param>
        /// <param name="thickness"> Value representing the annotation thickness. </param>
        /// <param name="temporary"> Value representing whether the annotation is intended to be temorary. </param>
        /// <param name="measurementPosition"> Value representing where angle measurement
        /// will occur. </param>
        public AngleStyle (Color foregroundColor, double fontSize, double thickness,
                            bool temporary, MeasurementPosition measurementPosition)
                : base (foregroundColor, fontSize, thickness, temporary)
        {
            // NOTE!: when changing values update Equals

            MeasurementPosition = measurementPosition;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets value representing where angle measurement will occur.
        /// </summary>
        [DataMember (Name = "MeasurementPosition")]
        public MeasurementPosition MeasurementPosition { get; private set;}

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
            // Only an AngleStyle can compare equal here. A plain CommonStyle with the same common
            // values returns false.
            return Equals (obj as AngleStyle);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{AngleStyle} does not define this method.
        /// </remarks>
        public bool Equals (AngleStyle other)
        {
            // The base call binds to Equals(CommonStyle), not to the Object overload, so it does
            // not come back into this class. MeasurementPosition is then compared exactly.
            return other != null && base.Equals (other) && MeasurementPosition.Equals (other.MeasurementPosition);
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
            // Base hash plus the position, which matches the members Equals(AngleStyle) checks, so
            // equal styles hash equal.
            return base.GetHashCode () + (31 * MeasurementPosition.GetHashCode ());
        }


        #endregion Equality

        #endregion Methods

        #region Key Members Accommodation for Derived

        /// <summary>
        /// This override replaces CommonStyle's virtual property. For an AngleStyle the unknown XML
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

    #endregion AngleStyle Sealed Class
}
