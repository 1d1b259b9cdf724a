/*
 * Builds a frozen WPF pen for drawing one annotation, which the cache base recomputes whenever the
 * annotation or the pixels-per-millimetre scale changes. The stroke style is copied from one of
 * two shared template pens, chosen by whether the annotation is temporary. The colour and width
 * come from the annotation itself.
 */
#region Using directives

using System;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Pen = System.Windows.Media.Pen;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedAnnotationPen : SimpleDerivedStateCache<Pen>
	{
		#region Definitions

		private IReadOnlyState<Annotation> _annotation;
		private IReadOnlyState<double> _pixelsPerMM;

		/// <summary>
		/// Fixed factor that, together with pixels per millimetre, turns the annotation thickness
		/// into a pen width in pixels.
		/// </summary>
		private static double _AnnotationPointSize = 0.3514598;

		#endregion

		public DerivedAnnotationPen( IReadOnlyState<Annotation> annotation, IReadOnlyState<double> pixelsPerMM )
		{
			if ( annotation == null )
				throw new ArgumentNullException( "annotation" );

			if ( pixelsPerMM == null )
				throw new ArgumentNullException( "pixelsPerMM" );

			this._annotation = annotation;
			this._pixelsPerMM = pixelsPerMM;

			this.AcceptInput( "Annotation", this._annotation );
			this.AcceptInput( "PixelsPerMM", this._pixelsPerMM );
		}

		protected override Pen DoComputation()
		{
			Annotation annotation = this._annotation.Value;

			// Only the style properties of this template are used; its own brush and thickness are
			// replaced below.
			Pen pen = annotation.Temporary ? HrsPens.AnnotationTemporary : HrsPens.Foreground;
			SolidColorBrush brush = new SolidColorBrush( annotation.Foreground );
			brush.Freeze();

			// Example: thickness 2 at 4 pixels per mm gives 2 × 4 × 0.3514598 ≈ 2.81 pixels.
			float penThickness = ( Single )( annotation.Thickness * this._pixelsPerMM.Value * _AnnotationPointSize );

			Pen derivedPen = new Pen( brush, penThickness )
			{
				DashCap = pen.DashCap,
				DashStyle = pen.DashStyle,
				StartLineCap = pen.StartLineCap,
				EndLineCap = pen.EndLineCap,
				LineJoin = pen.LineJoin,
				MiterLimit = pen.MiterLimit
			};

			// Freezing makes the pen immutable, so the single cached instance can be shared by
			// every render that reads it.
			derivedPen.Freeze();
			return derivedPen;
		}
	}
}
