using System;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Mpr.Transform;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Overlay that supports straightening a series.
    /// </summary>
    public class AlignMprOverlay : Overlay
    {
        #region Fields

        private readonly IReadOnlyState<Matrix44> _patientToView;
        private readonly String _frameOfReferenceId;
        private readonly IReadOnlyState<Matrix44> _patientRotation;
        private readonly IReadOnlyState<Vector3> _intersectionPoint;

        #endregion

        #region Ctors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="patientToView">The patient to view.</param>
        /// <param name="intersectionPoint">The intersection point.</param>
        /// <param name="patientRotation">They patient rotation.</param>
        /// <param name="frameOfReferenceId">The frame of reference identifier.</param>
        public AlignMprOverlay(IReadOnlyState<Matrix44> patientToView, IReadOnlyState<Vector3> intersectionPoint, IReadOnlyState<Matrix44> patientRotation, String frameOfReferenceId)
            : base(_Tools)
        {
            if (patientToView == null)
            {
                throw new ArgumentNullException("patientToView");
            }
            if (intersectionPoint == null)
            {
                throw new ArgumentNullException("intersectionPoint");
            }
            if (patientRotation == null)
            {
                throw new ArgumentNullException("patientRotation");
            }
            // An empty id is rejected as well as a null one. Both raise ArgumentNullException.
            if (String.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            _patientToView = patientToView;
            _intersectionPoint = intersectionPoint;
            _patientRotation = patientRotation;
            _frameOfReferenceId = frameOfReferenceId;

            AcceptInput("PatientToView", _patientToView);
            AcceptInput("PatientRotation", _patientRotation);
            AcceptInput("IntersectionPoint", _intersectionPoint);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Notification that the tool has been activated.
        /// </summary>
        /// <param name="inputEvent">The input event.</param>
        /// <param name="tool">The tool.</param>
        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            // Get the intersection point in view space and convert to a Vector2
            var intersectionPointInViewSpace = _patientToView.Value.Transform(_intersectionPoint.Value);
            Vector2 origin = (Vector2)intersectionPointInViewSpace;

            // The rotation angle is the signed angle between the previous and current mouse
            // positions, each measured from the intersection point in view space.
            Vector2 initialTangentVector = this.PreviousMousePoint.Subtract(origin);
            Vector2 currentTangentVector = inputEvent.Point.Subtract(origin);

            double angle;
            // A mouse point exactly on the origin has a zero vector with no direction, so the
            // angle falls back to 0 rather than failing to normalize.
            if (initialTangentVector.CanNormalize() && currentTangentVector.CanNormalize())
            {
                angle = Vector2.SignedAngleInRadians(initialTangentVector.Normalize(), currentTangentVector.Normalize());
            }
            else
            {
                angle = 0;
            }

            // The rotation is about the intersection point, so that point stays fixed on screen
            // while the series rotates.
            Matrix44 transform = MprTransformManager.ComputePatientRotationAboutPoint(angle, _intersectionPoint.Value, _patientRotation.Value, _patientToView.Value, _intersectionPoint.Value);

            // Indicate that the volume alignment has changed
            MessageBroadcaster.Instance.Broadcast(new VolumeAlignMessage(CreateMessageSource(), _frameOfReferenceId, transform));
            this.SetCursor("cursor.roll");            
        }        

        /// <summary>
        /// Notifies the overlay that the overlay is no longer active
        /// </summary>
        /// <param name="inputEvent">The input event.</param>
        /// <param name="tool">The tool.</param>
        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            // The pointer returns to where the drag began before the cursor is shown again.
            this.MoveMouse(InitialClickPoint);
            ShowCursor();
            base.OnEndActive(inputEvent, tool);
        }
        #endregion

        #region Data

        /// <summary>
        /// The tools supported by this overlay.
        /// </summary>
        private static Tool[] _Tools = 
        { 
            CommonTools.AlignMpr, 
        };

        #endregion
    }
}
