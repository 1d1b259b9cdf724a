using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.VR.Transform;

namespace Valvaren.Hrs.VR.Control
{
    /// <summary>
    /// An overlay for performing patient orientation scrolling (forward, backward, 
    /// vertical and horizontal), based on mouse activity. The actual rotation 
    /// of the patient point will be delegated to the transform manager.
    /// </summary>
    public class RotateAboutPatientPointOverlay : Overlay
    {
        #region Fields

        // Modes of rotation.
        private enum RotationMode
        {
            /// <summary>
            /// Roll is used when the pointer lies on or outside the arcball circle, Rotate when
            /// inside.
            /// </summary>
            Roll,
            Rotate
        }

        // Fraction of the half view size used as the arcball radius.
        private const double _ArcballRadiusFactor = 0.95;

        // A list of tools that are supported by this overlay.
        private static readonly Tool[] _Tools =
            new[]
                {
                    CommonTools.RotateAboutPatientPoint, 
                    CommonTools.ScrollForwardVerticallyAboutPatientPoint,
                    CommonTools.ScrollBackwardVerticallyAboutPatientPoint,
                    CommonTools.ScrollForwardHorizontallyAboutPatientPoint,
                    CommonTools.ScrollBackwardHorizontallyAboutPatientPoint
                };

        /// <summary>
        /// Only the view transform and orientation captured at drag start are used while dragging,
        /// so the rotation stays relative to where the drag began.
        /// </summary>
        private readonly IReadOnlyState<Matrix44> _viewToPatient;
        private readonly IReadOnlyState<IntegerSize2> _viewDimensions;  
        private readonly IReadOnlyState<Matrix44> _patientOrientation;
        private readonly IReadOnlyState<Vector3> _rotationPointInPatient;
        private readonly IReadOnlyState<Vector3> _volumeCenterInPatient;
        private readonly string _frameOfReferenceId;
        private Matrix44 _initialPatientOrientation;
        private Vector3 _startViewPositionN;
        private Matrix44 _initialViewToPatient;
        private RotationMode _rotationMode;
        /// <summary>
        /// Recomputed at the start of every drag, so a view resize between drags is picked up.
        /// </summary>
        private double _arcballBoundaryRadius;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="RotateAboutPatientPointOverlay"/>
        /// </summary>
        /// <param name="viewToPatient">The view transform</param>
        /// <param name="viewDimensions">Dimensions of the view</param>
        /// <param name="patientOrientation">The patient orientation</param>
        /// <param name="rotationPointInPatient">The rotation point </param>
        /// <param name="volumeCenterInPatient">The volume center </param>
        /// <param name="frameOfReferenceId">The frame of reference id.</param>
        public RotateAboutPatientPointOverlay(
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<IntegerSize2> viewDimensions,
            IReadOnlyState<Matrix44> patientOrientation,
            IReadOnlyState<Vector3> rotationPointInPatient,
            IReadOnlyState<Vector3> volumeCenterInPatient,
            string frameOfReferenceId)
            : base(_Tools)
        {
            if (viewToPatient == null)
            {
                throw new ArgumentNullException("viewToPatient");
            }

            if (viewDimensions == null)
            {
                throw new ArgumentNullException("viewDimensions");
            }

            if (patientOrientation == null)
            {
                throw new ArgumentNullException("patientOrientation");
            }

            if (rotationPointInPatient == null)
            {
                throw new ArgumentNullException("rotationPointInPatient");
            }

            if (volumeCenterInPatient == null)
            {
                throw new ArgumentNullException("volumeCenterInPatient");
            }

            // An empty id is rejected too, though it throws ArgumentNullException for it.
            if (string.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            _viewToPatient = viewToPatient;
            _viewDimensions = viewDimensions;
            _patientOrientation = patientOrientation;
            _rotationPointInPatient = rotationPointInPatient;
            _volumeCenterInPatient = volumeCenterInPatient;
            _frameOfReferenceId = frameOfReferenceId;

            _startViewPositionN = new Vector3();
            _initialViewToPatient = Matrix44.Identity;
            _rotationMode = RotationMode.Roll;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generate a ray and test for collision. If the collision is
        /// successful broadcast a message so that the transform manager should 
        /// perform the rotation.
        /// </summary>
        /// <param name="tool">The tool that was fired.</param>
        /// <returns>
        /// <c>true</c> after completion.
        /// </returns>
        protected override bool OnImperativeEventInternal(Tool tool)
        {
            // Only the four scroll tools are handled here; any other tool, or a rotation that
            // comes out as identity, falls through to the base class.
            if (tool.Id == ToolIds.ScrollForwardVerticallyAboutPatientPoint
                || tool.Id == ToolIds.ScrollBackwardVerticallyAboutPatientPoint
                || tool.Id == ToolIds.ScrollForwardHorizontallyAboutPatientPoint
                || tool.Id == ToolIds.ScrollBackwardHorizontallyAboutPatientPoint)
            {
                // Broadcast new message for when rotation is initiated so we can take action
                // on specific task manager icons provided by the distribution.
                BroadcastRotationInitiatedMessage();

                var axis = new Vector3(1, 0, 0); // default is horizontal scrolling

                // indicate vertical scrolling if appropriate.
                if (tool.Id == ToolIds.ScrollForwardVerticallyAboutPatientPoint
                    || tool.Id == ToolIds.ScrollBackwardVerticallyAboutPatientPoint)
                {
                    // Vertical scrolling turns about the view's negative y axis; horizontal
                    // scrolling turns about the view's x axis.
                    axis = new Vector3(0, -1, 0);
                }

                // Scrolling, in either direction, is seen as being "negative" by our system.
                // We'll indicate this to ourselves in this expression by defining scroll forward
                // and negative, and backward as positive.
                var signum = 1;
                if (tool.Id == ToolIds.ScrollBackwardVerticallyAboutPatientPoint
                    || tool.Id == ToolIds.ScrollBackwardHorizontallyAboutPatientPoint)
                {
                    signum = -1;
                }

                // 20 is a magic number chosen as being "reasonable".
                var magicScale = 20;

                // Multipler by signum in order to determine scrolling forward or back
                var signedMagicScale = magicScale * signum;

                // Multiply the result by 4 and divide by the minimum of the view width and height
                var diff = signedMagicScale * 4.0 / _viewDimensions.Value.Minimum;

                // Create a quaternion representing the desired rotation.
                var quat = Quaternion.FromAngleAndAxis(
                    diff, _viewToPatient.Value.Transform33(axis));

                // Get back a rotation matrix.  
                var rot = Matrix44.FromQuaternion(quat);

                // Ignore an identity rotation.
                if (rot != Matrix44.Identity)
                {
                    // Transform the rotation to a new patient matrix.
                    Matrix44 orient = VRTransformManager.ComputePatientRotationAboutPoint(
                        rot, _rotationPointInPatient.Value, _patientOrientation.Value, _volumeCenterInPatient.Value);

                    // Set the new patient orientation.
                    MessageBroadcaster.Instance.Broadcast(
                        new SetPatientOrientationMessage(
                            CreateMessageSource(),
                            _frameOfReferenceId,
                            orient));
                    // A scroll is applied relative to the current orientation, so repeated presses
                    // accumulate.
                    return true;
                }
            }
            return (base.OnImperativeEventInternal(tool));
        }

        /// <summary>
        /// Called when the user initiates the drag operation.
        /// </summary>
        /// <param name="inputEvent">The <see cref="InputEvent"/> which caused the
        /// operation to begin.</param>
        /// <param name="tool">The tool that was active while this operation occurred</param>
        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);

            // Dragging is supported only for the rotate tool; the scroll tools act only through
            // imperative events.
            if (tool.Id != ToolIds.RotateAboutPatientPoint)
            {
                throw new ArgumentException("Unsupported tool: " + tool.Id);
            }

            // Broadcast new message for when rotation is initiated so we can take action
            // on specific task manager icons provided by the distribution.
            BroadcastRotationInitiatedMessage();

            // The radius must be set before ComputeRotationVector, which divides by it.
            _arcballBoundaryRadius = CalculateArcballRadius();
            _startViewPositionN = ComputeRotationVector(inputEvent.Point, out _rotationMode);
            SetCursor(_rotationMode == RotationMode.Rotate ? "cursor.rotate" : "cursor.roll");

            // We will need to remember the current patient orientation 
            // as we perform rotations about the point.
            _initialPatientOrientation = _patientOrientation.Value;
            _initialViewToPatient = _viewToPatient.Value;
        }

        /// <summary>
        /// Called when the user has been actively dragging the scroll object.
        /// </summary>
        /// <param name="inputEvent">The <see cref="InputEvent"/> which caused the
        /// operation to begin.</param>
        /// <param name="tool">The tool that was active while this operation occurred</param>
        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            base.OnActive(inputEvent, tool);

            if (tool.Id != ToolIds.RotateAboutPatientPoint)
            {
                throw new ArgumentException("Unsupported tool: " + tool.Id);
            }

            RotationMode nextMode;
            // The mode is re-evaluated on every move, so crossing the arcball circle switches
            // between roll and rotate mid-drag and updates the cursor.
            Vector3 vector = ComputeRotationVector(inputEvent.Point, out nextMode);
            if (nextMode != _rotationMode)
            {
                _rotationMode = nextMode;
                SetCursor(_rotationMode == RotationMode.Rotate ? "cursor.rotate" : "cursor.roll");
            }

            var angleRotationMatrix = Matrix44.Identity;
            // The angle is doubled below, so moving the pointer across an angle of θ on the
            // arcball turns the patient by 2θ.
            double angle = _startViewPositionN.AngleInRadians(vector);

            // The axis is computed in view space and mapped with the view transform from drag
            // start, so it does not drift as the orientation changes.
            Vector3 axis = _initialViewToPatient.Transform33(_startViewPositionN.CrossProduct(vector));

            // A zero angle or parallel vectors give no usable axis, so the identity is kept and
            // the initial orientation is re-sent.
            if (angle > 0 && axis.CanNormalize())
            {
                var angleRotationQuat = Quaternion.FromAngleAndAxis(angle * 2, axis);
                angleRotationMatrix = Matrix44.FromQuaternion(angleRotationQuat);
            }

            Matrix44 orient = VRTransformManager.ComputePatientRotationAboutPoint(
                angleRotationMatrix, _rotationPointInPatient.Value, _initialPatientOrientation,
                _volumeCenterInPatient.Value);
            MessageBroadcaster.Instance.Broadcast(
                new SetPatientOrientationMessage(CreateMessageSource(), _frameOfReferenceId, orient));
        }

        /// <summary>
        /// Called when the user the dragging operation is complete.
        /// </summary>
        /// <param name="inputEvent">The <see cref="InputEvent"/> which caused the
        /// operation to begin.</param>
        /// <param name="tool">The tool that was active while this operation occurred</param>
        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);
            SetCursor("cursor.default");
        }

        /// <summary>
        /// Compute a rotation vector about a rotation center, and the mouse coordinates.
        /// </summary>
        private Vector3 ComputeRotationVector(Vector2 mousePosition, out RotationMode rotationMode)
        {
            // Compute the view-space mouse coordinates, x and y [-1,1], with 0 at the center.
            var x = (mousePosition.X - _viewDimensions.Value.Width / 2.0) / _arcballBoundaryRadius;
            var y = (mousePosition.Y - _viewDimensions.Value.Height / 2.0) / _arcballBoundaryRadius;

            // Compute this for determining the rotation mode, and to compute 'z' for rotate mode.
            var x2Plusy2 = x * x + y * y;

            // On or outside the circle only the in-plane direction counts, producing a roll about
            // the view axis.
            if (x2Plusy2 >= 1)
            {
                rotationMode = RotationMode.Roll;
                var vector = new Vector3(x, y, 0);
                return vector.Normalize();
            }

            rotationMode = RotationMode.Rotate;
            // Inside the circle depth grows toward the center, from 0 at the edge to 1 at the
            // middle, and is negated to point into the view.
            var z = 1 - Math.Sqrt(x2Plusy2);
            return new Vector3(x, y, -z);
        }

        /// <summary>
        /// Calculate the arc ball based on the dimensions of the view.
        /// </summary>
        private double CalculateArcballRadius()
        {
            double radius;

            IntegerSize2 viewDimensions = _viewDimensions.Value;
            // Uses the smaller half-dimension so the arcball fits inside the view; 0.95 of it
            // leaves a thin roll band at the edges.
            radius = Math.Min(viewDimensions.Width / 2f, _viewDimensions.Value.Height / 2f);

            return (radius * _ArcballRadiusFactor);
        }

        /// <summary>
        /// Broadcast the rotation has been initiated message.
        /// </summary>
        protected void BroadcastRotationInitiatedMessage()
        {
            MessageBroadcaster.Instance.Broadcast(
                new RotationInitiatedMessage(CreateMessageSource()));
        }

        #endregion
    }
}
