using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Accept the message if the message is from a view which
    /// contains a FoR that has been registered
    /// </summary>
    public class RegisteredFrameOfReferenceMessageFilter : IMessageFilter
    {
        /// <summary>
        /// Maps registered frame of reference ids to their registration transforms; only the keys
        /// are used here.
        /// </summary>
        private readonly IReadOnlyState<ImmutableDictionary<String, Matrix44>> _registrationTransforms;

        /// <summary>
        /// Create a filter to accept messages only from views that hava a FoR id
        /// that has been registered.
        /// </summary>
        /// <param name="registrationTransforms">list of FoR's that have been registered</param>
        public RegisteredFrameOfReferenceMessageFilter(IReadOnlyState<ImmutableDictionary<String, Matrix44>> registrationTransforms)
        {
            if (registrationTransforms == null)
                throw new ArgumentNullException(nameof(registrationTransforms));

            _registrationTransforms = registrationTransforms;
        }

        #region IMessageFilter Members

        /// <see cref="IMessageFilter"/>
        public bool AcceptMessage(MessageSource source)
        {
            // A null frame of reference id is rejected before the dictionary lookup, which could
            // not take a null key.
            var frameOfReferenceId = source.FrameOfReferenceId;

            // At this point in time, only 3D view is registered.
            // Don't check for 3D view and return false. because it is more flexible.
            // We only need to check if the foR id has been registed.
            if (frameOfReferenceId == null)
                return false;

            ImmutableDictionary<string, Matrix44> transforms;
            // Only the invalidating form of the state offers TryGetValue; any other state is read
            // through Value.
            IInvalidatingReadOnlyState<ImmutableDictionary<string, Matrix44>> state = _registrationTransforms as IInvalidatingReadOnlyState<ImmutableDictionary<string, Matrix44>>;
            if (state != null)
            {
                // A state that cannot supply its value rejects the message instead of throwing.
                if (!state.TryGetValue(out transforms))
                {
                    return false;
                }
            }
            else
            {
                transforms = _registrationTransforms.Value;
            }

            // The lookup reads Value again, so the dictionary fetched above is not the one tested;
            // when the state cannot supply a value the method has already returned false.
            return _registrationTransforms.Value.ContainsKey(frameOfReferenceId);
        }

        #endregion IMessageFilter Members
    }
}
