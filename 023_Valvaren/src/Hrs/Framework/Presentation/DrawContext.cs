/*
 * Draws shapes and text with GDI+ into a pixel buffer owned by the caller, converting WPF pens,
 * brushes and colors to System.Drawing ones on each call. Each drawing method runs up to two
 * passes, chosen by EmphasizeDrawMode and NormalDrawMode. The emphasis pass runs first, in
 * HrsColors.Emphasis and thickened or dilated. The normal pass follows in the caller's color, so
 * the normal stroke lands on top of its halo. Pens and brushes are made per pass and disposed at
 * once; only the Bitmap and Graphics wrapping the buffer live until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Line = System.Windows.Shapes.Line;
using Pen = System.Windows.Media.Pen;

namespace Valvaren.Hrs.Framework.Presentation
{
	/// <summary>
	/// Provides the interface between the user and the underlying drawing API.
	/// <para>
	/// This is a thin veneer of API atop System.Drawing, and its purpose is to
	/// provide a less complicated drawing API as well as to provide isolation in 
	/// case we ever want to go to WPF or some other drawing API.
	/// </para>
	/// </summary>
	public class DrawContext : IDrawContext, IDisposable
	{
		#region Public Properties

		/// <summary>
		/// Every constructor that does not take a smoothing mode passes this value, so such
		/// contexts draw anti-aliased.
		/// </summary>
		public static SmoothingMode SmoothingMode
		{
			get
			{
				// Can make this a user property in the future, if needed
				return SmoothingMode.AntiAlias;
			}
		}

		/// <summary>
		/// Applied to the Graphics in the constructor, so all text from this context uses
		/// grid-fitted anti-aliasing.
		/// </summary>
		public static System.Drawing.Text.TextRenderingHint TextRenderingHint
		{
			get
			{
				// Can make this a user property in the future, if needed
				return System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			}
		}

		#endregion

		#region Draw Mode

		/// <summary>
		/// Neither flag is set by the constructor, so both start false and a new context draws
		/// nothing until a caller turns at least one on; the two are independent and may both be
		/// true.
		/// </summary>
		public bool EmphasizeDrawMode { get; set; }
		public bool NormalDrawMode { get; set; }

		#endregion

		#region Public Methods - Hollow Shape Drawing

		/// <summary>
		/// One is taken off width and height because GDI+ outlines cover one more pixel than the
		/// given size; a 10 by 10 size is drawn as 9 by 9, which touches exactly 10 pixels each
		/// way. Both passes pass true for hasEmphasis, so the emphasis outline is widened by
		/// _EmphasisPenThickness.
		/// </summary>
		public void DrawHollowRectangle(Vector2 topLeft, Size2 size, System.Windows.Media.Pen pen)
		{
			var location = (float)topLeft.X;
			var top = (float)topLeft.Y;
			var width = (float)size.Width - 1;
			var height = (float)size.Height - 1;

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var emphasisPen = GetPen(pen, true, true))
				{
					_graphics.DrawRectangle(emphasisPen, location, top, width, height);
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var normalPen = GetPen(pen, true, false))
				{
					_graphics.DrawRectangle(normalPen, location, top, width, height);
				}
			}
		}

		/// <summary>
		/// The fill uses the same one-pixel reduction as the hollow rectangle, so a filled and a
		/// hollow rectangle of equal size cover the same area.
		/// </summary>
		public void DrawFilledRectangle(Vector2 topLeft, Size2 size, System.Windows.Media.Brush fillBrush)
		{
			var location = (float)topLeft.X;
			var top = (float)topLeft.Y;
			var width = (float)size.Width - 1;
			var height = (float)size.Height - 1;

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var brush = GetBrush(fillBrush, true))
				{
					_graphics.FillRectangle(brush, location, top, width, height);
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var brush = GetBrush(fillBrush, false))
				{
					_graphics.FillRectangle(brush, location, top, width, height);
				}
			}
		}

		/// <summary>
		/// Unlike the other shapes this takes a center and a rotation in radians.
		/// SetGraphicsTransform moves the origin so that an ellipse drawn at (0,0) with the reduced
		/// size is centered on center; size 11 by 11 gives width 10 and a shift of -5, so it spans
		/// center ±5. The transform is reset after each pass so that later calls are not rotated.
		/// </summary>
		public void DrawHollowEllipse(Vector2 center, Size2 size, float angle, System.Windows.Media.Pen pen)
		{
			var width = (float)size.Width - 1;
			var height = (float)size.Height - 1;

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var emphasisPen = GetPen(pen, true, true))
				{
					SetGraphicsTransform(center, angle, size, true);
					_graphics.DrawEllipse(emphasisPen, 0, 0, width, height);
					_graphics.ResetTransform();
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var normalPen = GetPen(pen, true, false))
				{
					SetGraphicsTransform(center, angle, size, true);
					_graphics.DrawEllipse(normalPen, 0, 0, width, height);
					_graphics.ResetTransform();
				}
			}
		}

		/// <summary>
		/// Width and height are used as given here, without the one-pixel reduction of the other
		/// shapes.
		/// </summary>
		public void DrawFilledEllipse(Vector2 topLeft, Size2 size, System.Windows.Media.Brush brush)
		{
			var location = (float)topLeft.X;
			var top = (float)topLeft.Y;
			var width = (float)size.Width;
			var height = (float)size.Height;

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var filledBrush = GetBrush(brush, true))
				{
					_graphics.FillEllipse(filledBrush, location, top, width, height);
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var filledBrush = GetBrush(brush, false))
				{
					_graphics.FillEllipse(filledBrush, location, top, width, height);
				}
			}
		}

		/// <summary>
		/// Public entry point that always draws an open arc; see the private overload for how the
		/// points are built.
		/// </summary>
		public void DrawArc(double startRadians, double endRadians, Vector2 topLeft, Size2 size, System.Windows.Media.Pen pen)
		{
			DrawArc(startRadians, endRadians, topLeft, size, pen, ArcStyle.Open);
		}

		/// <summary>
		/// Draws the ellipse as a full 0 to 2π open arc of line segments through DrawArc, not with
		/// GDI+ DrawEllipse.
		/// </summary>
		public void DrawHollowEllipse(Vector2 topLeft, Size2 size, System.Windows.Media.Pen pen)
		{
			DrawArc(0, (2 * System.Math.PI), topLeft, size, pen, ArcStyle.Open);
		}

		#endregion

		#region Public Methods - Solid Shape Drawing

		/// <summary>
		/// The hasEmphasis flag only affects the emphasis pass, where true adds
		/// _EmphasisPenThickness to the width; the normal pass ignores it.
		/// </summary>
		public void DrawLine(Vector2 startPoint, Vector2 endPoint, System.Windows.Media.Pen pen, bool hasEmphasis)
		{
			var startX = (float)startPoint.X;
			var startY = (float)startPoint.Y;
			var endX = (float)endPoint.X;
			var endY = (float)endPoint.Y;

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var emphasisPen = GetPen(pen, hasEmphasis, true))
				{
					_graphics.DrawLine(emphasisPen, new PointF(startX, startY), new PointF(endX, endY));
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var normalPen = GetPen(pen, hasEmphasis, false))
				{
					_graphics.DrawLine(normalPen, new PointF(startX, startY), new PointF(endX, endY));
				}
			}
		}

		/// <summary>
		/// The points are converted once and shared by both passes; DrawLines joins consecutive
		/// points and does not close the shape.
		/// </summary>
		public void DrawPolyline(IEnumerable<Vector2> points, System.Windows.Media.Pen pen)
		{
			var pointsArray = points.ConvertAll(input => new PointF((float)input.X, (float)input.Y)).ToArray();

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var emphasisPen = GetPen(pen, true, true))
				{
					_graphics.DrawLines(emphasisPen, pointsArray);
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var normalPen = GetPen(pen, true, false))
				{
					_graphics.DrawLines(normalPen, pointsArray);
				}
			}
		}

		/// <summary>
		/// FillPolygon closes the shape from the last point back to the first, so an open list of
		/// points is filled as a closed polygon.
		/// </summary>
		public void DrawFilledPolyline(IEnumerable<Vector2> points, System.Windows.Media.Brush brush)
		{
			var pointsArray = points.ConvertAll(input => new PointF((float)input.X, (float)input.Y)).ToArray();

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var filledBrush = GetBrush(brush, true))
				{
					_graphics.FillPolygon(filledBrush, pointsArray);
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var filledBrush = GetBrush(brush, false))
				{
					_graphics.FillPolygon(filledBrush, pointsArray);
				}
			}
		}

		#endregion

		#region Public Methods - Text Drawing

		/// <summary>
		/// In the emphasis pass the text is drawn four times, shifted one pixel right, left, down
		/// and up, which gives a one-pixel outline in the emphasis color. The normal text is then
		/// drawn once at the original point on top. The font is sized from _pixelsPerMM and
		/// disposed when both passes end.
		/// </summary>
		public void DrawArbitraryText(Vector2 topLeft, FontInfo fontInfo, System.Windows.Media.Brush brush, string text)
		{
			var point = new PointF((float)topLeft.X, (float)topLeft.Y);
			using (var font = DrawnTextHelpers.GetFont(fontInfo, _pixelsPerMM))
			{
				var isEmphasisEnabled = EmphasizeDrawMode;
				if (isEmphasisEnabled)
				{
					using (var filledBrush = GetBrush(brush, true))
					{
						var points = DilatedPoints(point, Dilation.HorizontalCross);
						foreach (var p in points)
						{
							_graphics.DrawString(text, font, filledBrush, p);
						}
					}
				}

				var isNormalEnabled = NormalDrawMode;
				if (isNormalEnabled)
				{
					using (var filledBrush = GetBrush(brush, false))
					{
						_graphics.DrawString(text, font, filledBrush, point);
					}
				}
			}
		}

		/// <summary>
		/// The clip is set to the bounds before drawing and cleared with ResetClip afterwards, so
		/// any clip set before the call is removed rather than restored. Alignment from fontInfo is
		/// applied relative to topLeft.
		/// </summary>
		public void DrawArbitraryText(Vector2 topLeft, Bounds2 clippingBounds, FontInfo fontInfo, System.Windows.Media.Brush brush, string text)
		{
			_graphics.SetClip(new RectangleF((float)clippingBounds.Left, (float)clippingBounds.Top, (float)clippingBounds.Width, (float)clippingBounds.Height));

			var format = ConvertAlignmentToStringFormat(fontInfo.TextAlignment);
			using (var font = DrawnTextHelpers.GetFont(fontInfo, _pixelsPerMM))
			{
				var isEmphasisEnabled = EmphasizeDrawMode;
				if (isEmphasisEnabled)
				{
					var points = DilatedPoints(new PointF((float)topLeft.X, (float)topLeft.Y), Dilation.HorizontalCross);
					using (var filledBrush = GetBrush(brush, true))
					{
						foreach (var p in points)
						{
							_graphics.DrawString(text, font, filledBrush, p, format);
						}
					}
				}

				var isNormalEnabled = NormalDrawMode;
				if (isNormalEnabled)
				{
					using (var filledBrush = GetBrush(brush, false))
					{
						_graphics.DrawString(text, font, filledBrush, new PointF((float)topLeft.X, (float)topLeft.Y), format);
					}
				}
			}

			_graphics.ResetClip();
		}

		/// <summary>
		/// The text origin comes from DrawnTextHelpers.ComputeTextOrigin using this context's text
		/// extents, the bounds and the justification. Clipping to the bounds is optional and, when
		/// used, is cleared afterwards the same way.
		/// </summary>
		public void DrawArbitraryText(Bounds2 bounds, bool clipToBounds, Model.Presentation.JustifyId justification, FontInfo fontInfo, System.Windows.Media.Brush brush, string text)
		{
			var textOrigin = DrawnTextHelpers.ComputeTextOrigin(text, _textExtents, bounds, justification, fontInfo);
			var point = new PointF((float)textOrigin.X, (float)textOrigin.Y);
			if (clipToBounds)
			{
				_graphics.SetClip(new RectangleF((float)bounds.Left, (float)bounds.Top, (float)bounds.Width, (float)bounds.Height));
			}

			var format = ConvertAlignmentToStringFormat(fontInfo.TextAlignment);
			using (var font = DrawnTextHelpers.GetFont(fontInfo, _pixelsPerMM))
			{
				var isEmphasisEnabled = EmphasizeDrawMode;
				if (isEmphasisEnabled)
				{
					var points = DilatedPoints(point, Dilation.HorizontalCross);
					using (var filledBrush = GetBrush(brush, true))
					{
						foreach (var p in points)
						{
							_graphics.DrawString(text, font, filledBrush, p, format);
						}
					}
				}

				var isNormalEnabled = NormalDrawMode;
				if (isNormalEnabled)
				{
					using (var filledBrush = GetBrush(brush, false))
					{
						_graphics.DrawString(text, font, filledBrush, point, format);
					}
				}
			}

			if (clipToBounds)
			{
				_graphics.ResetClip();
			}
		}

		/// <summary>
		/// Only Right and Center are mapped; every other alignment value falls back to Near, left
		/// alignment for left-to-right text.
		/// </summary>
		private static StringFormat ConvertAlignmentToStringFormat(TextAlignment alignment)
		{
			var format = new StringFormat();
			switch (alignment)
			{
				case TextAlignment.Right:
					format.Alignment = StringAlignment.Far;
					break;

				case TextAlignment.Center:
					format.Alignment = StringAlignment.Center;
					break;

				default:
					format.Alignment = StringAlignment.Near;
					break;
			}

			return format;
		}

		#endregion

		#region Private Methods - Extension

		/// <summary>
		/// Returns without drawing when the two angles are equal within Helpers.DoubleEpsilon.
		/// Otherwise it samples the ellipse at fixed steps from the smaller angle, so the direction
		/// of the two arguments does not matter. The Y term is negated so that growing angles run
		/// counterclockwise on screen, where Y points down.
		/// </summary>
		private void DrawArc(double startRadians, double endRadians, Vector2 topLeft, Size2 size, System.Windows.Media.Pen pen, ArcStyle style)
		{
			if (Helpers.IsEqual(startRadians, endRadians, Helpers.DoubleEpsilon))
			{
				return;
			}

			var a = size.Width / 2.0;
			var b = size.Height / 2.0;

			const double whole = 2 * Math.PI;
			// The step shrinks as the ellipse grows, giving roughly one segment per pixel of
			// half-axis sum; size 20 by 10 gives a=10, b=5 and a step of 2π/15, about 0.419
			// radians.
			var stride = whole / (a + b);

			var center = topLeft.Add(new Vector2(a, b));
			// The count rounds up, so the last point can lie up to one step past the larger angle;
			// a π arc at a 2π/15 step needs 7.5 steps, which gives 8 segments and 9 points.
			var arcCount = (int)Math.Ceiling(Math.Abs(endRadians - startRadians) / stride);
			var pointCount = arcCount + 1;
			var pointVectorArray = new Vector2[pointCount];
			var pointFArray = new PointF[pointCount];
			double radians = Math.Min(startRadians, endRadians);
			for (var i = 0; i < pointCount; i++)
			{
				pointVectorArray[i] = center.Add(new Vector2(a * Math.Cos(radians), -b * Math.Sin(radians)));
				pointFArray[i] = new PointF((float)pointVectorArray[i].X, (float)pointVectorArray[i].Y);
				radians += stride;
			}

			var isEmphasisEnabled = EmphasizeDrawMode;
			if (isEmphasisEnabled)
			{
				using (var pen2 = GetPen(pen, true, true))
				{
					switch (style)
					{
						case ArcStyle.Open:
							_graphics.DrawLines(pen2, pointFArray);
							break;

						case ArcStyle.Closed:
							_graphics.DrawPolygon(pen2, pointFArray);
							break;
					}
				}
			}

			var isNormalEnabled = NormalDrawMode;
			if (isNormalEnabled)
			{
				using (var pen2 = GetPen(pen, true, false))
				{
					switch (style)
					{
						case ArcStyle.Open:
							_graphics.DrawLines(pen2, pointFArray);
							break;

						case ArcStyle.Closed:
							_graphics.DrawPolygon(pen2, pointFArray);
							break;
					}
				}
			}
		}

		/// <summary>
		/// The translate, rotate, translate order matters: the rotation turns about center, and the
		/// final shift places the shape's top-left corner so that its middle sits on center. With
		/// outByOne the shift uses size minus one to match the reduced size the callers draw.
		/// </summary>
		private void SetGraphicsTransform(Vector2 center, float angleInRadians, Size2 size, bool outByOne = false)
		{
			_graphics.ResetTransform();
			_graphics.TranslateTransform((float)center.X, (float)center.Y);
			_graphics.RotateTransform((float)Helpers.RadiansToDegrees(angleInRadians)); // at the given center
			if (outByOne)
			{
				_graphics.TranslateTransform((float)(-(size.Width - 1) / 2), (float)(-(size.Height - 1) / 2)); // just the center, please
			}
			else
			{
				_graphics.TranslateTransform((float)(-size.Width / 2), (float)(-size.Height / 2)); // back to the top-left corner
			}
		}

		#endregion

		#region Private Methods - Static Helpers

		/// <summary>
		/// The offsets are one pixel each: HorizontalCross gives the four axis neighbours,
		/// DiagonalCross the four corners, and Full both sets, eight points in total.
		/// </summary>
		private static List<PointF> DilatedPoints(PointF point, Dilation dilation)
		{
			var points = new List<PointF>();
			if (dilation == Dilation.DiagonalCross || dilation == Dilation.Full)
			{
				points.Add(new PointF(point.X + 1, point.Y + 1));
				points.Add(new PointF(point.X - 1, point.Y + 1));
				points.Add(new PointF(point.X + 1, point.Y - 1));
				points.Add(new PointF(point.X - 1, point.Y - 1));
			}
			if (dilation == Dilation.HorizontalCross || dilation == Dilation.Full)
			{
				points.Add(new PointF(point.X + 1, point.Y));
				points.Add(new PointF(point.X - 1, point.Y));
				points.Add(new PointF(point.X, point.Y + 1));
				points.Add(new PointF(point.X, point.Y - 1));
			}

			return points;
		}

		/// <summary>
		/// Channels are copied unchanged, so the alpha of the WPF color carries over.
		/// </summary>
		private static System.Drawing.Color GetColor(System.Windows.Media.Color color)
		{
			return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		/// <summary>
		/// The brush must be a SolidColorBrush, or the cast throws. For the emphasis pass the color
		/// becomes HrsColors.Emphasis with the original alpha, and the width grows by
		/// _EmphasisPenThickness when hasEmphasis is set; a 1-pixel pen becomes 3 pixels. The
		/// caller owns and disposes the pen that is returned.
		/// </summary>
		private static System.Drawing.Pen GetPen(System.Windows.Media.Pen pen, bool hasEmphasis, bool emphasisEnabled)
		{
			// If valid & required, Emphasize the pen thickness
			if (emphasisEnabled)
			{
				// Emphasize the pen color
				var color = HrsColors.Emphasis;
				var pen2 = (SolidColorBrush)pen.Brush;
				color.A = pen2.Color.A;

				var brush = new SolidColorBrush(color);
				pen = new Pen(brush, pen.Thickness + (hasEmphasis ? _EmphasisPenThickness : 0)) {StartLineCap = pen.StartLineCap, EndLineCap = pen.EndLineCap};
			}

			// Return the real drawn pen
			var pen3 = (SolidColorBrush)pen.Brush;
			// Round dash caps shape the ends of each dash the same way for every pen.
			var drawPen = new System.Drawing.Pen(GetColor(pen3.Color), (float)pen.Thickness) {DashCap = DashCap.Round};
			if (pen.DashStyle != DashStyles.Solid)
			{
				drawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				// Dash lengths and the offset are copied as custom numbers; GDI+ scales the
				// pattern by the pen width.
				drawPen.DashPattern = pen.DashStyle.Dashes.Select(d => (float)d).ToArray();
				drawPen.DashOffset = (float)pen.DashStyle.Offset;
			}

			// The cast maps WPF caps to GDI+ caps by their numeric values.
			drawPen.StartCap = (LineCap)pen.StartLineCap;
			drawPen.EndCap = (LineCap)pen.EndLineCap;

			return drawPen;
		}

		/// <summary>
		/// In the emphasis pass the caller's brush is replaced outright, alpha included, by a solid
		/// HrsColors.Emphasis brush. Otherwise the brush must be a SolidColorBrush, or the cast
		/// throws.
		/// </summary>
		private static System.Drawing.Brush GetBrush(System.Windows.Media.Brush brush, bool emphasisEnabled)
		{
			// If required, use the emphasized brush
			if (emphasisEnabled)
			{
				brush = new SolidColorBrush(HrsColors.Emphasis);
			}

			// Return the actual brush to use
			var colorBrush = (SolidColorBrush)brush;
			return new SolidBrush(GetColor(colorBrush.Color));
		}

		#endregion

		#region Implementation Details

		/// <summary>
		/// Specifies dilation to be applied to emphasized draw mode
		/// </summary>
		private enum Dilation
		{
			/// <summary>
			/// Specifies that dilated points are generated horizontally
			/// </summary>
			HorizontalCross,

			/// <summary>
			/// Specifies that dilated points are draw diagonally
			/// </summary>
			DiagonalCross,

			/// <summary>
			/// Specifies that all points are dilated
			/// </summary>
			Full
		}

		#endregion

		#region Construction

		/// <summary>
		/// Uses the static anti-aliased smoothing mode.
		/// </summary>
		public DrawContext(IntPtr bitmapScan0, Int32 width, Int32 height, Int32 stride, System.Drawing.Imaging.PixelFormat pixelFormat, double pixelsPerMM) : this(bitmapScan0, width, height, stride, pixelFormat, pixelsPerMM, SmoothingMode)
		{
		}

		/// <summary>
		/// A context at the standard 96 dots per inch, for drawing that measures no text.
		/// </summary>
		public DrawContext(IntPtr bitmapScan0, Int32 width, Int32 height, Int32 stride, System.Drawing.Imaging.PixelFormat pixelFormat) : this(bitmapScan0, width, height, stride, pixelFormat, 96.0 / 25.4)
		{
		}

		/// <summary>
		/// The Bitmap wraps the memory at bitmapScan0 directly, so drawing writes straight into the
		/// caller's buffer. That buffer must stay valid, and match the stride and pixel format, for
		/// the whole life of this context. The text extents and font sizing both depend on
		/// pixelsPerMM.
		/// </summary>
		public DrawContext(IntPtr bitmapScan0, Int32 width, Int32 height, Int32 stride, System.Drawing.Imaging.PixelFormat pixelFormat, double pixelsPerMM, SmoothingMode smoothingMode)
		{
			_pixelsPerMM = pixelsPerMM;
			_textExtents = TextExtents.Create(pixelsPerMM);

			_bitmap = new Bitmap(width, height, stride, pixelFormat, bitmapScan0);
			_graphics = Graphics.FromImage(_bitmap) ?? throw new InvalidOperationException("The draw context must be constructed with a valid Graphics");
			_graphics.SmoothingMode = smoothingMode;
			_graphics.TextRenderingHint = TextRenderingHint;
		}

		/// <summary>
		/// The finalizer only marks the context disposed, because the bitmap and graphics are
		/// released only by an explicit Dispose.
		/// </summary>
		~DrawContext()
		{
			Dispose(false);
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			// The Dispose() method always does cleanup, never GC
			Dispose(true);

			// Tell the GC not to call the finalizer since we are completely cleaning up already
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The bitmap and graphics are released only when disposing is true; repeat calls do
		/// nothing once _disposed is set.
		/// </summary>
		protected virtual void Dispose(Boolean disposing)
		{
			// Check to see if anything has been disposed
			if (!_disposed)
			{
				if (disposing)
				{
					// dispose managed resources
					if (_bitmap != null)
					{
						_bitmap.Dispose();
						_bitmap = null;
					}
					if (_graphics != null)
					{
						_graphics.Dispose();
						_graphics = null;
					}
				}

				// Remember disposal state
				_disposed = true;
			}
		}

		#endregion

		#region Implementation Details

		/// <summary>
		/// Extra width in pixels that GetPen adds in the emphasis pass when hasEmphasis is true.
		/// </summary>
		private const Double _EmphasisPenThickness = 2.0;

		// Private delegates
		private delegate void SetTransformDelegate(bool outByOne);

		// Private data
		private Bitmap _bitmap;
		/// <summary>
		/// Owned by this context and used by every draw call; it is null after Dispose.
		/// </summary>
		private Graphics _graphics;
		/// <summary>
		/// Pixel density used to size fonts in the text methods.
		/// </summary>
		private Double _pixelsPerMM;
		/// <summary>
		/// Created from _pixelsPerMM; used to measure text when computing justified text origins.
		/// </summary>
		private ITextExtents _textExtents;
		private Boolean _disposed;

		#endregion
	}
}
