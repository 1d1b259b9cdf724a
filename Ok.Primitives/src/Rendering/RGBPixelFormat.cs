namespace Ok.Rendering {
    #region using directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    #endregion

    #region RGBPixelFormat class

    /// <summary>
    /// Represents a pixel buffer format for a particular packing of
    /// red, green, blue, and optionally an alpha channel.
    /// </summary>
    [Serializable]
    public class RGBPixelFormat : PixelFormat {
        #region static private methods

        /// <summary>
        /// Runs before the base constructor, so an unknown format throws here before any field is
        /// set.
        /// </summary>
        private static int BytesPerPixelForPackingFormat(RGBPackingFormat format) {
            switch(format) {
            case RGBPackingFormat.RGB15:
            case RGBPackingFormat.RGB16:
            case RGBPackingFormat.BGR15:
            case RGBPackingFormat.BGR16:
                // 16-bits, 2 bytes
                return 2;

            case RGBPackingFormat.RGB24:
            case RGBPackingFormat.BGR24:
                // 24-bits, 3 bytes, no alpha channel
                return 3;

            case RGBPackingFormat.ARGB32:
            case RGBPackingFormat.RGBA32:
            case RGBPackingFormat.ABGR32:
            case RGBPackingFormat.BGRA32:
                // 32-bits, 4 bytes
                return 4;

            default:
                throw new ArgumentException("Unknown packing format");
            }
        }

        /// <summary>
        /// Puts an 8-bit channel into its field, keeping the channel's top bits where the field
        /// is narrower than 8 bits (the 15/16-bit packings).
        /// </summary>
        private static uint Pack(byte value, uint mask, byte shift) {
            uint field = mask >> shift;
            return field == 0 ? 0 : ((uint)(value * field / 0xFF) << shift) & mask;
        }

        /// <summary>
        /// Reads a channel out of its field, scaled back to 0x00 - 0xFF.
        /// </summary>
        private static byte Unpack(int color, uint mask, byte shift) {
            uint field = mask >> shift;
            return field == 0 ? (byte)0 : (byte)((((uint)color & mask) >> shift) * 0xFF / field);
        }

        #endregion

        #region instance private data members

        /// <summary>
        /// Shifts and masks are set by the packing constructor; the serialization constructor
        /// copies them from a layout built for the stored packing format.
        /// </summary>
        private readonly RGBPackingFormat m_packing_format;

        private readonly uint m_red_mask;
        private readonly byte m_red_shift;

        private readonly uint m_green_mask;
        private readonly byte m_green_shift;

        private readonly uint m_blue_mask;
        private readonly byte m_blue_shift;

        private readonly uint m_alpha_mask;
        private readonly byte m_alpha_shift;

        #endregion

        #region constructors

        /// <summary>
        /// <see langword="public"/> <see langword="new"/> constructor.
        /// </summary>
        /// <param name="packingFormat">
        /// A <see cref="RGBPackingFormat"/>
        /// enumerated value that specifies the pixel packing format.
        /// </param>
        public RGBPixelFormat(RGBPackingFormat packingFormat) :
            base(BytesPerPixelForPackingFormat(packingFormat), false) {
            m_packing_format = packingFormat;

            // Each case fixes where every channel sits in the packed value; a channel with no case
            // entry keeps a zero mask and packs and unpacks as zero.
            switch(packingFormat) {
            case RGBPackingFormat.RGB15:
                m_red_shift = 10;
                // 0x1F << 10 gives 0x7C00, the top five bits of a 15-bit value.
                m_red_mask = (uint)(0x1F << m_red_shift);

                m_green_shift = 5;
                m_green_mask = (uint)(0x1F << m_green_shift);

                m_blue_shift = 0;
                m_blue_mask = (uint)(0x1F << m_blue_shift);
                break;

            case RGBPackingFormat.RGB16:
                m_red_shift = 11;
                m_red_mask = (uint)(0x1F << m_red_shift);

                m_green_shift = 5;
                // Green gets six bits in the 16-bit layouts: 0x3F << 5 is 0x07E0, while red and
                // blue keep five bits each.
                m_green_mask = (uint)(0x3F << m_green_shift);

                m_blue_shift = 0;
                m_blue_mask = (uint)(0x1F << m_blue_shift);
                break;

            case RGBPackingFormat.ARGB32:
                m_alpha_shift = 16 + 8;
                // 0xFF << 24 overflows int to a negative value; the uint cast keeps the bits as
                // 0xFF000000.
                m_alpha_mask = (uint)(0xFF << m_alpha_shift);

                m_red_shift = 16;
                m_red_mask = (uint)(0xFF << m_red_shift);

                m_green_shift = 8;
                m_green_mask = (uint)(0xFF << m_green_shift);

                m_blue_shift = 0;
                m_blue_mask = (uint)(0xFF << m_blue_shift);
                break;

            // No alpha is set here, so AlphaMask stays zero and the four-channel unpack reports
            // alpha as 0xFF.
            case RGBPackingFormat.RGB24:
                m_red_shift = 16;
                m_red_mask = (uint)(0xFF << m_red_shift);

                m_green_shift = 8;
                m_green_mask = (uint)(0xFF << m_green_shift);

                m_blue_shift = 0;
                m_blue_mask = (uint)(0xFF << m_blue_shift);
                break;

            case RGBPackingFormat.RGBA32:
                // Alpha sits in the low byte here, with red in the top byte, unlike ARGB32.
                m_alpha_shift = 0;
                m_alpha_mask = (uint)(0xFF << m_alpha_shift);

                m_red_shift = 24;
                m_red_mask = (uint)(0xFF << m_red_shift);

                m_green_shift = 16;
                m_green_mask = (uint)(0xFF << m_green_shift);

                m_blue_shift = 8;
                m_blue_mask = (uint)(0xFF << m_blue_shift);
                break;

            case RGBPackingFormat.BGR15:
                m_blue_shift = 10;
                m_blue_mask = (uint)(0x1F << m_blue_shift);

                m_green_shift = 5;
                m_green_mask = (uint)(0x1F << m_green_shift);

                m_red_shift = 0;
                m_red_mask = (uint)(0x1F << m_red_shift);
                break;

            case RGBPackingFormat.BGR16:
                m_blue_shift = 11;
                m_blue_mask = (uint)(0x1F << m_blue_shift);

                m_green_shift = 5;
                m_green_mask = (uint)(0x3F << m_green_shift);

                m_red_shift = 0;
                m_red_mask = (uint)(0x1F << m_red_shift);
                break;

            case RGBPackingFormat.ABGR32:
                m_alpha_shift = 16 + 8;
                m_alpha_mask = (uint)(0xFF << m_alpha_shift);

                m_blue_shift = 16;
                m_blue_mask = (uint)(0xFF << m_blue_shift);

                m_green_shift = 8;
                m_green_mask = (uint)(0xFF << m_green_shift);

                m_red_shift = 0;
                m_red_mask = (uint)(0xFF << m_red_shift);
                break;

            case RGBPackingFormat.BGR24:
                m_blue_shift = 16;
                m_blue_mask = (uint)(0xFF << m_blue_shift);

                m_green_shift = 8;
                m_green_mask = (uint)(0xFF << m_green_shift);

                m_red_shift = 0;
                m_red_mask = (uint)(0xFF << m_red_shift);
                break;

            case RGBPackingFormat.BGRA32:
                m_alpha_shift = 0;
                m_alpha_mask = (uint)(0xFF << m_alpha_shift);

                m_blue_shift = 24;
                m_blue_mask = (uint)(0xFF << m_blue_shift);

                m_green_shift = 16;
                m_green_mask = (uint)(0xFF << m_green_shift);

                m_red_shift = 8;
                m_red_mask = (uint)(0xFF << m_red_shift);
                break;

            default:
                throw new ArgumentException("Unknown packing format");
            }
        }

        /// <summary>
        /// <see langword="public"/> serialization <see langword="new"/> constructor.
        /// </summary>
        /// <param name="info">Properties to serialize for this object.</param>
        public RGBPixelFormat(SerializationInfo info) :
            base(info) {
            // Only the packing format is read back; masks and shifts are rebuilt from it.
            m_packing_format = (RGBPackingFormat)info.GetInt32("PackingFormat");
            RGBPixelFormat layout = new RGBPixelFormat(m_packing_format);
            m_red_mask = layout.m_red_mask;
            m_red_shift = layout.m_red_shift;
            m_green_mask = layout.m_green_mask;
            m_green_shift = layout.m_green_shift;
            m_blue_mask = layout.m_blue_mask;
            m_blue_shift = layout.m_blue_shift;
            m_alpha_mask = layout.m_alpha_mask;
            m_alpha_shift = layout.m_alpha_shift;
        }

        /// <summary>
        /// Serialization constructor used by the runtime serializer.
        /// </summary>
        protected RGBPixelFormat(SerializationInfo info, StreamingContext context) :
            this(info) { /* empty */
        }

        #endregion

        #region packing and unpacking methods

        #region integer-based API

        /// <summary>
        /// Packs red, green, blue bytes into an integer, given this
        /// pixel format.
        /// </summary>
        /// <param name="red">Red component:  0x00 - 0xFF</param>
        /// <param name="green">Green component:  0x00 - 0xFF</param>
        /// <param name="blue">Blue component:  0x00 - 0xFF</param>
        /// <returns>
        /// An channel-appropriate linear color value that the <c>PixelFormat</c>
        /// instance can accept as RGB color.
        /// </returns>
        public int PackColor(byte red, byte green, byte blue) {
            return (int)(Pack(red, m_red_mask, m_red_shift) |
                Pack(green, m_green_mask, m_green_shift) |
                Pack(blue, m_blue_mask, m_blue_shift));
        }

        /// <summary>
        /// Packs red, green, blue floatingpoint values into an integer at this pixel
        /// format.
        /// </summary>
        /// <param name="red">Red component:  0.0f - 1.0f</param>
        /// <param name="green">Green component:  0.0f - 1.0f</param>
        /// <param name="blue">Blue component:  0.0f - 1.0f</param>
        /// <returns>
        /// An channel-appropriate linear color value that the <c>PixelFormat</c>
        /// instance can accept as RGB color.
        /// </returns>
        public int PackColor(float red, float green, float blue) {
            // Values are clamped to 0..1, scaled by 255 and truncated, so 0.5f becomes 127, not
            // 128.
            return PackColor(
                (byte)Math.Max(0.0f, Math.Min(255.0f, red * 255.0f)),
                (byte)Math.Max(0.0f, Math.Min(255.0f, green * 255.0f)),
                (byte)Math.Max(0.0f, Math.Min(255.0f, blue * 255.0f)));
        }

        /// <summary>
        /// Packs red, green, blue, alpha bytes into an integer at this pixel
        /// format.
        /// </summary>
        /// <param name="red">Red component:  0x00 - 0xFF</param>
        /// <param name="green">Green component:  0x00 - 0xFF</param>
        /// <param name="blue">Blue component:  0x00 - 0xFF</param>
        /// <param name="alpha">Opacity component: 0x00 - 0xFF</param>
        /// <returns>
        /// An channel-appropriate linear color value that the <c>PixelFormat</c>
        /// instance can accept as RGBA color.
        /// </returns>
        public int PackColor(byte red, byte green, byte blue, byte alpha) {
            // For layouts without alpha the zero alpha mask drops the alpha argument entirely.
            return (int)(Pack(red, m_red_mask, m_red_shift) |
                Pack(green, m_green_mask, m_green_shift) |
                Pack(blue, m_blue_mask, m_blue_shift) |
                Pack(alpha, m_alpha_mask, m_alpha_shift));
        }

        /// <summary>
        /// Packs red, green, blue, alpha floatingpoint values into an integer
        /// at this pixel format.
        /// </summary>
        /// <param name="red">Red component:  0.0f - 1.0f</param>
        /// <param name="green">Green component:  0.0f - 1.0f</param>
        /// <param name="blue">Blue component:  0.0f - 1.0f</param>
        /// <param name="alpha">Opacity component:  0.0f - 1.0f</param>
        /// <returns>
        /// An channel-appropriate linear color value that the <c>PixelFormat</c>
        /// instance can accept as RGBA color.
        /// </returns>
        public int PackColor(float red, float green, float blue, float alpha) {
            return PackColor(
                (byte)Math.Max(0.0f, Math.Min(255.0f, red * 255.0f)),
                (byte)Math.Max(0.0f, Math.Min(255.0f, green * 255.0f)),
                (byte)Math.Max(0.0f, Math.Min(255.0f, blue * 255.0f)),
                (byte)Math.Max(0.0f, Math.Min(255.0f, alpha * 255.0f)));
        }

        /// <summary>
        /// Unpacks the integer into individually addressable red, green, and
        /// blue components.
        /// </summary>
        /// <param name="color">
        /// The packed color value in the <c>PixelFormat</c> of choice.
        /// </param>
        /// <param name="red">
        /// Out parameter:  Scaled color intensity from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        /// <param name="green">
        /// Out parameter:  Scaled color intensity from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        /// <param name="blue">
        /// Out parameter:  Scaled color intensity from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        public void UnpackColor(int color, out byte red, out byte green, out byte blue) {
            red = Unpack(color, m_red_mask, m_red_shift);
            green = Unpack(color, m_green_mask, m_green_shift);
            blue = Unpack(color, m_blue_mask, m_blue_shift);
        }

        /// <summary>
        /// Unpacks the integer color into red, green, blue, and alpha
        /// intensities according to this <c>PixelFormat</c> value.
        /// </summary>
        /// <param name="color">
        /// The packed color value in the <c>PixelFormat</c> of choice.
        /// </param>
        /// <param name="red">
        /// Out parameter:  Scaled color intensity from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        /// <param name="green">
        /// Out parameter:  Scaled color intensity from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        /// <param name="blue">
        /// Out parameter:  Scaled color intensity from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        /// <param name="alpha">
        /// Out parameter:  Opacity component from <c>0x00</c> - <c>0xFF</c>.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        public void UnpackColor(int color,
            out byte red, out byte green, out byte blue, out byte alpha) {

            // For 32-bit layouts the top channel lands in the int sign bit; masking as uint before
            // the shift keeps it a plain 0 to 255.
            red = Unpack(color, m_red_mask, m_red_shift);
            green = Unpack(color, m_green_mask, m_green_shift);
            blue = Unpack(color, m_blue_mask, m_blue_shift);

            // A format with no alpha channel reports full opacity rather than zero.
            if(m_alpha_mask == 0) {
                alpha = 0xFF;
            } else {
                alpha = (byte)((color & m_alpha_mask) >> m_alpha_shift);
            }
        }

        #endregion

        #endregion

        #region IComparable implementation

        /// <summary>
        /// Performs a comparison of <strong>this</strong> with
        /// <paramref name="other"/>.
        /// </summary>
        /// <value><see langword="public"/> <see langword="virtual"/>
        /// implementation.</value>
        /// <param name="other">
        /// <para>The <see cref="PixelFormat"/> instance to compare with this
        /// instance.</para>
        /// </param>
        /// <returns>
        /// A signed value indicating the comparative relation of these two
        /// <see cref="PixelFormat"/> values to one another.
        /// </returns>
        /// <remarks>
        /// <para>The sign of the return value, <c>-1</c>, <c>0</c>, or
        /// <c>1</c> respectively means that this instance is less than,
        /// equal to, or greater than <paramref name="other"/>.</para>
        /// <para>Enumerated values are considered equal when their underlying
        /// value is equal.  Enumerated values are considered greater than another
        /// when their underlying value is greater than the underlying value of
        /// the other.</para>
        /// </remarks>
        public override int CompareTo(PixelFormat other) {
            // Packing format only breaks ties that the base comparison leaves at zero, and only
            // against another RGBPixelFormat.
            int result = base.CompareTo(other);
            RGBPixelFormat r = other as RGBPixelFormat;
            if(r != null && result == 0) {
                result = this.PackingFormat.CompareTo(r.PackingFormat);
            }
            return result;
        }

        #endregion

        #region Object implementation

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

            RGBPixelFormat t = (obj as RGBPixelFormat);
            if(t == null) return false;

            // Two RGB formats are equal exactly when their packing formats match; byte count
            // follows from that.
            return t.PackingFormat == this.m_packing_format;
        }

        /// <summary>
        /// Returns hash for this format.
        /// </summary>
        public override int GetHashCode() {
            return this.PackingFormat.GetHashCode();
        }

        /// <summary>
        /// Returns a description of this format.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> containing the
        /// packing format.</returns>
        public override string ToString() {
            return "RGBPixelFormat {" + m_packing_format.ToString() + "}";
        }

        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Serializes this object to <c>SerializationInfo</c>.
        /// </summary>
        /// <param name="info">The target object to which this object
        /// will be serialized.</param>
        /// <param name="context">A serialization stream context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Only the packing format and the base data are written; masks and shifts are not.
            info.AddValue("PackingFormat", (int)m_packing_format);
            base.GetObjectData(info, context);
        }

        #endregion

        #region public properties

        /// <summary>
        /// The <see cref="RGBPackingFormat"/> that
        /// <strong>this</strong> was constructed with.
        /// </summary>
        public RGBPackingFormat PackingFormat {
            get {
                return m_packing_format;
            }
        }

        /// <summary>
        /// Mask describing how the pixel is separated for its red component.
        /// </summary>
        public int RedMask {
            get {
                return (int)m_red_mask;
            }
        }

        /// <summary>
        /// Number of bits the pixel is right-shifted for its red component,
        /// if needed.
        /// </summary>
        public byte RedShift {
            get {
                return m_red_shift;
            }
        }

        /// <summary>
        /// Mask describing how the pixel is separated for its green component.
        /// </summary>
        public int GreenMask {
            get {
                return (int)m_green_mask;
            }
        }

        /// <summary>
        /// Number of bits the pixel is right-shifted for its green component,
        /// if needed.
        /// </summary>
        public byte GreenShift {
            get {
                return m_green_shift;
            }
        }

        /// <summary>
        /// Mask describing how the pixel is separated for its blue component.
        /// </summary>
        public int BlueMask {
            get {
                return (int)m_blue_mask;
            }
        }

        /// <summary>
        /// Number of bits the pixel is right-shifted for its blue component,
        /// if needed.
        /// </summary>
        public byte BlueShift {
            get {
                return m_blue_shift;
            }
        }

        /// <summary>
        /// Mask describing how the pixel is separated for its alpha component,
        /// if present.
        /// </summary>
        public int AlphaMask {
            get {
                return (int)m_alpha_mask;
            }
        }

        /// <summary>
        /// Number of bits the pixel is right-shifted for its alpha component,
        /// if needed.
        /// </summary>
        public byte AlphaShift {
            get {
                return m_alpha_shift;
            }
        }

        #endregion
    }

    #endregion
}
