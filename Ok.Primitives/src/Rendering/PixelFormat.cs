using System;
using System.Runtime.Serialization;

namespace Ok.Rendering
{
    /// <summary>
    ///     Defines how a pixel looks.
    /// </summary>
    [Serializable]
    public abstract class PixelFormat : IComparable<PixelFormat>, IEquatable<PixelFormat>, ISerializable
    {
        /// <summary>
        /// A format's identity is its concrete runtime type together with these two values.
        /// Comparison, equality and serialization all rely on that.
        /// </summary>
        private readonly int m_bytes_per_pixel;
        private readonly bool m_is_signed;

        /// <summary>
        ///     Constructs a new <see cref="PixelFormat" /> instance.
        /// </summary>
        /// <param name="bytesPerPixel">The number of bytes per pixel.</param>
        /// <param name="isSigned">Whether the values are signed.</param>
        protected PixelFormat(int bytesPerPixel, bool isSigned)
        {
            m_bytes_per_pixel = bytesPerPixel;
            m_is_signed = isSigned;
        }

        /// <summary>
        ///     Constructs a new <see cref="PixelFormat" /> instance.
        /// </summary>
        /// <param name="info">Serialization results.</param>
        protected PixelFormat(SerializationInfo info)
        {
            // These key names must match those written in GetObjectData. SerializationInfo throws
            // when a key is absent, so renaming either side stops previously stored data from
            // loading.
            m_bytes_per_pixel = info.GetInt32("BPP");
            m_is_signed = info.GetBoolean("Signed");
        }

        /// <summary>
        ///     Gets the number of bytes per pixel.
        /// </summary>
        public int BytesPerPixel { get { return m_bytes_per_pixel; } }

        /// <summary>
        ///     Gets whether the values are signed.
        /// </summary>
        public bool IsSigned { get { return m_is_signed; } }

        /// <summary>
        ///     Compares this <see cref="PixelFormat" /> instance to the <paramref name="other" /> <see cref="PixelFormat" />
        ///     instance.
        /// </summary>
        /// <param name="other">The instance to compare to.</param>
        /// <returns>The comparison results.</returns>
        public virtual int CompareTo(PixelFormat other)
        {
            // Any instance sorts after null, consistent with the static helper where a null first
            // operand sorts first.
            if (ReferenceEquals(other, null))
            {
                return 1;
            }

            // The concrete type is compared first and ordinally, so ordering does not depend on
            // culture. Formats of different derived types are never equal, even when their byte
            // count and sign match.
            var result = string.Compare(GetType().FullName, other.GetType().FullName, StringComparison.Ordinal);

            if (result == 0)
            {
                result = BytesPerPixel.CompareTo(other.BytesPerPixel);
            }
            if (result == 0)
            {
                // False sorts before true, so an unsigned format orders before the signed one of
                // the same type and size.
                result = IsSigned.CompareTo(other.IsSigned);
            }

            return result;
        }
        /// <summary>
        ///     Compares this object with the <paramref name="obj" /> object.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>Whether these instances are equal.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as PixelFormat);
        }

        /// <summary>
        ///     Compares this <see cref="PixelFormat" /> instance to the <paramref name="other" /> <see cref="PixelFormat" />
        ///     instance.
        /// </summary>
        /// <param name="other">The instance to compare to.</param>
        /// <returns><c>True</c> if these instances are equal; <c>false</c> otherwise.</returns>
        public bool Equals(PixelFormat other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            // Equality is defined through CompareTo. Any derived override of CompareTo therefore
            // also changes equality and must stay consistent with GetHashCode.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// The operators resolve to this helper. It uses ReferenceEquals instead of ==, which would
        /// call back into operator == and recurse. Two nulls are equal.
        /// </summary>
        private static bool Equals(PixelFormat first, PixelFormat second)
        {
            if (ReferenceEquals(first, null))
            {
                return ReferenceEquals(second, null);
            }

            return first.Equals(second);
        }

        /// <summary>
        /// Null sorts before any instance and two nulls compare as 0, so null &lt;= null and null
        /// &gt;= null are both true.
        /// </summary>
        private static int CompareTo(PixelFormat first, PixelFormat second)
        {
            if (ReferenceEquals(first, null))
            {
                return ReferenceEquals(second, null) ? 0 : -1;
            }

            return first.CompareTo(second);
        }

        /// <summary>
        ///     Gets a value indicating whether the two given <see cref="PixelFormat" /> instances are not equal.
        /// </summary>
        /// <param name="left">The first instance.</param>
        /// <param name="right">The second instance.</param>
        /// <returns>Whether the two instances are not equal.</returns>
        public static bool operator !=(PixelFormat left, PixelFormat right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        ///     Returns the hashcode for the <see cref="PixelFormat" /> instance.
        /// </summary>
        /// <returns>The calculated hashcode.</returns>
        public override int GetHashCode()
        {
            // The type name is left out of the hash, so different derived types with the same
            // values share a hash, which is allowed. Since bool hashes to 1 or 0, three bytes
            // unsigned and two bytes signed both hash to 3.
            unchecked
            {
                return BytesPerPixel.GetHashCode() + IsSigned.GetHashCode();
            }
        }

        /// <summary>
        ///     Returns a value indicating whether the two given <see cref="PixelFormat" /> instances are equal.
        /// </summary>
        /// <param name="left">The first instance.</param>
        /// <param name="right">The second instance.</param>
        /// <returns>Whether the two instances are equal.</returns>
        public static bool operator ==(PixelFormat left, PixelFormat right)
        {
            return Equals(left, right);
        }

        /// <summary>
        ///     Returns a value indicating whether the given <see cref="PixelFormat" /> <paramref name="left" /> instance is greater
        ///     than the other <see cref="PixelFormat" /> <paramref name="right" /> instance.
        /// </summary>
        /// <param name="left">The first instance.</param>
        /// <param name="right">The second instance.</param>
        /// <returns>Whether the first instance is greater than the second instance.</returns>
        public static bool operator >(PixelFormat left, PixelFormat right)
        {
            // Going through the static helper lets either operand be null without a
            // NullReferenceException.
            return CompareTo(left, right) > 0;
        }

        /// <summary>
        ///     Returns a value indicating whether the given <see cref="PixelFormat" /> <paramref name="left" /> instance is greater
        ///     than or equal to the other <see cref="PixelFormat" /> <paramref name="right" /> instance.
        /// </summary>
        /// <param name="left">The first instance.</param>
        /// <param name="right">The second instance.</param>
        /// <returns>Whether the given instance is greater than or equal to the other instance.</returns>
        public static bool operator >=(PixelFormat left, PixelFormat right)
        {
            return CompareTo(left, right) >= 0;
        }

        /// <summary>
        ///     Returns a value indicating whether the given <see cref="PixelFormat" /> <paramref name="left" /> instance is less
        ///     than the other <see cref="PixelFormat" /> <paramref name="right" /> instance.
        /// </summary>
        /// <param name="left">The first instance.</param>
        /// <param name="right">The second instance.</param>
        /// <returns>Whether the first instance is less than the second instance.</returns>
        public static bool operator <(PixelFormat left, PixelFormat right)
        {
            return CompareTo(left, right) < 0;
        }

        /// <summary>
        ///     Returns a value indicating whether the given <see cref="PixelFormat" /> <paramref name="left" /> instance is less
        ///     than or equal to the other <see cref="PixelFormat" /> <paramref name="right" /> instance.
        /// </summary>
        /// <param name="left">The first instance.</param>
        /// <param name="right">The second instance.</param>
        /// <returns>Whether the given instance is less than or equal to the other instance.</returns>
        public static bool operator <=(PixelFormat left, PixelFormat right)
        {
            return CompareTo(left, right) <= 0;
        }

        /// <summary>
        ///     Performs serialization on the <see cref="PixelFormat" /> instance.
        /// </summary>
        /// <param name="info">The serialization info to operate on.</param>
        /// <param name="context">The serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must stay identical to the ones read by the SerializationInfo
            // constructor.
            info.AddValue("BPP", m_bytes_per_pixel);
            info.AddValue("Signed", m_is_signed);
        }
    }
}
