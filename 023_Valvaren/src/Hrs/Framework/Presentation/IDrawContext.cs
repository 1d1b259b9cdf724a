/*
 * Drawing surface that IDrawingPrimitive items render into. It draws rectangles, ellipses, arcs,
 * lines, polylines and text, places them with Vector2 and sizes them with Size2, and styles them
 * with a WPF Pen or Brush. Emphasized and normal drawing are switched by two flags, and the
 * context is disposable.
 */
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Valvaren.Hrs.Framework.Presentation
{
	public interface IDrawContext : IDisposable
	{
		/// <summary>
		/// This flag is separate from NormalDrawMode, so nothing in this contract keeps the two
		/// flags opposite.
		/// </summary>
		bool EmphasizeDrawMode { get; set; }
		bool NormalDrawMode { get; set; }

		// rectangle
		void DrawHollowRectangle(Vector2 topLeft, Size2 size, Pen pen);
		void DrawFilledRectangle(Vector2 topLeft, Size2 size, Brush fillBrush);
		
		// ellipse
		void DrawHollowEllipse(Vector2 center, Size2 size, float angle, Pen pen);
		/// <summary>
		/// The overload without an angle places the ellipse by its top-left corner, while the
		/// angled overload places it by its center.
		/// </summary>
		void DrawHollowEllipse(Vector2 topLeft, Size2 size, Pen pen);
		void DrawFilledEllipse(Vector2 topLeft, Size2 size, Brush brush);
		
		// arcs
		void DrawArc(double startRadians, double endRadians, Vector2 topLeft, Size2 size, Pen pen);

		// lines
		void DrawLine(Vector2 startPoint, Vector2 endPoint, Pen pen, bool hasEmphasis);
		void DrawPolyline(IEnumerable<Vector2> points, Pen pen);
		void DrawFilledPolyline(IEnumerable<Vector2> points, Brush brush);
		
		// text
		void DrawArbitraryText(Vector2 topLeft, FontInfo fontInfo, Brush brush, string text);
		void DrawArbitraryText(Vector2 topLeft, Bounds2 clippingBounds, FontInfo fontInfo, Brush brush, string text);
		/// <summary>
		/// This is the only text overload that takes a justification and a switch for clipping to
		/// the bounds.
		/// </summary>
		void DrawArbitraryText(Bounds2 bounds, bool clipToBounds, JustifyId justification, FontInfo fontInfo, Brush brush, string text);
    }
}
