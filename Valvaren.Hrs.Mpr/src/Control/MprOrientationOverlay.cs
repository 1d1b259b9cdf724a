namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using Framework.Control;
    using Framework.Message;
    using Common.Control;
    using Common.Message;
    using DomainObjects;
    using Framework.Services;

    /// <summary>
    /// MPR orientation class. Same as canvas pan except will revert to initial orientation instead of identity.
    /// </summary>
    public class MprOrientationOverlay : Overlay
    {
        #region Fields

        /// <summary>
        /// Static and shared by every instance; this overlay reacts only to ResetOrientation.
        /// </summary>
        private static Tool[] _Tools = new Tool[]
        {
            CommonTools.ResetOrientation
        };

        private readonly IReadOnlyState<ViewLinkId> _viewLinkId;

        private readonly IReadOnlyState<bool> _isLinked;

        private readonly IFrameOfReference _frameOfReference;

        #endregion
        #region Construction

        /// <summary>       
        /// Initializes a new instance of the <see cref="MprOrientationOverlay"/> class. 
        /// </summary>
        public MprOrientationOverlay(IReadOnlyState<ViewLinkId> viewLinkId, IReadOnlyState<bool> isLinked, IFrameOfReference frameOfReference)
            : base(_Tools)
        {
            if (viewLinkId == null)
            {
                throw new ArgumentNullException("viewLinkId");
            }

            if (isLinked == null)
            {
                throw new ArgumentNullException("isLinked");
            }

            if (frameOfReference == null)
            {
                throw new ArgumentNullException("frameOfReference");
            }

            _viewLinkId = viewLinkId;
            _isLinked = isLinked;
            _frameOfReference = frameOfReference;
        }

        #endregion
        #region Protected API
        /// <summary>
        /// Handles the ResetOrientation tool
        /// </summary>
        protected override bool OnImperativeEventInternal(Tool tool)
        {
            if (tool == CommonTools.ResetOrientation)
            {
                // Without an MPR license the tool is still consumed (returns true) but changes
                // nothing.
                if (ApplicationServices.Instance.Licenses.HasMprLicense)
                {
                    // reset orientation to match MPR volume before canvas zoom and pan code
                    ResetOrientation();
                }
            }
            else
            {
                // Any tool other than the one registered in _Tools is a wiring error and fails
                // loudly.
                throw new ArgumentException("Unsupported tool: " + tool.Id);
            }

            return true;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Convenience function for resetting both MPR zoom/pan and MPR orientation.
        /// </summary>
        private void ResetOrientation()
        {
            // reset world transformation to match MPR volume before canvas zoom and pan code
            MessageBroadcaster.Instance.Broadcast(new ResetViewMessage(CreateMessageSource(), _frameOfReference.ID));
            // A group ID alone is not enough; the view must also currently be linked, otherwise
            // the reset stays local to this frame of reference.
            if (_viewLinkId.Value.UniqueGroupId.HasValue && _isLinked.Value)
            {
                // Done after the reset notification to ensure that future received reset messages are after the link has been consolidated
                // (i.e. those initiated by adjusting both MPR resets and mouse resetting one or potentially more volumes before its message is processed).
                MessageBroadcaster.Instance.Broadcast(new ConsolidateLinkedStateMessage(CreateMessageSource()));
            }
        }

        #endregion
    }
}
