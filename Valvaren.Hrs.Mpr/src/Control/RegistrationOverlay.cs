/*
 * Exposes three registration tools on an overlay and turns their activation into broadcast
 * messages. OnTestImperativeEventInternal decides whether a tool is enabled, and every tool is
 * disabled while triangulation mode is on. OnImperativeEventInternal does not check triangulation
 * mode. Only RegistrationStage and TriangulationMode are registered as inputs; canRegisterAll and
 * isRegistrationAmbiguous are read on demand, each right after broadcasting the message that
 * queries it.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Message;
using System;

namespace Valvaren.Hrs.Mpr.Control
{
    public class RegistrationOverlay : Overlay
    {
        /// <summary>
        /// The tools given to the base class; both handlers throw InvalidOperationException for any
        /// tool not in this set.
        /// </summary>
        private static readonly Tool[] _Tools = new Tool[]
            {
                CommonTools.RegisterAll,
                CommonTools.RemoveAllRegistration,
                CommonTools.RemoveActiveSeriesRegistration
            };

        private readonly IFrameOfReference _frameOfReference;
        private readonly IReadOnlyState<RegistrationStage> _registrationStage;
        private readonly IReadOnlyState<bool> _triangulationMode;
        private readonly IReadOnlyState<bool> _canRegisterAll;
        private readonly IReadOnlyState<bool> _isRegistrationAmbiguous;

        public RegistrationOverlay(IFrameOfReference frameOfReference, IReadOnlyState<RegistrationStage> registrationStage, IReadOnlyState<bool> triangulationMode, IReadOnlyState<bool> canRegisterAll, IReadOnlyState<bool> isRegistrationAmbiguous)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(frameOfReference, "frameOfReference");
            PreconditionHelper.CheckNotNull(registrationStage, "registrationStage");
            PreconditionHelper.CheckNotNull(triangulationMode, "triangulationMode");
            PreconditionHelper.CheckNotNull(canRegisterAll, "canRegisterAll");
            PreconditionHelper.CheckNotNull(isRegistrationAmbiguous, "isRegistrationAmbiguous");

            _frameOfReference = frameOfReference;
            _registrationStage = registrationStage;
            _triangulationMode = triangulationMode;
            _canRegisterAll = canRegisterAll;
            _isRegistrationAmbiguous = isRegistrationAmbiguous;
            
            AcceptInput("RegistrationStage", _registrationStage);
            AcceptInput("TriangulationMode", _triangulationMode);
        }

        protected override bool OnTestImperativeEventInternal(Tool tool)
        {
            if (_triangulationMode.Value)
                return false;

            if (tool == CommonTools.RegisterAll)
            {
                // The answer is taken from _canRegisterAll immediately after this broadcast, so
                // the state must reflect the query by the time Broadcast returns.
                MessageBroadcaster.Instance.Broadcast(new CanRegisterAllMessage(CreateMessageSource()));
                return _canRegisterAll.Value;
            }
            if (tool == CommonTools.RemoveActiveSeriesRegistration)
            {
                // Removing the active series' registration is only enabled at the
                // registered stage.
                return _registrationStage.Value == RegistrationStage.Registered;
            }
            // Removing all registration is enabled at every stage, unless triangulation mode is
            // on.
            if (tool == CommonTools.RemoveAllRegistration)
            {
                return true;
            }
            
            throw new InvalidOperationException("unrecognized tool");
        }

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            if (tool == CommonTools.RegisterAll)
            {
                // Same query-then-read pattern as the test method: an ambiguous registration
                // returns false and no registration messages are sent.
                MessageBroadcaster.Instance.Broadcast(new IsRegistrationAmbiguousMessage(CreateMessageSource()));
                if (_isRegistrationAmbiguous.Value)
                    return false;

                MessageBroadcaster.Instance.Broadcast(new RegisterAllMessage(CreateMessageSource()));
                MessageBroadcaster.Instance.Broadcast(new ConsolidateLinkedStateMessage(CreateMessageSource())); // user expectation: the two series remain linked.
                return true;
            }
            if (tool == CommonTools.RemoveActiveSeriesRegistration)
            {
                // Carries this overlay's frame of reference so the message identifies the active
                // series.
                MessageBroadcaster.Instance.Broadcast(new RemoveActiveSeriesRegistrationMessage(CreateMessageSource(), _frameOfReference));
            }
            else if (tool == CommonTools.RemoveAllRegistration)
            {
                MessageBroadcaster.Instance.Broadcast(new RemoveAllRegistrationMessage(CreateMessageSource()));
            }
            else
            {
                throw new InvalidOperationException("unrecognised tool");
            }
            // Reached only by the two removal branches, because RegisterAll returns earlier and
            // unrecognised tools throw.
            return true;
        }
    }
}
