/*
 * Holds the culture, flow direction, typeface, em size and text alignment used to format text, as
 * an immutable value compared by value. The constructor rejects a null culture or typeface, but
 * default(FontInfo) still carries nulls, so Equals and GetHashCode handle that case separately; ==
 * and != delegate to Equals.
 */
namespace Valvaren.Hrs.Framework.Primitives.Presentation
	{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Globalization;
	using System.Windows.Media.TextFormatting;

	/// <summary>
	/// Summary description for FontInfo.
	/// </summary>
	public struct FontInfo
		{
		private CultureInfo _culture;
		private FlowDirection _flowDirection;
		private Typeface _typeface;
		private double _emSize;
		private TextAlignment _textAlignment;

		public FontInfo(CultureInfo culture, FlowDirection flowDirection, Typeface typeface, double emSize,
			TextAlignment textAlignment)
			{
			if( culture == null )
				{
				throw new ArgumentNullException("culture");
				}

			if( typeface == null )
				{
				throw new ArgumentNullException("typeface");
				}

			// Zero is accepted, and so is NaN, since NaN < 0.0 is false.
			if( emSize < 0.0 )
				{
				throw new ArgumentOutOfRangeException("emSize");
				}

			_culture = culture;
			_flowDirection = flowDirection;
			_typeface = typeface;
			_emSize = emSize;
			_textAlignment = textAlignment;
			}

		public CultureInfo Culture
			{
			get { return _culture; }
			}

		public FlowDirection FlowDirection
			{
			get { return _flowDirection; }
			}

		public Typeface Typeface
			{
			get { return _typeface; }
			}

		public Double EmSize
			{
			get { return _emSize; }
			}

		public TextAlignment TextAlignment
			{
			get { return _textAlignment; }
			}

		public override bool Equals(object obj)
			{
			if( ! (obj is FontInfo) )
				{
				return false;
				}

			FontInfo f = (FontInfo) obj;

			// With both references set, all five values must match.
			if( this.Culture != null && this.Typeface != null )
				{
				return (((this.Culture.Equals( f.Culture )) && (this.FlowDirection.Equals( f.FlowDirection ))) &&
					(this.Typeface.Equals( f.Typeface ))) && (this.EmSize.Equals( f.EmSize ) &&
					this.TextAlignment.Equals( f.TextAlignment ));
				}
			else if( (f.Culture == null) && (this.FlowDirection.Equals( f.FlowDirection )) && (f.Typeface == null) )
				{
				// Reached when this instance lacks a culture or typeface, as default(FontInfo)
				// does; it then equals another only if that one has both null and the same flow
				// direction, size and alignment.
				return (this.EmSize.Equals( f.EmSize ) && this.TextAlignment.Equals( f.TextAlignment ));
				}

			return false;
			}

		public static bool operator ==(FontInfo left, FontInfo right)
			{
			return left.Equals( right );
			}

		public static bool operator !=(FontInfo left, FontInfo right)
			{
			return !left.Equals( right );
			}

		public override int GetHashCode()
			{
			// Culture and typeface are added only when both are set, mirroring Equals, so equal
			// values hash alike; for default(FontInfo), with zero enums and size 0.0, this gives
			// 13.
			int hashCode = 13 + 17 * ((int) this.FlowDirection) + 19 * this.EmSize.GetHashCode() + 23 * ((int) this.TextAlignment);

			if( this.Culture != null && this.Typeface != null )
				{
				hashCode += 29 * this.Culture.GetHashCode() + 31 * this.Typeface.GetHashCode();
				}

			return hashCode;
			}
		}
	}
