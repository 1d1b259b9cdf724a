#region Using Directives

using System;
using System.Globalization;
using Valvaren.Hrs.Configuration;
using System.Diagnostics.CodeAnalysis;


#endregion

namespace Valvaren.Hrs
{
    //!-\addtogroup HRSDO Domain Objects
    ///@{

    /// <summary>
    /// A representation of color with floats
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "FloatColor", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public struct FloatColor : IEquatable<FloatColor>, System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        /// Serialized by member name from the private fields. Deserialization does not run a
        /// constructor, so values read this way bypass the range checks below.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Red")]
        private float _red;
        [System.Runtime.Serialization.DataMember(Name = "Green")]
        private float _green;
        [System.Runtime.Serialization.DataMember(Name = "Blue")]
        private float _blue;
        [System.Runtime.Serialization.DataMember(Name = "Alpha")]
        private float _alpha;

        /// <summary>
        /// Holds members from a newer contract so they survive a round trip; it is not a data
        /// member itself and is ignored by equality and hashing.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject _extensionDataObject;

        #region Constructor(s)

        /// <summary>
        /// Specialize constructor for FloatColor
        /// </summary>
        /// <param name="red">red component of color (valid range 0.0 - 1.0)</param>
        /// <param name="green">green component of color (valid range 0.0 - 1.0)</param>
        /// <param name="blue">blue component of color (valid range 0.0 - 1.0)</param>
        /// <param name="alpha">alpha component of color (valid range 0.0 - 1.0)</param>
        /// <remarks>
        /// <para>If any parameter is out of range, an exception will be thrown. 
        /// Valid range for parameters is from 0.0 to 1.0.</para>
        /// </remarks>
        public FloatColor(float red, float green, float blue, float alpha)
        {
            // Both ends of the range are inclusive. Components are checked in the order red,
            // green, blue, alpha, and the first one out of range is reported. The Color overload
            // maps each byte onto this range by dividing by 255, so 128 becomes about 0.502, and
            // takes alpha from its own argument rather than from the Color.
            if ((red < 0f) || (red > 1f))
            {
                throw new ArgumentOutOfRangeException("red", red,
                                                      "Red component is outside of valid range (0 - 1.0)");
            }

            if ((green < 0f) || (green > 1f))
            {
                throw new ArgumentOutOfRangeException("green", green,
                                                      "Green component is outside of valid range (0 - 1.0)");
            }
            
            if ((blue < 0f) || (blue > 1f))
            {
                throw new ArgumentOutOfRangeException("blue", blue,
                                                      "Blue component is outside of valid range (0 - 1.0)");
            }
            
            if ((alpha < 0f) || (alpha > 1f))
            {
                throw new ArgumentOutOfRangeException("alpha", alpha,
                                                      "Alpha component is outside of valid range (0 - 1.0)");
            }

            _red = red;
            _green = green;
            _blue = blue;
            _alpha = alpha;
            // A struct constructor must assign every field.
            _extensionDataObject = null;
        }

        /// <summary>
        /// Specialized constructor
        /// </summary>
        /// <remarks>Defaults the alpha value to 1.0</remarks>
        public FloatColor(float red, float green, float blue)
            : this(red, green, blue, 1f)
        {
        }

        /// <summary>
        /// Specialized Constructor for FloatColor
        /// </summary>
        public FloatColor(System.Windows.Media.Color col, float alpha)
            : this(col.R / 255.0f, col.G / 255.0f, col.B / 255.0f, alpha)
        {
        }

        /// <summary>
        /// Specialized constructor for FloatColor
        /// </summary>
        public FloatColor(FloatColor col, float alpha) 
            : this(col.Red, col.Green, col.Blue, alpha)
        {
        }

        #endregion

        #region Equality

        /// <summary>
        /// Standard Equals method for object
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is FloatColor) && Equals((FloatColor) obj);
        }

        /// <summary>
        /// Strongly typed implementation for IEquatable
        /// </summary>
        public bool Equals(FloatColor other)
        {
            // Exact float comparison with no tolerance; ExtensionData is not compared.
            return _alpha.Equals(other._alpha) && 
                   _red.Equals(other._red) && 
                   _blue.Equals(other._blue) && 
                   _green.Equals(other._green);
        }

        /// <summary>
        /// Equal implementation for FloatColor
        /// </summary>
        public static bool operator ==(FloatColor firstFloatColor, FloatColor secondFloatColor)
        {
            return firstFloatColor.Equals(secondFloatColor);
        }

        public static bool operator !=(FloatColor firstFloatColor, FloatColor secondFloatColor)
        {
            return !firstFloatColor.Equals(secondFloatColor);
        }

        /// <summary>
        /// Generates hash code for this object
        /// </summary>
        public override int GetHashCode()
        {
            // Weighted sum over the same four components that Equals compares.
            return 13 + 
                (17 * _red.GetHashCode()) + (19 * _green.GetHashCode()) + (23 * _blue.GetHashCode()) + 
                    (29 * _alpha.GetHashCode());
        }

        /// <summary>
        /// Presents this object as a string
        /// </summary>
        public override string ToString()
        {
            // Invariant culture keeps the decimal separator a point whatever the machine's
            // settings.
            return String.Format(CultureInfo.InvariantCulture, 
                "[FloatColor R:{0} G:{1} B:{2} A:{3}]",_red,_green,_blue,_alpha);
        }

        #endregion

        #region Properties

        public float Red
        {
            get { return _red; }
        }

        public float Green
        {
            get { return _green; }
        }

        public float Blue
        {
            get { return _blue; }
        }

        public float Alpha
        {
            get { return _alpha; }
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value;}
        }
        #endregion
    }
    ///@}
}// end of namespace
