using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents a window/level pair.
    /// </summary>
    [DataContract(Name = "WindowLevel", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public struct WindowLevel : IEquatable<WindowLevel>, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowLevel"/> class.
        /// </summary>
        /// <param name="window">The window width.</param>
        /// <param name="level">The window level.</param>
        public WindowLevel(double window, double level)
        {
            _window = window;
            _level = level;
            // All fields must be assigned in a struct constructor, so the extension data starts
            // empty. No range is enforced: a zero or negative width is stored as given.
            _extensionDataObject = null;
        }

        /// <summary>
        /// Gets the window level.
        /// </summary>
        /// <value>The window level.</value>
        public double Level
        {
            get { return _level; }
        }

        /// <summary>
        /// Gets the window width.
        /// </summary>
        /// <value>The window width.</value>
        public double Window
        {
            get { return _window; }
        }

        #region IExtensibleDataObject Members

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            // Holds unknown members from a newer contract version so they survive a round trip.
            // WithWindow and WithLevel never carry it over.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        /// <summary>
        /// Returns a WindowLevel with a different window width.
        /// </summary>
        /// <param name="window">The new window width.</param>
        /// <returns>A WindowLevel with a different window width.</returns>
        public WindowLevel WithWindow(double window)
        {
            // The new instance has no extension data.
            return new WindowLevel(window, _level);
        }

        /// <summary>
        /// Returns a WindowLevel with a different window level.
        /// </summary>
        /// <param name="level">The new window level.</param>
        /// <returns>A WindowLevel with a different window level.</returns>
        public WindowLevel WithLevel(double level)
        {
            return new WindowLevel(_window, level);
        }

        /// <summary> 
        /// Compares this WindowLevel against an object for equality. 
        /// </summary> 
        /// <param name="obj">The object to compare this WindowLevel against.</param> 
        /// <returns>
        /// <value>True</value> if the <see cref="T:System.Object" /> equals this WindowLevel; 
        /// otherwise <value>false</value>. 
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            return obj is WindowLevel && Equals((WindowLevel)obj);
        }

        /// <summary> 
        /// Returns the hash code for this instance.
        /// </summary> 
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Built from the same exact values as Equals, so equal pairs hash equally. Because
            // level and window are weighted differently, a pair and its swap, such as window 400
            // with level 40 and window 40 with level 400, need not hash alike, as they would with
            // a plain sum.
            return 13 + 
                   17 * _level.GetHashCode() +
                   19 * _window.GetHashCode();
        }

        /// <summary> 
        /// Compares this WindowLevel against another for equality. 
        /// </summary> 
        /// <param name="other">The WindowLevel to compare this WindowLevel against.</param> 
        /// <returns>
        /// <value>True</value> if another WindowLevel equals this WindowLevel; otherwise <value>false</value>. 
        /// </returns>
        public Boolean Equals(WindowLevel other)
        {
            // Exact comparison through double.Equals, which treats NaN as equal to NaN.
            return _level.Equals(other._level) && _window.Equals(other._window);
        }

        /// <summary>
        /// Returns whether this WindowLevel is equal to another given a tolerance.
        /// </summary>
        /// <param name="other">The WindowLevel to compare this WindowLevel to.</param>
        /// <param name="tolerance">The tolerance to use for the comparison.</param>
        /// <returns>
        /// <value>True</value> if this WindowLevel equals another; otherwise <value>false</value>.
        /// </returns>
        public bool Equals(WindowLevel other, double tolerance)
        {
            // The same tolerance applies to width and level, each checked on its own.
            return Helpers.IsEqual(_window, other._window, tolerance) &&
                   Helpers.IsEqual(_level, other._level, tolerance);
        }

        /// <summary>
        /// Returns a text representation of the WindowLevel.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override String ToString()
        {
            // String.Format uses the current culture, giving for example "[Window=400, Level=40]".
            return String.Format("[Window={0}, Level={1}]", Window, Level);
        }

        /// <summary> 
        /// Compares two WindowLevels for equality using the == operator.
        /// </summary> 
        /// <param name="lhs">The left hand side of the equals operation.</param> 
        /// <param name="rhs">The right hand side of the equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two WindowLevels are equal; otherwise <value>false</value>.
        /// </returns>
        public static Boolean operator ==(WindowLevel lhs, WindowLevel rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary> 
        /// Compares two WindowLevels for equality using the != operator. 
        /// </summary> 
        /// <param name="lhs">The left hand side of the equals operation.</param> 
        /// <param name="rhs">The right hand side of the equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two WindowLevels are not equal; otherwise <value>false</value>.
        /// </returns>
        public static Boolean operator !=(WindowLevel lhs, WindowLevel rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// The window level.
        /// </summary>
        [DataMember(Name = "Level")]
        private double _level;

        /// <summary>
        /// The window width.
        /// </summary>
        [DataMember(Name = "Window")]
        private double _window;

        #region Private Members

        /// <summary>
        /// Holds the extension data object.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion
    }
}
