/*
 * Shows spine label annotations and lets the user move them by dragging. The generic graphic
 * derives a chain of states from the annotation: the label text from the subclass's GetLabel, the
 * size of that text in the annotation font, the anchor point moved into view space, and a padded
 * box centred on that point. Drawing and hit testing read those values. The disc subclass supplies
 * the text from a table of localized strings. The overlay widget holds the writable annotation
 * state and creates one constrained move tool on first use. When that tool becomes active, it
 * replaces its handles with the four corners of the label's text box, which are rebuilt from the
 * current annotation.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Framework.Control;
using Message = Valvaren.Hrs.Common.Message;
using Valvaren.HrsObjects;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// A <see cref="SpineLabelAnnotationGraphic{TSpineLabel}"/> is an <see cref="IAnnotationWithCalloutGraphic"/> that
    /// displays the text that <see cref="GetLabel"/> returns for the label of a spine annotation.
    /// </summary>
    public abstract class SpineLabelAnnotationGraphic<TSpineLabel> : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
    {
        #region Constants

        /// <summary>
        /// The box is one unit bigger than the text on every side, so it is 2 units wider and 2
        /// units taller than the measured text.
        /// </summary>
        private const int _Padding = 1;

        #endregion

        #region Fields

        /// <summary>
        /// The padded box centred on the anchor. Hit testing uses it for both the annotation and
        /// the callout, and it is also where the callout border is drawn.
        /// </summary>
        private readonly IReadOnlyState<Bounds2> _annotationBoundsInView;
        private readonly IReadOnlyState<Vector2> _locationInView;
        private readonly IReadOnlyState<Size2> _annotationTextExtents;
        private readonly IDerivedState<string> _annotationText;

        #endregion

        #region Constructors

        protected SpineLabelAnnotationGraphic(IReadOnlyState<SpineLabel<TSpineLabel>> annotation,
            IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView, IReadOnlyState<ITextExtents> textExtents)
            : base(new PolymorphicReadOnlyStateHolder<Annotation, SpineLabel<TSpineLabel>>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
        {
            if (annotation == null) throw new ArgumentNullException("annotation");

            // The derived states form a chain: annotation to label text to text size, and
            // annotation to anchor to view location. Both branches then feed
            // _annotationBoundsInView through GetLabelBoundingBox.
            _annotationText = annotation.Derived(a => GetLabel(a.Label));
            _annotationTextExtents = new DerivedArbitraryTextExtents(_annotationText, AnnotationFont, textExtents);
            // The anchor point is passed through PatientToView and then cast to Vector2 for use in
            // view space.
            _locationInView = new DerivedTransformedPoint(annotation.Derived(a => a.AnchorPoint), PatientToView).Derived(v => (Vector2)v);
            _annotationBoundsInView = new DelegateDerivedState<Vector2, Size2, Bounds2>(_locationInView, _annotationTextExtents, GetLabelBoundingBox);
        }

        #endregion

        #region Methods and Properties

        /// <summary>
        /// Gets the text corresponding to label.
        /// </summary>
        protected abstract string GetLabel(TSpineLabel label);

        public CalloutAttachmentLocation AttachmentLocation
        {
            get
            {
                // The callout always attaches at the top-left, whatever the label or its position.
                return CalloutAttachmentLocation.TopLeft;
            }
        }

        /// <summary>
        /// Ignores the textExtents and patientToView arguments and tests against the cached padded
        /// box instead. That box is built from the graphic's own PatientToView and text-extents
        /// states.
        /// </summary>
        public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            var overlappingBounds = _annotationBoundsInView.Value;
            return overlappingBounds.Contains(pointInView, 0);
        }

        public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            // The callout and the annotation use the same box, so a callout hit test gives the
            // same result as an annotation hit test.
            return HitTestAnnotation(textExtents, patientToView, pointInView);
        }

        public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
        {
            var locationInView = _locationInView.Value;
            var textExtentsInView = _annotationTextExtents.Value;

            var drawLists = new List<IDrawList>();
            var drawList = new DrawList("SpineLabelAnnotationGraphic", Emphasis.Low);
            drawLists.Add(drawList);

            // The border goes in a separate high-emphasis list that is added only while the
            // callout is highlighted. The result therefore holds one list or two.
            if (calloutHighlighted)
            {
                var calloutBounds = _annotationBoundsInView.Value;
                var calloutBorderDrawList = new DrawList("CalloutBorder", Emphasis.High);
                calloutBorderDrawList.Add(new HollowRectangle(new Vector2(calloutBounds.Left, calloutBounds.Top), new Size2(calloutBounds.Width, calloutBounds.Height), HrsPens.AnnotationCallout));
                drawLists.Add(calloutBorderDrawList);
            }

            // Moves the text's top-left corner up and left by half its size, so the text is
            // centred on the anchor, the same centre GetLabelBoundingBox uses. For example, an
            // anchor at (100,50) with 40x12 text puts the text at (80,44).
            var textLocationInView = new Vector2(locationInView.X - textExtentsInView.Width / 2, locationInView.Y - textExtentsInView.Height / 2);
            drawList.Add(new UnjustifiedText(textLocationInView, AnnotationFont.Value, AnnotationBrush.Value, _annotationText.Value));
            return drawLists;
        }

        /// <summary>
        /// The arguments are passed to Bounds2 as left, right, top, bottom. For example, an anchor
        /// at (100,50) with 40x12 text gives 79..121 horizontally and 43..57 vertically.
        /// </summary>
        private static Bounds2 GetLabelBoundingBox(Vector2 locationInView, Size2 textExtentsInView)
        {
            var halfTextWidth = textExtentsInView.Width / 2;
            var halfTextHeight = textExtentsInView.Height / 2;
            var editBoxBoundsInView = new Bounds2(locationInView.X - halfTextWidth - _Padding, locationInView.X + halfTextWidth + _Padding,
                                                  locationInView.Y - halfTextHeight - _Padding, locationInView.Y + halfTextHeight + _Padding);
            return editBoxBoundsInView;
        }

        #endregion
    }

    public class DiscSpineLabelAnnotationGraphic : SpineLabelAnnotationGraphic<DiscLabel>
    {
        /// <summary>
        /// Each graphic instance builds its own table mapping disc labels to localized display
        /// strings. Each key appears once, and a label that is not listed has no text.
        /// </summary>
        readonly private Dictionary<DiscLabel,string> _LabelLookup = new Dictionary<DiscLabel,string>
        {
            { DiscLabel.C1C2, Localized.DiscSpineLabelC1_C2 },
            { DiscLabel.C2C3, Localized.DiscSpineLabelC2_C3 },
            { DiscLabel.C3C4, Localized.DiscSpineLabelC3_C4 },
            { DiscLabel.C4C5, Localized.DiscSpineLabelC4_C5 },
            { DiscLabel.C5C6, Localized.DiscSpineLabelC5_C6 },
            { DiscLabel.C6C7, Localized.DiscSpineLabelC6_C7 },
            { DiscLabel.C7T1, Localized.DiscSpineLabelC7_T1 },
            { DiscLabel.T1T2, Localized.DiscSpineLabelT1_T2 },
            { DiscLabel.T2T3, Localized.DiscSpineLabelT2_T3 },
            { DiscLabel.T3T4, Localized.DiscSpineLabelT3_T4 },
            { DiscLabel.T4T5, Localized.DiscSpineLabelT4_T5 },
            { DiscLabel.T5T6, Localized.DiscSpineLabelT5_T6 },
            { DiscLabel.T6T7, Localized.DiscSpineLabelT6_T7 },
            { DiscLabel.T7T8, Localized.DiscSpineLabelT7_T8 },
            { DiscLabel.T8T9, Localized.DiscSpineLabelT8_T9 },
            { DiscLabel.T9T10,Localized.DiscSpineLabelT9_T10 },
            { DiscLabel.T10T11, Localized.DiscSpineLabelT10_T11 },
            { DiscLabel.T11T12, Localized.DiscSpineLabelT11_T12 },
            { DiscLabel.T12L1,  Localized.DiscSpineLabelT12_L1 },
            { DiscLabel.L1L2, Localized.DiscSpineLabelL1_L2 },
            { DiscLabel.L2L3, Localized.DiscSpineLabelL2_L3 },
            { DiscLabel.L3L4, Localized.DiscSpineLabelL3_L4 },
            { DiscLabel.L4L5, Localized.DiscSpineLabelL4_L5 },
            { DiscLabel.L5S1,  Localized.DiscSpineLabelL5_S1 },
            { DiscLabel.L5L6,  Localized.DiscSpineLabelL5_L6 },
            { DiscLabel.L6S1,  Localized.DiscSpineLabelL6_S1 },
        };

        #region Constructors/Destructors

        public DiscSpineLabelAnnotationGraphic(IReadOnlyState<SpineLabel<DiscLabel>> annotation, IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM, IReadOnlyState<Matrix44> patientToView, IReadOnlyState<ITextExtents> textExtents)
            : base(annotation, annotationHandleRadius, pixelsPerMM, patientToView, textExtents)
        {
        }
        #endregion

        protected override string GetLabel(DiscLabel label)
        {
            // The Dictionary indexer throws KeyNotFoundException for any DiscLabel that is not in
            // _LabelLookup.
            return _LabelLookup[label];
        }
    }

    /// <summary>
    /// An <see cref="AnnotationOverlayWidgetBase"/> that can be attached to <see cref="SpineLabelAnnotationGraphic{T}"/>.
    /// </summary>
    public abstract class SpineLabelAnnotationOverlayWidget<TSpineLabel> : AnnotationWithCalloutOverlayWidgetBase
    {
        #region Fields

        /// <summary>
        /// The writable annotation. The Transaction property also hands it out, cast to
        /// IAnnotationTransaction.
        /// </summary>
        private IReadWriteState<SpineLabel<TSpineLabel>> _annotation;

        /// <summary>
        /// Stays null until GetConstrainedMoveSpineLabelAnnotationTool first creates the tool, and
        /// the same instance is reused afterwards.
        /// </summary>
        private ConstrainedMoveSpineLabelAnnotationTool<TSpineLabel> _constrainedMoveSpineLabelAnnotationTool;
        #endregion

        #region Constructors/Destructors

        protected SpineLabelAnnotationOverlayWidget(Guid annotationId, IReadWriteState<SpineLabel<TSpineLabel>> annotation, IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM, IReadOnlyState<Matrix44> patientToView, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<bool> annotationIsViewable, IReadOnlyState<Guid> focusedAnnotationId, IReadOnlyState<ITextExtents> textExtents, ICommonAnnotationState parent)
            : base(annotationId, new PolymorphicReadOnlyStateHolder<Annotation, SpineLabel<TSpineLabel>>(annotation), annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId, textExtents, parent)
        {
            _annotation = annotation;
            AcceptInput("Annotation", _annotation);

            // The widget's own handles start as an empty dictionary. The corner handles used for
            // moving are computed by the move tool when it becomes active.
            var prepHandlesInView = new PrimaryState<Dictionary<int, Vector3>>(new Dictionary<int, Vector3>());
            HandlesInView = prepHandlesInView;
        }

        #endregion

        #region AnnotationWithCalloutOverlayWidgetBase overrides

        /// <summary>
        /// The constrained move tool is the default, so dragging the label moves it as a whole.
        /// </summary>
        public override ITool DefaultTool()
        {
            return GetConstrainedMoveSpineLabelAnnotationTool;
        }

        public override ITool OnHitTest(InputEvent inputEvent, Tool tool)
        {
            var constrainedMoveTool = GetConstrainedMoveSpineLabelAnnotationTool;
            // The same constrained move tool is passed as both the second and the third tool
            // argument of the base hit-test overload, next to the mock handle tool and the delete
            // tool.
            return OnHitTest(MockMoveAnnotationHandlesTool, constrainedMoveTool, constrainedMoveTool, DeleteCompletedAnnotationTool, inputEvent, tool);
        }

        public override IAnnotationTransaction Transaction
        {
            // The state passed to the constructor must also implement IAnnotationTransaction,
            // otherwise this cast throws InvalidCastException.
            get { return (IAnnotationTransaction)_annotation; }
        }

        public IReadWriteState<SpineLabel<TSpineLabel>> AnnotationState
        {
            get { return _annotation; }
        }

        /// <summary>
        /// Computes the four corners of the label's text box, in view space, around the
        /// annotation's anchor.
        /// </summary>
        private class SpineLabelAnnotationCorners<TUSpineLabel> : SimpleDerivedStateCache<Dictionary<int, Vector3>>
        {
            private IReadOnlyState<SpineLabel<TUSpineLabel>> _annotation;
            private IReadOnlyState<Matrix44> _viewToPatient;
            private IReadOnlyState<FontInfo> _fontInfo;
            private IReadOnlyState<ITextExtents> _textExtents;

            public SpineLabelAnnotationCorners(IReadOnlyState<SpineLabel<TUSpineLabel>> annotation,
                                               IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<FontInfo> fontInfo,
                                               IReadOnlyState<ITextExtents> textExtents)
            {
                if (annotation == null) throw new ArgumentNullException("annotation");
                if (viewToPatient == null) throw new ArgumentNullException("viewToPatient");
                if (fontInfo == null) throw new ArgumentNullException("fontInfo");
                if (textExtents == null) throw new ArgumentNullException("textExtents");

                _annotation = annotation;
                _viewToPatient = viewToPatient;
                _fontInfo = fontInfo;
                _textExtents = textExtents;
                AcceptInput("Annotation", _annotation);
                AcceptInput("ViewToPatient", _viewToPatient);
                AcceptInput("TextExtents", _textExtents);
            }

            protected override Dictionary<int, Vector3> DoComputation()
            {
                // Measures the ToString() text of the label value in the given font.
                var labelSize = _textExtents.Value.GetArbitraryTextExtents(_fontInfo.Value, _annotation.Value.Label.ToString());
                var halfWidth = labelSize.Width / 2;
                var halfHeight = labelSize.Height / 2;
                var center = _annotation.Value.AnchorPoint;
                // Inverts viewToPatient on every computation to map the anchor from patient space
                // into view space.
                var centerInView = _viewToPatient.Value.Invert().Transform(center);
                // Keys 0 to 3 go around the box, and their average is the box centre, which is how
                // MoveAnnotationTool.AnnotationCenterInView finds the centre. For example, centre
                // (100,50) and 40x12 text give (120,56), (120,44), (80,44) and (80,56).
                return new Dictionary<int, Vector3>
                {
                    { 0, centerInView + new Vector3(halfWidth, halfHeight, 0) },
                    { 1, centerInView + new Vector3(halfWidth, -halfHeight, 0) },
                    { 2, centerInView + new Vector3(-halfWidth, -halfHeight, 0) },
                    { 3, centerInView + new Vector3(-halfWidth, halfHeight, 0) },
                };
            }
        }

        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            // Requests to move individual handles go to the mock tool, because a spine label has
            // no handles of its own to reshape.
            return MockMoveAnnotationHandlesTool;
        }

        private class ConstrainedMoveSpineLabelAnnotationTool<TUSpineLabel> : ConstrainedMoveAnnotationTool
        {
            private IReadOnlyState<SpineLabel<TUSpineLabel>> _annotation;
            private IReadOnlyState<FontInfo> _fontInfo;
            private IReadOnlyState<ITextExtents> _textExtents;

            public ConstrainedMoveSpineLabelAnnotationTool(SpineLabelAnnotationOverlayWidget<TUSpineLabel> widget,
                                                           IReadOnlyState<SpineLabel<TUSpineLabel>> annotation,
                                                           IReadOnlyState<Matrix44> viewToPatient,
                                                           IReadOnlyState<FontInfo> fontInfo,
                                                           IReadOnlyState<ITextExtents> textExtents,
                                                           Func<MessageSource> messageSourceCreator)
                : base(widget, viewToPatient, new ReadWriteState<Dictionary<int, Vector3>>(new Dictionary<int, Vector3>()), messageSourceCreator)
            {
                if (annotation == null)
                    throw new ArgumentNullException("annotation");
                if (fontInfo == null)
                    throw new ArgumentNullException("fontInfo");
                if (textExtents == null)
                    throw new ArgumentNullException("textExtents");

                _annotation = annotation;
                _fontInfo = fontInfo;
                _textExtents = textExtents;
            }

            public override void OnBeginActive(InputEvent e, Tool tool)
            {
                // The corners have to be set before the base activation runs, so that the centre
                // averaged from HandlesInView reflects the current label rather than an empty set.
                // A new corner cache is created on every activation.
                HandlesInView = new SpineLabelAnnotationCorners<TUSpineLabel>(_annotation, ViewToPatient, _fontInfo,
                                                                              _textExtents);
                base.OnBeginActive(e, tool);
            }
        }

        private ConstrainedMoveSpineLabelAnnotationTool<TSpineLabel> GetConstrainedMoveSpineLabelAnnotationTool
        {
            get
            {
                if (_constrainedMoveSpineLabelAnnotationTool == null)
                {
                    // Built from the base widget's font, text-extents and view-to-patient states,
                    // so the corners are measured the same way as the drawn label.
                    _constrainedMoveSpineLabelAnnotationTool = new ConstrainedMoveSpineLabelAnnotationTool<TSpineLabel>(
                        this, _annotation, ViewToPatient, Graphic.AnnotationFont, TextExtents, MessageSourceCreator);
                }
                return _constrainedMoveSpineLabelAnnotationTool;

            }
        }

        #endregion
    }
}
