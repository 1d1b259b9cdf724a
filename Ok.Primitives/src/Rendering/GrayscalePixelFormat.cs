namespace Ok.Rendering {
    #region using directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    #endregion

    #region GrayscalePixelFormat class

    /// <summary>
    /// Represents a pixel buffer format for a grayscale image.
    /// </summary>
    /// <remarks>
    /// The following are some <see cref="BytesPerPixel">common forms</see> and their
    /// suggested <see cref="IsSigned">signedness</see>:
    /// <list type="table">
    /// <item>
    /// <term><strong>Bytes</strong> per pixel</term>
    /// <term><strong>Signedness</strong> of the value</term>
    /// </item>
    /// <item>
    /// <term>1</term>
    /// <term>
    /// <see langword="false"/> for <em>unsigned 8-bit</em>, or
    /// <see langword="true"/> for <em>signed 8-bit</em>
    /// </term>
    /// </item>
    /// <item>
    /// <term>2</term>
    /// <term>
    /// <see langword="false"/> for <em>unsigned 16-bit</em>, or
    /// <see langword="true"/> for <em>signed 16-bit</em>
    /// </term>
    /// </item>
    /// </list>
    /// </remarks>
    [Serializable]
    public class GrayscalePixelFormat : PixelFormat {
        #region constructors

        /// <summary>
        /// <see langword="public"/> <see langword="new"/> constructor.
        /// </summary>
        /// <param name="bytesPerPixel">
        /// Number of bytes per pixel.
        /// </param>
        /// <param name="isSigned">
        /// <see langword="false"/> for unsigned, or <see langword="true"/> for signed.
        /// </param>
        public GrayscalePixelFormat(int bytesPerPixel, bool isSigned) :
            base(bytesPerPixel, isSigned) { /* empty */
        }

        /// <summary>
        /// Serialization constructor; the base reads the stored values back.
        /// </summary>
        protected GrayscalePixelFormat(SerializationInfo info, StreamingContext context) :
            base(info) { /* empty */
        }

        #endregion

        #region Object implementation

        /// <summary>
        /// Returns hash for this format.
        /// </summary>
        public override int GetHashCode() {
            // Adding the two hashes lets, for example, 1-byte signed and 2-byte unsigned share a
            // hash; Equals still tells them apart.
            int hash = this.BytesPerPixel.GetHashCode();
            return hash + this.IsSigned.GetHashCode();
        }

        /// <summary>
        /// Determine whether this object equals <paramref name="obj"/>.
        /// </summary>
        /// <value><see langword="public"/> <see langword="virtual"/>
        /// implementation.</value>
        /// <param name="obj">
        /// An <see cref="object"/> to compare with this object.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the specified object is an equivalent
        /// <see cref="PixelFormat"/> to this object; otherwise,
        /// <see langword="false"/>.
        /// </returns>
        public override bool Equals(object obj) {
            if(object.ReferenceEquals(obj, this)) return true;

            // Only another GrayscalePixelFormat can be equal, so an RGB format with the same byte
            // count and signedness compares false.
            GrayscalePixelFormat t = (obj as GrayscalePixelFormat);
            if(t == null) return false;

            return (t.IsSigned == this.IsSigned &&
                    t.BytesPerPixel == this.BytesPerPixel);
        }

        /// <summary>
        /// Returns a description of this format.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> containing the bytes
        /// per pixel and the signedness of this format.</returns>
        public override string ToString() {
            // Invariant culture keeps the text the same on every machine, for example
            // GrayscalePixelFormat{2, unsigned}.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "GrayscalePixelFormat{{{0}, {1}}}", BytesPerPixel,
                IsSigned ? "signed" : "unsigned");
        }

        #endregion
    }

    #endregion
}
