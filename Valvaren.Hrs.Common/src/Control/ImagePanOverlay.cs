/*
 * Pans the image while the ImagePan tool is dragged. Starting the drag records the current pan and
 * sensitivity. Each later move adds its drag delta to a running total and maps that total from
 * view to image space. It then rotates the total by the view rotation, scales it, and broadcasts
 * the start pan plus that amount as a SetImagePanMessage. The cursor is hidden during the drag and
 * the mouse is moved back to InitialClickPoint after each broadcast.
 */
namespace Valvaren.Hrs.Common.Control
{
    using Valvaren.Hrs.Common.Message;
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Message;
    using System;

    public class ImagePanOverlay : Overlay
    {
        /// <summary>
        /// All four states are required; a null one throws ArgumentNullException.
        /// </summary>
        public ImagePanOverlay(IReadOnlyState<Vector3> imagePan, IReadOnlyState<double> panSensitivity, IReadOnlyState<double> viewRotation, IReadOnlyState<Matrix44> viewToImage)
            : base(_Tools)
        {
            if (imagePan == null)
            {
                throw new ArgumentNullException(nameof(imagePan));
            }
            if (panSensitivity == null)
            {
                throw new ArgumentNullException(nameof(panSensitivity));
            }
            if (viewRotation == null)
            {
                throw new ArgumentNullException(nameof(viewRotation));
            }
            if (viewToImage == null)
            {
                throw new ArgumentNullException(nameof(viewToImage));
            }

            _imagePan = imagePan;
            _panSensitivity = panSensitivity;
            _viewRotation = viewRotation;
            _viewToImage = viewToImage;
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);

            // Sensitivity is sampled once per drag, so a change takes effect only on the next
            // drag.
            _multiplier = _panSensitivity.Value;

            // Only the x and y of the stored pan are kept as the starting point.
            _panStartVector = (Vector2)_imagePan.Value;
            _cumulativeMouseDrags = new Vector2();

            MoveMouse(InitialClickPoint);
        }

        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            var dragDelta = DragDelta;
            // Moves below SingleEpsilon on both axes are ignored, with no message sent and no
            // mouse move.
            if (Math.Abs(dragDelta.X) < Valvaren.Hrs.Helpers.SingleEpsilon && Math.Abs(DragDelta.Y) < Valvaren.Hrs.Helpers.SingleEpsilon)
            {
                return;
            }
            _cumulativeMouseDrags += DragDelta;

            Matrix44 viewToImage = _viewToImage.Value;
            // Transform33 treats the drag as a displacement, without translation.
            Vector3 deltaInImage = viewToImage.Transform33((Vector3)_cumulativeMouseDrags);
            deltaInImage = Matrix44.RotateZ(_viewRotation.Value).Transform33(deltaInImage);

            // The pan is absolute, not incremental, so each message carries the full pan. Example:
            // start (5,5), total mapped drag (10,0) and multiplier 0.5 give (10,5).
            Vector2 newImagePan = _panStartVector + ((Vector2)deltaInImage).ScalarMultiply(_multiplier);

            MessageBroadcaster.Instance.Broadcast<SetImagePanMessage>(new SetImagePanMessage(CreateMessageSource(), newImagePan));

            HideCursor();
            MoveMouse(InitialClickPoint);
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            // Returns the mouse and restores the cursor before the base ends the active state.
            MoveMouse(InitialClickPoint);
            ShowCursor();
            base.OnEndActive(inputEvent, tool);
        }
        private Vector2 _panStartVector;
        private Vector2 _cumulativeMouseDrags;

        private readonly IReadOnlyState<Vector3> _imagePan;
        private readonly IReadOnlyState<double> _panSensitivity;
        private readonly IReadOnlyState<double> _viewRotation;
        private readonly IReadOnlyState<Matrix44> _viewToImage;

        /// <summary>
        /// Used until the first drag samples the sensitivity.
        /// </summary>
        private double _multiplier = 1;
        
        /// <summary>
        /// One static tool list is shared by all instances and passed to the base constructor.
        /// </summary>
        private static readonly Tool[] _Tools = new[] { CommonTools.ImagePan };
    }
}
