using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Valvaren.Hrs {
    /// <summary>
    /// Represents a rescale linear transit command
    /// </summary>
    [DataContract(Name = "RescaleSlopeAndIntercept", Namespace = "http://contracts.example/Valvaren.Hrs/2009/08")]
    public struct RescaleSlopeAndIntercept : IEquatable<RescaleSlopeAndIntercept>, IExtensibleDataObject {
        /// <summary>
        /// Unknown members received from newer contract versions are kept through the ExtensionData
        /// property, not as a data member, so they are written back out unchanged.
        /// </summary>
        [NonSerialized]
        private ExtensionDataObject _extensionDataObject;
        /// <summary>
        /// The data member names form the wire contract. Renaming a field is fine, but changing a
        /// Name breaks existing peers.
        /// </summary>
        [DataMember(Name = "Slope")]
        private double _slope;
        [DataMember(Name = "Intercept")]
        private double _intercept;
        [DataMember(Name = "Type")]
        private Valvaren.Hrs.DomainObjects.RescaleType _type;

        /// <summary>
        /// Constructor for immutable RescaleSlopeAndIntercept.
        /// </summary>
        /// <param name="slope">the slope of the linear transformation.</param>
        /// <param name="intercept">the intercept of the linear transformation</param>
        /// <param name="type">the rescale type of the linear transformation</param>
        public RescaleSlopeAndIntercept(double slope, double intercept,
                           Valvaren.Hrs.DomainObjects.RescaleType type) {
            _slope = slope;
            _intercept = intercept;
            _type = type;
            // A struct constructor must assign every field. Null means no unknown members have
            // been received yet.
            _extensionDataObject = null;
        }

        /// <summary>
        /// Returns this objects hash code, which is calculated from the Intercept, Slope and Type properties.
        /// </summary>
        /// <returns>The hash code of this object.</returns>        
        public override int GetHashCode() {
            // Extension data is left out here, matching Equals. The sum can overflow and wraps in
            // the default unchecked context.
            return 13 + 17 * _intercept.GetHashCode() + 19 * _slope.GetHashCode() + 23 * _type.GetHashCode();
        }

        /// <summary>
        /// Standard equals method. To determine equality between two objects the intercept, slope
        /// and type are compared.
        /// </summary>
        /// <param name="obj">Other object to compare equality with.</param>
        /// <returns>Boolean value indicating if objects are equal, or not.</returns>                
        public override bool Equals(object obj) {
            // Null and any other type give false without throwing.
            return obj is RescaleSlopeAndIntercept && Equals((RescaleSlopeAndIntercept)obj);
        }

        /// <summary>
        /// A printer friendly string representation showing the slope, intercept and type.
        /// </summary>
        public override string ToString() {
            // The invariant culture keeps the output stable across locales, so a slope of 0.5
            // always prints as "0.5", never "0,5".
            return string.Format(CultureInfo.InvariantCulture, "RescaleSlopeAndIntercept(Slope:{0} Intercept:{1} Type:{2})", Slope, Intercept, Type);
        }

        /// <summary>
        /// Strong typed equals method.
        /// </summary>
        /// <param name="other">Other RescaleSlopeAndIntercept to compare with.</param>
        /// <returns>
        /// Boolean value indicating if objects are equal, or not.
        /// </returns>
        public bool Equals(RescaleSlopeAndIntercept other) {          
            // double.Equals treats NaN as equal to NaN, unlike ==, so a value with a NaN slope
            // still equals itself and can be found as a dictionary key. Extension data is ignored,
            // so values that differ only in unknown wire members compare equal.
            return _intercept.Equals(other._intercept) && _slope.Equals(other._slope) && _type.Equals(other._type);
        }  

        /// <summary>
        /// Equals operator for the RescaleSlopeAndIntercept.
        /// </summary>
        /// <param name="lhs">RescaleSlopeAndIntercept to compare equality with.</param>
        /// <param name="rhs">RescaleSlopeAndIntercept to compare equality to.</param>
        /// <returns>True if objects are equal, false otherwise.</returns>
        public static bool operator ==(RescaleSlopeAndIntercept lhs, RescaleSlopeAndIntercept rhs) {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Not equals operator for RescaleSlopeAndIntercept.
        /// </summary>
        /// <param name="lhs">RescaleSlopeAndIntercept to check if not equals.</param>
        /// <param name="rhs">other RescaleSlopeAndIntercept to check if not equals.</param>
        /// <returns>true if objects are not equal.</returns>
        public static bool operator !=(RescaleSlopeAndIntercept lhs, RescaleSlopeAndIntercept rhs) {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// The Slope of the rescale linear transit command
        /// </summary>      
        public double Slope {
            get { return _slope; }
        }

        /// <summary>
        /// The Intercept of the rescale linear transit command
        /// </summary>        
        public double Intercept {
            get { return _intercept; }
        }

        /// <summary>
        /// The RescaleType of the rescale linear transit command
        /// </summary>   
        public Valvaren.Hrs.DomainObjects.RescaleType Type {
            get { return _type; }
        }

        /// <summary>
        /// Exposes the <see cref="System.Runtime.Serialization.ExtensionDataObject"/>, which enables forward
        /// compatibility on the wire.
        /// </summary>
        public ExtensionDataObject ExtensionData {
            get {
                return _extensionDataObject;
            }
            set {
                // This setter is the only way to change a value after construction.
                _extensionDataObject = value;
            }
        }
    }
}
