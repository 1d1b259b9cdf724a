using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Dictionary.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
{
	/// <summary>Manages the display of a point annotation.</summary>
	public class PointAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
	{
		/// <summary>
		/// _AxisSize is not read anywhere in this class.
		/// </summary>
		private const double _HalfRectangeWidth = 1.75;
		private const double _AxisSize = 7.0;

		/// <summary>Initializes a new instance of the <see cref="PointAnnotationGraphic" /> class.</summary>
		/// <param name="annotation">The annotation being managed.</param>
		/// <param name="annotationHandleRadius">The radius of annotation handles in points.</param>
		/// <param name="pixelsPerMM">Pixel to millimeter ratio.</param>
		/// <param name="patientToView">The matrix that transforms patient coordinates to view coordinates.</param>
		/// <param name="patientToVolume">The matrix that transforms patient coordinates to the current volume's coordinates.</param>
		/// <param name="imageToView">Projects image coordinates (2D relative position from 0.0 to 1.0) onto 3D view space.</param>
		/// <param name="slabSampling">Determines method used in computing slab sample.</param>
		/// <param name="projectionMode">Indicates the mode used to combine rendered slabs.</param>
		/// <param name="rescaleSlopeAndIntercept">Provides the RescaleSlope/RescaleIntercept, which may be null</param>
		/// <param name="volumeServices">Provides access to volume slab data.</param>
		/// <param name="volumeDataCookie">
		/// Value that is unique to the contents of the volume texture, so that it can be determined
		/// if the settings and/or volume change when the cross sectional image in a panel is changed
		/// out, - such as with a print film of volumes - and whether a caching DerivedState needs to
		/// be invalidated - see documentation on the <seealso cref="IRenderMprClient.GetVolumeDataCookie" />
		/// </param>
		/// <param name="volumeToPatient">The volume to patient.</param>
		/// <param name="widgetCanBeVisible">Provides whether the widget can be visible</param>
		public PointAnnotationGraphic(IReadOnlyState<PointAnalysis> annotation,
			IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM,
			IReadOnlyState<Matrix44> patientToView,
			IReadOnlyState<Matrix44> patientToVolume, IReadOnlyState<Matrix44> imageToView,
			IReadOnlyState<SlabSampling> slabSampling, IReadOnlyState<ProjectionMode> projectionMode,
			IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept,
			IRenderMprClient volumeServices, IReadOnlyState<int> volumeDataCookie,
			IReadOnlyState<Matrix44> volumeToPatient,
			bool widgetCanBeVisible)
			: base(new PolymorphicReadOnlyStateHolder<Annotation, PointAnalysis>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
		{
			// The constructor checks none of its arguments for null, unlike the overlays.
			_annotation = annotation;
			_imageToView = imageToView;
			_slabSampling = slabSampling;
			_projectionMode = projectionMode;
			_rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
			_volumeServices = volumeServices;
			_volumeDataCookie = volumeDataCookie;
			_volumeToPatient = volumeToPatient;
			_patientToVolume = patientToVolume;
			_widgetCanBeVisible = widgetCanBeVisible;
		}

		/// <summary>Called to set the location where the callout will attach to the widget.</summary>
		/// <value>The callout's attachment location.</value>
		public CalloutAttachmentLocation AttachmentLocation
		{
			// The callout attaches at the top-left. The same value is passed to drawing and to
			// both hit tests so that they agree.
			get
			{
				return CalloutAttachmentLocation.TopLeft;
			}
		}

		/// <summary>Fetches drawing primitives which depict the annotation.</summary>
		/// <remarks>
		/// 	<para>The given drawing primitives will live in patient coordinate space when
		/// passed out.</para>
		/// </remarks>
		/// <param name="textExtents">Obtains extents of localized texts.</param>
		/// <returns>The resulting draw list.</returns>
		public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
		{
			var drawLists = new List<IDrawList>();
			// When the widget cannot be visible, an empty list is returned and the measurement
			// text is never created.
			if (!_widgetCanBeVisible)
			{
				return drawLists;
			}

			// The measurement text is built lazily, on the first visible draw only, and then
			// reused for later draws. The hit tests skip the callout until this has happened.
			if (_pointMeasurementText == null)
			{
				var pointMeasurementDomain = new PointMeasurementDomain(_volumeToPatient, _annotation);

				var measurementData = new MeasurementData(pointMeasurementDomain, _patientToVolume,
					_slabSampling, _projectionMode,
					_volumeServices, _volumeDataCookie);

				_pointMeasurementText = new PointMeasurementText(measurementData, _rescaleSlopeAndIntercept);
			}

			PointAnalysis pointAnalysis = _annotation.Value;

			Matrix44 patientToView = PatientToView.Value;
			Matrix44 imageToView = _imageToView.Value;

			// Project the location into view space
			Vector2 projectedPoint = (Vector2)patientToView.Transform(pointAnalysis.Point);

			// Make a unit length vector along the x-axis of the view.
			// The same magnitude vector in the x-direction of the image space,
			// the image space will come out to a smaller size than the view space.
			// By taking the magnitude of each transformed axis-oriented vector,
			// we will get the right value for box size, since we want a square box.
			var unitVector = new Vector2(_HalfRectangeWidth * 2, 0.0);
			// Transform22 maps the image-space width of 3.5 (twice 1.75) into view space. Its
			// magnitude is used for both sides, so the box stays square under rotation or
			// anisotropic scaling. For example, at a scale of 4 the box is 14 points wide with a
			// half-width of 7.
			var viewPoint = imageToView.Transform22(unitVector);
			var originalBoxSize = new Size2(viewPoint.Magnitude(), viewPoint.Magnitude());
			double unitLength = originalBoxSize.Width / 2d;
			var boxLeftTop = projectedPoint.Subtract(new Vector2(unitLength, unitLength));

			// Vertical and horizontal lines should end, leaving room for measurement text.
			var extendedVector = new Vector2(_HalfRectangeWidth * 5, 0d);
			// The axis ticks reach out to 8.75 image units, which is five half-widths, and they
			// start at the box edge. At a scale of 4 each tick runs from 7 to 35 points out from
			// the centre.
			var newVector = imageToView.Transform22(extendedVector);
			var newUnitLength = newVector.Magnitude();
			// Despite their names, the "Right" point lies to the left and the "Left2" point lies
			// to the right. Each pair is a segment running from the outer end to the box edge.
			var horizontalRightPoint = projectedPoint.Subtract(new Vector2(newUnitLength, 0.0));
			var horizontalLeftPoint = projectedPoint.Subtract(new Vector2(unitLength, 0.0));
			var horizontalLeftPoint2 = projectedPoint.Add(new Vector2(unitLength, 0.0));
			var horizontalRightPoint2 = projectedPoint.Add(new Vector2(newUnitLength, 0.0));
			var verticalTopPoint = projectedPoint.Subtract(new Vector2(0.0, newUnitLength));
			var verticalTopPoint2 = projectedPoint.Subtract(new Vector2(0.0, unitLength));
			var verticalBottomPoint = projectedPoint.Add(new Vector2(0.0, unitLength));
			var verticalBottomPoint2 = projectedPoint.Add(new Vector2(0.0, newUnitLength));

			DrawList mainAnnotationDrawList = new DrawList("PointAnnotationGraphic", Emphasis.Neutral);
			drawLists.Add(mainAnnotationDrawList);

			mainAnnotationDrawList.Add(new HollowRectangle(boxLeftTop, originalBoxSize, AnnotationPen.Value));

			mainAnnotationDrawList.Add(new Line(horizontalRightPoint, horizontalLeftPoint, AnnotationPen.Value));
			mainAnnotationDrawList.Add(new Line(horizontalLeftPoint2, horizontalRightPoint2, AnnotationPen.Value));
			mainAnnotationDrawList.Add(new Line(verticalTopPoint, verticalTopPoint2, AnnotationPen.Value));
			mainAnnotationDrawList.Add(new Line(verticalBottomPoint, verticalBottomPoint2, AnnotationPen.Value));

			// The callout is positioned from the anchor point and the text offset stored on the
			// annotation, and it uses the same patient-to-view matrix as the marker.
			drawLists.AddRange(CalloutGraphicHelper.DrawCallout(textExtents, _pointMeasurementText.Value,
				pointAnalysis.AnchorPoint, pointAnalysis.TextOffset, AnnotationBrush.Value,
				AnnotationFont.Value, calloutHighlighted, patientToView, AttachmentLocation));

			return drawLists;
		}

		/// <summary>
		/// Tests to see if the point passed in falls within the bounding rectangle for this annotation.
		/// </summary>
		/// <param name="textExtents">Obtains extents of localized texts.</param>
		/// <param name="patientToView">The Patient to View transformation matrix.</param>
		/// <param name="pointInView">The point to test in view coordinates.</param>
		/// <returns>True if the point is within the rectangle.</returns>
		public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
		{
			if (!_widgetCanBeVisible)
			{
				return false;
			}
			PointAnalysis pointAnalysis = _annotation.Value;
			Vector2 viewPoint = (Vector2)patientToView.Transform(pointAnalysis.Point);
			// This is a fixed hit box in view points, from -19 to +18 around the point. It does
			// not scale with the drawn box or ticks.
			var bounds = new Bounds2(viewPoint.X - 19, viewPoint.X + 18, viewPoint.Y - 19, viewPoint.Y + 18);
			bool isHitCallout = false;

			// The callout line is tested only after a draw has created the measurement text.
			// Before that, only the fixed box around the point can hit.
			if (_pointMeasurementText != null)
			{
				// Only do hit test with the callout if the client of this class has asynchronized measurement data from _pointMeasurementText -
				// i.e. this is a check to see if the view data was rendered.
				isHitCallout = CalloutGraphicHelper.HitTestCalloutLine(AnnotationFont.Value, _pointMeasurementText.Value, pointAnalysis.AnchorPoint, pointAnalysis.TextOffset,
					pointInView, textExtents, patientToView, AttachmentLocation, 5d);
			}

			// A hit is either the callout line or the box around the point. A 5-point tolerance
			// applies to the callout line, and the box uses zero tolerance.
			return isHitCallout || bounds.Contains(pointInView, 0d);
		}

		#region IAnnotationWithCalloutGraphic Implementation

		/// <summary>
		/// Test to see it the point passed in falls within the text callout.
		/// </summary>
		/// <param name="textExtents">Obtains extents of localized texts.</param>
		/// <param name="patientToView">The Patient to View transformation matrix.</param>
		/// <param name="pointInView">The point to test in view coordinates.</param>
		/// <returns>True if the point is within the text callout.</returns>
		public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
		{
			if (!_widgetCanBeVisible)
			{
				return false;
			}

			// No callout exists until OnDraw has built the measurement text, so nothing can be hit
			// before that.
			if (_pointMeasurementText == null)
			{
				return false;
			}

			PointAnalysis pointAnalysis = _annotation.Value;
			Vector3 anchorPoint = pointAnalysis.AnchorPoint;
			Vector3 textOffset = pointAnalysis.TextOffset;

			return CalloutGraphicHelper.HitTestCallout(_pointMeasurementText.Value, AnnotationFont.Value, anchorPoint, textOffset,
				pointInView, textExtents, patientToView, AttachmentLocation, 5d);
		}

		#endregion

		#region fields

		private readonly IReadOnlyState<PointAnalysis> _annotation;
		private readonly IReadOnlyState<Matrix44> _patientToVolume;
		private readonly IReadOnlyState<Matrix44> _imageToView;
		private PointMeasurementText _pointMeasurementText;
		private readonly IReadOnlyState<SlabSampling> _slabSampling;
		private readonly IReadOnlyState<ProjectionMode> _projectionMode;
		private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
		private readonly IRenderMprClient _volumeServices;
		private readonly IReadOnlyState<int> _volumeDataCookie;
		private readonly IReadOnlyState<Matrix44> _volumeToPatient;
		private bool _widgetCanBeVisible;
		#endregion
	}
}
