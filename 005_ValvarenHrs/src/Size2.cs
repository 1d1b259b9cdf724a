/*
 * Holds a non-negative width and height that serialize through a DataContract and keep unknown
 * members for round-tripping. It offers area, center, min/max side, aspect-ratio cropping and
 * tolerant comparison, and converts implicitly to a WPF Size.
 */
using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs
{
	[DataContract(
		 Name = "Size2"
		 , Namespace = HrsNamespaces.Contracts)]
	public struct Size2 : IEquatable<Size2>,
			IExtensibleDataObject
	{
		[DataMember(Name = "Width")]
		private double _width;
		[DataMember(Name = "Height")]
		private double _height;

		private ExtensionDataObject _extensionDataObject;

		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
		public Size2(double width, double height)
		{
			// A default Size2 skips this check and is 0 by 0, so IsEmpty is true.
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Size2: Invalid height or width");
			}
			_width = width;
			_height = height;
			// Assigned explicitly because a struct constructor must set every field.
			_extensionDataObject = null;
		}

		public double Width
		{
			get
			{
				return _width;
			}
		}

		public double Height
		{
			get
			{
				return _height;
			}
		}

		public double Minimum
		{
			get
			{
				return Math.Min(_height, _width);
			}
		}

		public double Maximum
		{
			get
			{
				return Math.Max(_height, _width);
			}
		}

		public bool IsEmpty
		{
			get
			{
				return (_height == 0) && (_width == 0);
			}
		}

		public double Area()
		{
			return _width * _height;
		}

		public Vector2 Center()
		{
			return new Vector2(_width * 0.5d, _height * 0.5d);
		}

		/// <summary>
		/// Returns the maximal subset of this size that has the desired proportions.                
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String,System.String)")]
		public Size2 MaximalSubset(double desiredRatioOfHeightToWidth)
		{
			if (desiredRatioOfHeightToWidth.IsEqual(0d, double.Epsilon))
			{
				throw new ArgumentException("Size2.MaximumalSubset: Invalid proportions: " + desiredRatioOfHeightToWidth, "desiredRatioOfHeightToWidth");
			}
			// With a zero width this divides by zero, so the ratio becomes infinite or NaN rather
			// than throwing.
			var ratioOfHeightToWidth = Height / Width;
			// For a 4-wide, 2-high size and a ratio of 1: 0.5 < 1, so the width is cut to 2 / 1 =
			// 2, giving 2 by 2. For a 2-wide, 4-high size, 2 is not less than 1, so the height
			// becomes 2 * 1 = 2.
			if (ratioOfHeightToWidth < desiredRatioOfHeightToWidth)
			{
				var newWidth = Height / desiredRatioOfHeightToWidth;
				return new Size2(newWidth, Height);
			}
			else
			{
				// With a negative ratio the new height is negative, so the constructor throws
				// ArgumentException.
				var newHeight = Width * desiredRatioOfHeightToWidth;
				return new Size2(Width, newHeight);
			}
		}

		public override bool Equals(object obj)
		{
			return (obj is Size2) && Equals((Size2)obj);
		}

		public bool Equals(Size2 other)
		{
			// double.Equals treats two NaN values as equal, while == below uses the numeric
			// operator, under which NaN never equals itself.
			return (_height.Equals(other._height) && (_width.Equals(other._width)));
		}

		public bool Equals(Size2 other, double tolerance)
		{
			return (Width.IsEqual(other.Width, tolerance) && Height.IsEqual(other.Height, tolerance));
		}

		/// <summary>
		/// The same width and height as a WPF size.
		/// </summary>
		public static implicit operator System.Windows.Size(Size2 size)
		{
			return new System.Windows.Size(size.Width, size.Height);
		}

		public static bool operator !=(Size2 lhs, Size2 rhs)
		{
			return (lhs._width != rhs._width) || (lhs._height != rhs._height);
		}

		public static bool operator ==(Size2 lhs, Size2 rhs)
		{
			return (lhs._width == rhs._width) && (lhs._height == rhs._height);
		}

		public override string ToString()
		{
			return "Size2(" + _width + "," + _height + ")";
		}

		public override int GetHashCode()
		{
			// Width and height get different weights, so swapping them usually changes the hash.
			return 13 + (17 * _height.GetHashCode()) + (19 * _width.GetHashCode());
		}

		public ExtensionDataObject ExtensionData
		{
			get { return _extensionDataObject; }
			// Filled by the DataContract serializer with members this type does not declare, so
			// they survive a later serialization.
			set { _extensionDataObject = value; }
		}
	}
}
