/*
 * Base for update targets whose work finishes at once. A single dirty flag, set at construction
 * and by Invalidate, represents all pending background work. A background step clears the flag and
 * reports Success once, and the subclass does its real work in ForegroundUpdateStep. Inputs
 * registered with AcceptInput invalidate the target whenever they raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Valvaren.Hrs.Framework.Primitives.Update
{
    public abstract class ImmediateUpdateTargetBase : IUpdateTarget, INotifyPropertyChanged
    {
        protected ImmediateUpdateTargetBase()
        {
            _handler = OnInputChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Resolution ForcedUpdateResolution
        {
            get;
            set;
        }

        /// <summary>
        /// Raises PropertyChanged for the Dirty property only on the clean-to-dirty transition, so
        /// repeated invalidations before the next background step notify listeners once.
        /// </summary>
        public void Invalidate()
        {
            if (!_dirty)
            {
                _dirty = true;
                EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(NotifyProperty.Dirty));
            }
        }

        /// <summary>
        /// The resolution argument is ignored: only Full is offered, and readiness depends solely
        /// on the dirty flag.
        /// </summary>
        public Boolean IsResolutionBackgroundWorkDone(Resolution resolution)
        {
            return (!_dirty);
        }

        public virtual void PrepareForUpdate()
        {
        }

        public StatusCode BackgroundUpdateStep(IAborter aborter, Resolution resolution)
        {
            // Reports Success once per invalidation. Further calls return SuccessWithNoChange until
            // Invalidate runs again.
            if (_dirty)
            {
                _dirty = false;
                return (StatusCode.Success);
            }

            return (StatusCode.SuccessWithNoChange);
        }

        public Double GetEstimatedUpdateTime(Resolution resolution)
        {
            return 0.0;
        }

        public IEnumerable<Resolution> GetResolutionEnumerator(Boolean lowestResolutionFirst)
        {
            yield return (Resolution.Full);
        }

        public Boolean IsResolutionUpToDate(Resolution resolution)
        {
            return (!_dirty);
        }

        public abstract void ForegroundUpdateStep(Resolution resolution, Boolean backgroundStepFailed);

        protected void AcceptInput(INotifyPropertyChanged input)
        {
            // Every input is registered with the same delegate instance, created once in the
            // constructor and held by this object.
            _propertyChangedEventHandlers.AddListener(input, _handler);
        }

        protected virtual void OnInputChanged(Object sender, PropertyChangedEventArgs args)
        {
            Invalidate();
        }

        private Boolean _dirty = true;
        private WeakPropertyChangedEventListeners _propertyChangedEventHandlers = new WeakPropertyChangedEventListeners();
        private readonly EventHandler<PropertyChangedEventArgs> _handler;
    }
}
