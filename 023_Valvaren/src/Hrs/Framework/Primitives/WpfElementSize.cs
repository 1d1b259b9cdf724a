using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using Ok.Analysis;

namespace Valvaren.Hrs.Framework.Primitives
{
    /// <summary>
    /// Contains a description of the current WPF and pixel size of the WPF visual element.
    /// </summary>
    public struct WpfElementSize : IEquatable<WpfElementSize>
    {
        /// <summary>
        /// Size of the WPF visual element in logical WPF units.
        /// </summary>
        private readonly Size2 _wpfSize;

        /// <summary>
        /// Size of the WPF visual element in pixel units.
        /// </summary>
        private readonly IntegerSize2 _pixelSize;

        /// <summary>
        /// Constructor.
        /// </summary>
        public WpfElementSize(Size2 wpfSize, IntegerSize2 pixelSize)
        {
            // Neither size is checked; whatever pair is passed is stored as given.
            _wpfSize = wpfSize;
            _pixelSize = pixelSize;
        }

        /// <summary>
        /// Gets the size of the WPF visual element in logical WPF units.
        /// </summary>
        public Size2 WpfSize
        {
            get { return _wpfSize; }
        }

        /// <summary>
        /// Gets the size of the WPF visual element in pixel units.
        /// </summary>
        public IntegerSize2 PixelSize
        {
            get { return _pixelSize; }
        }

        public override bool Equals(object obj)
        {
            return obj is WpfElementSize && Equals((WpfElementSize)obj);
        }

        public bool Equals(WpfElementSize other)
        {
            // Both sizes must match, so the same logical size paired with a different pixel size
            // counts as a different value.
            return _wpfSize.Equals(other._wpfSize) && _pixelSize.Equals(other._pixelSize);
        }

        public static bool operator ==(WpfElementSize lhs, WpfElementSize rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(WpfElementSize lhs, WpfElementSize rhs)
        {
            return lhs.Equals(rhs) == false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked so the weighted sum wraps on overflow; both fields feed in, so values
                // equal under Equals always hash alike.
                var hash = 11;
                hash += 13 * _wpfSize.GetHashCode();
                hash += 17 * _pixelSize.GetHashCode();
                return hash;
            }
        }
    }
}
