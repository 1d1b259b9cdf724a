using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents a zoom factor and mode.
    /// </summary>
    [DataContract(Name = "Zoom", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public struct Zoom : IExtensibleDataObject, IEquatable<Zoom>
    {
        /// <summary>
        /// The 10% zoom out factor.
        /// </summary>
        private const double _minFactor = 0.1;

        /// <summary>
        /// The 1000% zoom in factor.
        /// </summary>
        private const double _maxFactor = 10.0;

        /// <summary>
        /// Initializes a new instance of the <see cref="Zoom"/> class.
        /// </summary>
        /// <param name="factor">
        /// The zoom factor. (1 = normal, &lt; 1 = zoomed out, &gt; 1 = zoomed in).
        /// </param>
        /// <param name="mode">The zoom mode.</param>
        public Zoom(double factor, ZoomMode mode)
            : this()
        {
            // The ": this()" call above zeroes the backing fields of the auto-properties. C#
            // requires a struct to be fully assigned before its constructor can call property
            // setters. There is no clamping: factors outside [MinZoomFactor, MaxZoomFactor],
            // including zero or negative ones, are stored as given.
            Factor = factor;
            Mode = mode;
        }

        /// <summary>
        /// Gets the zoom factor.
        /// </summary>
        /// <value>The zoom factor.</value>
        [DataMember(Name = "Factor")]
        public double Factor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the view's zoom factor is at the max value.
        /// </summary>
        /// <value>
        /// <c>true</c> if the view's zoom factor is at the max value; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaxZoom
        {
            // Uses >= rather than == so that a factor past the limit, which nothing here prevents,
            // still reports the limit as reached.
            get { return Factor >= _maxFactor; }
        }

        /// <summary>
        /// Gets a value indicating whether the view's zoom factor is at the min value.
        /// </summary>
        /// <value>
        /// <c>true</c> if the view's zoom factor is at min value; otherwise, <c>false</c>.
        /// </value>
        public bool IsMinZoom
        {
            // Uses <= for the same reason, so factors below the minimum also report it.
            get { return Factor <= _minFactor; }
        }

        /// <summary>
        /// Gets the max factor.
        /// </summary>
        /// <value>The max factor.</value>
        public static double MaxZoomFactor
        {
            get { return _maxFactor; }
        }

        /// <summary>
        /// Gets the min factor.
        /// </summary>
        /// <value>The min factor.</value>
        public static double MinZoomFactor
        {
            get { return _minFactor; }
        }

        #region IExtensibleDataObject Members

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData
        {
            // Every With method builds a new Zoom, so this is null on the result.
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Gets the zoom mode.
        /// </summary>
        /// <value>The zoom mode.</value>
        [DataMember(Name = "Mode")]
        public ZoomMode Mode
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a zoom with a different mode.
        /// </summary>
        /// <param name="mode">The new zoom mode.</param>
        /// <returns>A zoom with a different mode.</returns>
        public Zoom WithMode(ZoomMode mode)
        {
            return new Zoom(Factor, mode);
        }

        /// <summary>
        /// Returns a zoom with a different factor.
        /// </summary>
        /// <param name="factor">The zoom factor.</param>
        /// <returns>A zoom with a different factor.</returns>
        public Zoom WithFactor(double factor)
        {
            return new Zoom(factor, Mode);
        }

        /// <summary>
        /// Returns a zoom with a different factor given an amount to change.
        /// </summary>
        /// <param name="amountToZoom">The amount to zoom.</param>
        /// <returns>
        /// A zoom with a different factor.
        /// </returns>
        public Zoom WithChangeInFactor(double amountToZoom)
        {
            // A relative change: a factor of 2 with an amount of 0.25 gives 2.5, and with -0.5
            // gives 1. An amount of -1 gives 0, and anything lower gives a negative factor. The
            // result is not clamped to the limits.
            return new Zoom((1.0 + amountToZoom) * Factor, Mode);
        }

        /// <summary> 
        /// Compares this zoom against an object for equality. 
        /// </summary> 
        /// <param name="obj">The object to compare this zoom against.</param> 
        /// <returns>
        /// <value>True</value> if the <see cref="T:System.Object" /> equals this zoom; 
        /// otherwise <value>false</value>. 
        /// </returns>
        public override bool Equals(Object obj)
        {
            return obj is Zoom ? this.Equals((Zoom)obj) : false;
        }

        /// <summary> 
        /// Compares this zoom against another for equality. 
        /// </summary> 
        /// <param name="other">The zoom to compare this zoom against.</param> 
        /// <returns>
        /// <value>True</value> if another zoom equals this zoom; otherwise <value>false</value>. 
        /// </returns>
        public bool Equals(Zoom other)
        {
            // The factor is compared exactly through double.Equals. Computed factors usually need
            // the tolerance overload.
            return this.Factor.Equals(other.Factor) &&
                this.Mode.Equals(other.Mode);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Uses the same values as Equals, so equal zooms hash equally. Zooms equal only within
            // a tolerance may not.
            return 13 + 
                   17 * this.Factor.GetHashCode() +
                   19 * this.Mode.GetHashCode();
        }

        /// <summary>
        /// Returns whether this zoom is equal to another given a tolerance.
        /// </summary>
        /// <param name="other">The zoom to compare this zoom to.</param>
        /// <param name="tolerance">The tolerance to use for the comparison.</param>
        /// <returns>
        /// <value>True</value> if this zoom equals another; otherwise <value>false</value>.
        /// </returns>
        public bool Equals(Zoom other, double tolerance)
        {
            // The mode must match exactly; the tolerance applies to the factor alone.
            return this.Mode == other.Mode &&
                   Helpers.IsEqual(this.Factor, other.Factor, tolerance);
        }

        /// <summary>
        /// Returns a text representation of the zoom.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The mode prints as its enum member name, or as its number if it is not a defined
            // member. The factor uses the invariant culture, so 1.5 always prints as "1.5".
            return Mode + @" " + Factor.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary> 
        /// Compares two zooms for equality using the == operator. 
        /// </summary> 
        /// <param name="lhs">The left hand side of the equals operation.</param> 
        /// <param name="rhs">The right hand side of the equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two zooms are equal; otherwise <value>false</value>.
        /// </returns>
        public static bool operator ==(Zoom lhs, Zoom rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary> 
        /// Compares two zooms for equality using the != operator. 
        /// </summary> 
        /// <param name="lhs">The left hand side of the equals operation.</param> 
        /// <param name="rhs">The right hand side of the equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two zooms are not equal; otherwise <value>false</value>.
        /// </returns>
        public static bool operator !=(Zoom lhs, Zoom rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
