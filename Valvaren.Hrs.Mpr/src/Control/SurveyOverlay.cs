/*
 * Offers the single Survey tool and enables it only while triangulation mode is on, the opposite
 * of the registration tools' gate. Activating it broadcasts a SurveyMessage carrying this
 * overlay's frame of reference.
 */
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SurveyOverlay : Overlay
    {
        private static readonly Tool[] _Tools = new Tool[]
            {
                CommonTools.Survey
            };

        private readonly IReadOnlyState<bool> _triangulationMode;
        private readonly IFrameOfReference _frameOfReference;

        public SurveyOverlay(IReadOnlyState<bool> triangulationMode, IFrameOfReference frameOfReference)
            : base(_Tools)
        {
            if (triangulationMode == null)
                throw new ArgumentNullException("triangulationMode");
            if (frameOfReference == null)
                throw new ArgumentNullException("frameOfReference");

            _triangulationMode = triangulationMode;
            _frameOfReference = frameOfReference;

            AcceptInput("TriangulationMode", _triangulationMode);
        }

        protected override bool OnTestImperativeEventInternal(Tool tool)
        {
            // The tool argument is not checked, because Survey is the only tool passed to the base
            // class.
            return _triangulationMode.Value;
        }

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            // Sends the survey request and always reports the event as handled.
            MessageBroadcaster.Instance.Broadcast(new SurveyMessage(CreateMessageSource(), _frameOfReference));
            return true;
        }
    }
}
