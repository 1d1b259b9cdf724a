/*
 * Turns four tool commands (flip horizontally, flip vertically, rotate clockwise, rotate
 * counterclockwise) into a new patient orientation for one frame of reference. When a tool fires,
 * the handler reads the current view-to-patient matrix and builds a rotation of a quarter or half
 * turn about an axis taken from the view but expressed in patient space. It composes that rotation
 * with the current patient orientation and broadcasts the result as a message keyed by the
 * frame-of-reference id. If the view belongs to a link group, a second message asks the linked
 * views to consolidate their state. All three state inputs are read when the event fires, not when
 * the overlay is built.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Tools;
using JetBrains.Annotations;

namespace Valvaren.Hrs.Common.Control
{
    public class FlipRotateOverlay : Overlay
    {
        private readonly IReadOnlyState<ViewLinkId> _viewLinkId;
        private readonly IReadOnlyState<Matrix44> _patientOrientation;
        private readonly IReadOnlyState<Matrix44> _viewToPatient;
        private readonly string _frameOfReferenceId;
        /// <summary>
        /// The base overlay is built from these tools, and each must also be a key in
        /// _RotationDictionary, or OnImperativeEventInternal throws when that tool fires.
        /// </summary>
        private static Tool[] _Tools = new Tool[] 
                       { 
                           CommonTools.FlipHorizontally, 
                           CommonTools.FlipVertically, 
                           CommonTools.RotateClockwise, 
                           CommonTools.RotateCounterclockwise
                       };

        public FlipRotateOverlay(IReadOnlyState<ViewLinkId> viewLinkId, IReadOnlyState<Matrix44> patientOrientation, IReadOnlyState<Matrix44> viewToPatient, string frameOfReferenceId) :
            base(_Tools)
        {
            PreconditionHelper.CheckNotNull(viewLinkId, "viewLinkId");
            PreconditionHelper.CheckNotNull(patientOrientation, "patientOrientation");
            PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PreconditionHelper.CheckNotNull(frameOfReferenceId, "frameOfReferenceId");

            // CheckNotNull above only rejects null, so this check is what stops an empty id.
            if (String.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentException("frameOfReferenceId string may not be empty", "frameOfReferenceId");
            }

            this._viewLinkId = viewLinkId;
            this._patientOrientation = patientOrientation;
            this._viewToPatient = viewToPatient;
            this._frameOfReferenceId = frameOfReferenceId;
        }

        private static readonly Dictionary<Tool, Rotation> _RotationDictionary = 
            new Dictionary<Tool, Rotation> 
            { 
                {CommonTools.FlipHorizontally, Rotation.FlipHorizontal}, 
                {CommonTools.FlipVertically, Rotation.FlipVertical},
                {CommonTools.RotateClockwise, Rotation.Clockwise},
                {CommonTools.RotateCounterclockwise, Rotation.Counterclockwise}
            };

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            // Any tool outside the four mapped ones is rejected here, before any state is read.
            if (!_RotationDictionary.ContainsKey(tool))
            {
                throw new ArgumentException("Unrecognized tool");
            }

            
            // The matrix is read once, so the axis and the composed result all come from the same
            // view state even if the state changes during the call.
            Matrix44 viewToPatient = _viewToPatient.Value;


            double angle;
            Vector3 axis;
            switch (_RotationDictionary[tool])
            {
                // Both quarter turns use the view's look direction in patient space as the axis
                // and differ only in the sign of the angle, +π/2 or −π/2.
                case Rotation.Clockwise:
                    angle = Math.PI / 2;
                    axis = TransformSpaceHelpers.GetViewLook(viewToPatient);
                    break;
                case Rotation.Counterclockwise:
                    angle = -Math.PI / 2;
                    axis = TransformSpaceHelpers.GetViewLook(viewToPatient);
                    break;
                // A half turn about the view's down axis, mapped into patient space, swaps left
                // and right on screen. The vertical flip does the same about the across axis.
                case Rotation.FlipHorizontal:
                    angle = Math.PI;
                    axis = viewToPatient.Transform33(TransformSpaceHelpers.ViewDown);
                    break;
                case Rotation.FlipVertical:
                    angle = Math.PI;
                    axis = viewToPatient.Transform33(TransformSpaceHelpers.ViewAcross);
                    break;
                default:
                    throw new InvalidOperationException("Unknown Rotation type.");
            }

            Quaternion rotationAmount = Quaternion.FromAngleAndAxis(angle, axis);

            Matrix44 newOrientation = Matrix44.FromQuaternion(rotationAmount);
            // The new rotation is applied on the right of the current orientation, and only the
            // rotation elements of the product are kept for the message.
            Matrix44 orientationToSend = _patientOrientation.Value.Multiply(newOrientation).RotationElements();

            MessageBroadcaster.Instance.Broadcast(new SetPatientOrientationMessage(CreateMessageSource(), _frameOfReferenceId, orientationToSend));


            // A non-null group id means the view is linked. Only then is the consolidate message
            // broadcast.
            if (_viewLinkId.Value.UniqueGroupId != null)
            {
                MessageBroadcaster.Instance.Broadcast(new ConsolidateLinkedStateMessage(CreateMessageSource()));
            }
            // Every mapped tool ends here with true, after its orientation has been broadcast.
            return true;
        }
    }
}
