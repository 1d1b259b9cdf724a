/*
 * Moves an annotation as the mouse is dragged. When the drag starts, it records the offset from
 * the click to the annotation centre, which is the average of the handle points in view space, and
 * marks the widget as being edited. On each move it works out where the centre should now be and
 * takes the difference from the current centre. Subclasses can constrain that difference, and the
 * result is mapped into patient space and broadcast as a MoveAnnotationMessage rather than written
 * to the annotation here. OnBeginActive must run before OnActive, because the offset is set there.
 */
using System;
using System.Collections.Generic;

using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.HrsObjects;

namespace Valvaren.Hrs.Common.Control.Tools
{
    /// <summary>
    /// A <see cref="MoveAnnotationTool"/> is a <see cref="Tool"/> that uses the dragging of the mouse to change the position of
    /// a particular annotation.
    /// </summary>
    public class MoveAnnotationTool : ToolBase
    {
        #region Fields

        private IReadOnlyState<Matrix44> _viewToPatient;
        private IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;
        /// <summary>
        /// Set in OnBeginActive and added to each later pointer position, so the point that was
        /// grabbed keeps its position relative to the centre throughout the drag.
        /// </summary>
        private Vector2 _clickToAnnotationCenterOffsetInView;

        private IAnnotationOverlayWidget _widget;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveAnnotationTool"/> class.
        /// </summary>
        public MoveAnnotationTool(IAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView, Func<MessageSource> messageSourceCreator)
            : base(messageSourceCreator)
        {
            _viewToPatient = viewToPatient;
            _handlesInView = handlesInView;
            Widget = widget;
        }

        #endregion

        #region Methods and Properties

        public IAnnotationOverlayWidget Widget
        {
            get { return _widget; }
            private set { _widget = value; }
        }

        public IReadOnlyState<Matrix44> ViewToPatient
        {
            get { return _viewToPatient; }
        }

        /// <summary>
        /// Gets the annotation center in the view.
        /// </summary>
        protected virtual Vector2 AnnotationCenterInView
        {
            get 
            {
                // Averages the handles, using only their x and y. For example, (120,56), (120,44),
                // (80,44) and (80,56) sum to (400,200), and multiplying by 0.25 gives (100,50).
                // With no handles, i stays 0 and 1.0/i is floating-point infinity rather than an
                // exception.
                var point = new Vector2();
                var i = 0;
                foreach (var handleInView in HandlesInView.Value.Values)
                {
                    i++;
                    point = point.Add((Vector2)handleInView);
                }
                return point.ScalarMultiply(1.0/i);
            }
        }

        /// <summary>
        /// Gets or sets the annotation handles in the view.
        /// </summary>
        protected IReadOnlyState<Dictionary<int, Vector3>> HandlesInView
        {
            get { return _handlesInView; }
            set { _handlesInView = value; }
        }

        // Tool

        public override void OnBeginActive(Framework.Control.InputEvent inputEvent, Framework.Control.Tool tool)
        {
            if (inputEvent == null) throw new ArgumentNullException("inputEvent");

            var annotationCenterInView = AnnotationCenterInView;
            // For example, a centre at (100,50) and a click at (110,55) give an offset of
            // (-10,-5).
            _clickToAnnotationCenterOffsetInView = annotationCenterInView - inputEvent.Point;
            Widget.BeingEdited = true;
        }

        public override void OnActive(Framework.Control.InputEvent inputEvent, Framework.Control.Tool tool)
        {
            if (inputEvent == null) throw new ArgumentNullException("inputEvent");

            // Continuing the example, a pointer at (130,60) puts the new centre at (120,55). The
            // delta is measured from the current handle centre, not from where the drag started.
            var newAnnotationCenterInView = inputEvent.Point + _clickToAnnotationCenterOffsetInView;
            var annotationCenterDeltaInView = newAnnotationCenterInView - AnnotationCenterInView;
            var constrainedAnnotationCenterDeltaInView = ConstrainToData(annotationCenterDeltaInView);

            // Sends no message when the delta is zero, either because the pointer has not moved or
            // because ConstrainToData cancelled the move.
            if (constrainedAnnotationCenterDeltaInView.Magnitude() != 0)
            {
                // Transform33 maps the delta using only the 3x3 part of the matrix, because a
                // displacement must not pick up the translation. Despite its name, this variable
                // holds a patient-space delta, not a position.
                var center = _viewToPatient.Value.Transform33(new Vector3(constrainedAnnotationCenterDeltaInView, 0));
                // The message carries the annotation id and that patient-space delta, with a new
                // message source created for every move.
                MessageBroadcaster.Instance.Broadcast(new MoveAnnotationMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, center));
            }
        }

        public override void OnEndActive(Framework.Control.InputEvent inputEvent, Framework.Control.Tool tool)
        {
            // The base end-of-drag handling runs first, and only then is the widget's editing flag
            // cleared.
            base.OnEndActive(inputEvent, tool);
            Widget.BeingEdited = false;
        }

        // MoveAnnotationTool

        /// <summary>
        /// Constrain a drag in view space to stay within parent data lookup bounds
        /// </summary>
        /// <param name="delta">The initial delta</param>
        /// <returns>The constrained delta</returns>
        protected virtual Vector2 ConstrainToData(Vector2 delta)
        {
            // By default the delta is returned unchanged, and subclasses override this method to
            // keep drags within their data.
            return delta;
        }
        #endregion
    }
}
