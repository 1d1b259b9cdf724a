using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Valvaren.Hrs.Framework.Detail;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    ///     Base class for implementing <see cref="IDerivedState" /> objects that are dependent on a number
    ///     of inputs. Listens for <see cref="PropertyChangedEventArgs" /> events and raises a change event.
    /// </summary>
    public abstract class DerivedStateInputs : TimedState
    {
        /// <summary>
        ///     Map from input name to input object.
        /// </summary>
        private readonly Dictionary<string, InputState> _inputCollection = new Dictionary<string, InputState>();

        /// <summary>
        ///     Handles weak events.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();

        /// <summary>
        ///     The event handler for input property changed events.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _inputChanged;

        /// <summary>
        ///     Lock object.
        /// </summary>
        private object _lockObject = new object();

        /// <summary>
        ///     Constructor.
        /// </summary>
        protected internal DerivedStateInputs()
        {
            // Cached in a field so the same delegate instance is passed to both AddListener and
            // RemoveListener; a fresh method-group conversion each time would be a different
            // delegate.
            _inputChanged = OnInputChanged;
        }

        /// <summary>
        ///     Enumerator for an immutable list of input state objects for this node.
        /// </summary>
        public IEnumerable<Reference<IState>> Inputs
        {
            get
            {
                lock (_lockObject)
                {
                    // A snapshot is built under the lock so callers can enumerate while inputs are
                    // added or removed. Inputs already collected yield a Reference to null.
                    return _inputCollection.Values.Select(i => new Reference<IState>(i.State)).ToList();
                }
            }
        }

        /// <summary>
        ///     Called when one of the inputs has changed.
        /// </summary>
        protected abstract void OnInputChanged();

        /// <summary>
        ///     Called by derived types to indicate that an input is in use.
        /// </summary>
        /// <param name="name">The name of the input.</param>
        /// <param name="input">The state object to use as an input.</param>
        protected void AcceptInput(string name, IState input)
        {
            lock (_lockObject)
            {
                // Checked inside the lock, before anything is stored, so a failed call leaves the
                // collection and listeners unchanged.
                if (input == null) throw new System.ArgumentNullException("input");
                // Names must be unique; adding the same name twice is an error, not a replacement.
                if (_inputCollection.Keys.Contains(name)) throw new System.ArgumentException("An input with the name " + name + " has already been accepted", "name");
                _inputCollection.Add(name, new InputState(input));
                // The listener is weak, so this node does not keep the input alive.
                _eventListeners.AddListener(input, _inputChanged);
            }
        }

        /// <summary>
        ///     Called to stop using an input to this derived state.
        /// </summary>
        /// <param name="name">The name specified to AcceptInput.</param>
        /// <returns>True if removed, false if not.</returns>
        /// <remarks>
        ///     Useful for derived states that may produce either a good value or one of a number of alternative data sources.
        ///     If an input is accepted then removed then there is no record of that fact as far as this base type is concerned.
        /// </remarks>
        protected bool RemoveInput(string name)
        {
            lock (_lockObject)
            {
                InputState inputState;
                if (_inputCollection.TryGetValue(name, out inputState))
                {
                    IState input = inputState.State;
                    // If the input has already been collected, its weak listener has nothing to
                    // detach, so only the entry is removed.
                    if (input != null) _eventListeners.RemoveListener(input, _inputChanged);
                    _inputCollection.Remove(name);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        ///     Sums the estimated update times from all the inputs.
        /// </summary>
        /// <param name="resolution">The resolution at which the state will be updated in part or whole.</param>
        /// <returns>The summed input update times in milliseconds.</returns>
        protected double GetInputEstimatedUpdateTime(Resolution resolution)
        {
            lock (_lockObject)
            {
                double totalUpdateTimeMs = 0;

                foreach (InputState inputState in _inputCollection.Values)
                {
                    IState input = inputState.State;
                    // A single collected input makes the whole estimate 0, not a partial sum.
                    if (input == null) return 0;
                    IDerivedState state = input as IDerivedState;
                    // Only derived inputs have an update cost; plain states add nothing.
                    if (state != null) totalUpdateTimeMs += state.GetEstimatedUpdateTime(resolution);
                }

                return totalUpdateTimeMs;
            }
        }

        /// <summary>
        ///     Updates all inputs.
        /// </summary>
        /// <param name="aborter">The aborter, may be null.</param>
        /// <param name="inputResolution">The resolution of update to request for derived state inputs.</param>
        /// <param name="stateResolution">The resolution of input to request for all inputs.</param>
        /// <param name="atLeastOneInputRequiresAnotherUpdate">
        ///     Set to <c>true</c> if at least one input returns <c>true</c>
        ///     from <see cref="IDerivedState.DoesResolutionNeedUpdate" />, otherwise <c>false</c>.
        /// </param>
        /// <returns>
        ///     See <see cref="StatusCode" />.<br />
        ///     If the update was aborted then <see cref="StatusCode.Aborted" />.<br />
        ///     If one or more inputs is being updated then <see cref="StatusCode.Updating" />.<br />
        ///     If one or more inputs has changed then <see cref="StatusCode.Success" />.<br />
        ///     If no inputs has changed then <see cref="StatusCode.SuccessWithNoChange" />.
        /// </returns>
        protected StatusCode UpdateInputs(IAborter aborter, Resolution inputResolution, Resolution stateResolution, out bool atLeastOneInputRequiresAnotherUpdate)
        {
            lock (_lockObject)
            {
                // The out flag must be assigned before any return, including early aborts.
                atLeastOneInputRequiresAnotherUpdate = false;
                bool inputHasChanged = false;
                bool isPending = false;

                StatusCode updateStatusCode;
                // Runs before the input loop so a subclass can swap which input is accepted before
                // any input is updated.
                updateStatusCode = ChangeActiveInputSet(aborter, stateResolution);
                if (updateStatusCode == StatusCode.Aborted || (aborter != null && aborter.HasAborted)) return StatusCode.Aborted;

                if (updateStatusCode == StatusCode.Updating)
                {
                    isPending = true;
                }
                else if (updateStatusCode == StatusCode.Success)
                {
                    inputHasChanged = true;
                }

                // UpdateInput must not add or remove inputs, since the dictionary is being
                // enumerated; the lock covers other threads but not reentrant calls on this
                // thread.
                foreach (var entry in _inputCollection)
                {
                    bool inputRequiresAnotherUpdate;
                    updateStatusCode = UpdateInput(aborter, inputResolution, stateResolution, entry.Value, out inputRequiresAnotherUpdate);
                    atLeastOneInputRequiresAnotherUpdate = atLeastOneInputRequiresAnotherUpdate || inputRequiresAnotherUpdate;
                    if (updateStatusCode == StatusCode.Updating) isPending = true;
                    if (updateStatusCode == StatusCode.Success) inputHasChanged = true;
                    // Aborts stop the loop at once, leaving later inputs not updated and their
                    // cached serial numbers unchanged.
                    if ((aborter != null && aborter.HasAborted) || updateStatusCode == StatusCode.Aborted)
                    {
                        return StatusCode.Aborted;
                    }
                }

                // UPDATING takes precedence over CHANGED, so callers wait until every input has
                // settled.
                if (isPending) return StatusCode.Updating;
                return inputHasChanged ? StatusCode.Success : StatusCode.SuccessWithNoChange;
            }
        }

        /// <summary>
        ///     Called before update to allow derived types to change the active input set, if they have that capability. Only
        ///     one input should be accepted from the entire input set. Removing inputs is a way to change which input is being
        ///     used at a given moment. Which input has been accepted should not be influenced by the current state of the
        ///     update, e.g. what resolution has been requested. The effect of detecting new sources needs to ultimately
        ///     result in accepting those sources in order for them to have any effect on updates. This method
        ///     is called before all inputs are updated. This allows state to be reset before inputs are updated, e.g.
        ///     if derived state has been asked to update in truncated form since last calling Update
        ///     and the first thing it did on an update was iterate through all the inputs to check whether any had
        ///     changed then where it would previously have decided to use input A it may not decide to use input B.
        ///     If no sub-class overrides this method then it just returns <see cref="StatusCode.SuccessWithNoChange" />.
        /// </summary>
        /// <param name="aborter">The aborter, if not null and has aborted then return <see cref="StatusCode.Aborted" />.</param>
        /// <param name="resolution">The resolution of the update.</param>
        /// <returns>See <see cref="StatusCode" />.</returns>
        protected virtual StatusCode ChangeActiveInputSet(IAborter aborter, Resolution resolution)
        {
            return StatusCode.SuccessWithNoChange;
        }

        /// <summary>
        ///     Called when an input has been changed. Fires the changed event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="args">Event arguments.</param>
        private void OnInputChanged(object sender, PropertyChangedEventArgs args)
        {
            OnInputChanged();
        }

        /// <summary>
        ///     Update an input.
        /// </summary>
        /// <param name="aborter">The aborter, may be null.</param>
        /// <param name="inputResolution">The resolution of update to request for derived state inputs.</param>
        /// <param name="stateResolution">The resolution of input to request for all inputs.</param>
        /// <param name="input">The input to update.</param>
        /// <param name="inputNeedsFurtherUpdate">
        ///     Set to <c>true</c> if input returned <c>true</c>
        ///     from <see cref="IDerivedState.DoesResolutionNeedUpdate" />, otherwise <c>false</c>.
        /// </param>
        /// <returns>
        ///     See <see cref="StatusCode" />.<br />
        ///     If input is being updated or no longer available then <see cref="StatusCode.Updating" />.<br />
        ///     If the update was aborted then <see cref="StatusCode.Aborted" />.<br />
        ///     If input has changed then <see cref="StatusCode.Success" />.<br />
        ///     If input has not changed then <see cref="StatusCode.SuccessWithNoChange" />.
        /// </returns>
        private static StatusCode UpdateInput(IAborter aborter, Resolution inputResolution, Resolution stateResolution, InputState input, out bool inputNeedsFurtherUpdate)
        {
            inputNeedsFurtherUpdate = false;

            var state = input.State;
            // A collected input is reported as UPDATING, never CHANGED, and its cached serial
            // number is left as it was.
            if (state == null) return StatusCode.Updating;

            StatusCode updateStatusCode;
            long serialNumber;
            var derivedState = state as IDerivedState;
            if (derivedState != null)
            {
                Resolution currentResolution;
                updateStatusCode = derivedState.Update(aborter, inputResolution, out currentResolution);
                // Checked at the resolution actually reached, which may be coarser than the one
                // requested.
                inputNeedsFurtherUpdate = derivedState.DoesResolutionNeedUpdate(currentResolution);
                serialNumber = derivedState.SerialNumberForResolution(currentResolution);

                // Even when the input reports UNCHANGED, a serial number unseen by this node still
                // counts as a change. For example, another consumer may already have updated it.
                if (updateStatusCode == StatusCode.SuccessWithNoChange && input.SerialNumberHasChanged(stateResolution, serialNumber)) updateStatusCode = StatusCode.Success;
            }
            else
            {
                var multiResolutionStateInput = state as IMultiResolutionState;

                if (multiResolutionStateInput != null)
                {
                    // Non-derived multi-resolution inputs are read at inputResolution, but the
                    // comparison and cache below are keyed by stateResolution.
                    serialNumber = multiResolutionStateInput.SerialNumberForResolution(inputResolution);
                }
                else
                {
                    serialNumber = state.SerialNumber;
                }

                updateStatusCode = input.SerialNumberHasChanged(stateResolution, serialNumber) ? StatusCode.Success : StatusCode.SuccessWithNoChange;
            }

            // Cached on every non-aborted path, so the next call compares against this serial
            // number.
            input.SetCachedSerialNumber(stateResolution, serialNumber);
            return updateStatusCode;
        }

        /// <summary>
        ///     Represents an input to this derived state node.
        /// </summary>
        private class InputState
        {
            /// <summary>
            ///     Serial number recorded for a resolution that has not been seen yet.
            /// </summary>
            private const long NeverGenerated = 4294967295L;

            /// <summary>
            ///     The state.
            /// </summary>
            private readonly Reference<IState> _state;

            /// <summary>
            ///     Remembers the last serial number we saw for each resolution.
            /// </summary>
            private readonly Dictionary<Resolution, long> _serialNumbers = new Dictionary<Resolution, long>();

            /// <summary>
            ///     Constructor.
            /// </summary>
            /// <param name="state">The state to hold.</param>
            public InputState(IState state)
            {
                // Weak reference, so the input can be collected; State then returns null.
                _state = new Reference<IState>(state);
                // Every known resolution is seeded up front, so the dictionary indexer in
                // SerialNumberHasChanged does not throw for them.
                foreach (Resolution res in Resolution.Resolutions)
                {
                    _serialNumbers.Add(res, NeverGenerated);
                }
            }

            /// <summary>
            ///     Called to store a serial number in this input container for the given update resolution.
            /// </summary>
            /// <param name="resolution">The resolution of the update.</param>
            /// <param name="serialNumber">The serial number.</param>
            public void SetCachedSerialNumber(Resolution resolution, long serialNumber)
            {
                _serialNumbers[resolution] = serialNumber;
            }

            /// <summary>
            ///     Called to determine whether a serial number at a given update resolution differs from the last
            ///     serial number of the state at the update resolution.
            /// </summary>
            /// <param name="resolution">The resolution</param>
            /// <param name="serialNumber">The serial number to test.</param>
            /// <returns>True if the serial numbers differ, otherwise false.</returns>
            public bool SerialNumberHasChanged(Resolution resolution, long serialNumber)
            {
                // Any difference counts, not just an increase, so a serial number going backwards
                // also reads as a change.
                return serialNumber != _serialNumbers[resolution];
            }

            /// <summary>
            ///     The state held by this object.
            /// </summary>
            public IState State
            {
                get { return _state.RefersTo; }
            }
        }
    }
}
