using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Input;

namespace Valvaren.Hrs.WpfViewControls
{
    // This class only exists to allow various functional tester teams to trigger something like an
    // MPR image spin between the first slice and the last slice, without having to "operate" it
    // by hand.  It's compiled in to the same build as the production application for release
    // candidates, and only activated in tests via reflection and/or by grabbing an entrypoint off
    // of the (hidden in production) context menu.
    //
    // It does some very idiosyncratic stuff with the commands that are mapped to various other
    // functions in the MPR due to the non-public nature of the logic behind those operations.  If
    // these commands actually change on the MPR control, then this class will need to change to
    // match, as the operation of this class is to spin though the MPR by firing those commands
    // programmatically on a schedule sufficient to prevent any kind of "dropped frame" issues.
    public class DeveloperAutoMprScroller
    {
        private delegate void IdleDelegate();
        private delegate void StepDelegate();

        private SelectedVolume _selectedVolume;
        private WpfMprViewControl _mprViewControl;
        private Queue<StepDelegate> _steps = new Queue<StepDelegate>();

        public DeveloperAutoMprScroller(SelectedVolume selectedVolume, WpfMprViewControl mprViewControl)
        {
            _selectedVolume = selectedVolume;
            _mprViewControl = mprViewControl;
        }

        public bool IsAutoScrollInProgress
        {
            get { return _steps.Count > 0; }
        }

        public void StartAnAutoScroll()
        {
            // Only one run at a time, because a second plan would interleave its steps with the
            // first on the shared queue.
            if (_steps.Count != 0)
            {
                throw new InvalidOperationException("An auto scroll is already in progress");
            }

            Queue<StepDelegate> plan = new Queue<StepDelegate>();

            DerivedVolumeProperties properties = new DerivedVolumeProperties(_selectedVolume, GantryTiltValidationSettings.Create(_mprViewControl.Context));
            var volumeDimensions = properties.Value.VolumeBoundsInVolumeSpace.Dimensions;
            var smallestDimension = Math.Min(volumeDimensions.X, Math.Min(volumeDimensions.Y, volumeDimensions.Z));
            // For example, dimensions of 512, 512 and 300 give 150 page steps in each direction
            // from the middle.
            var halfOfSmallest = (int)Math.Floor(smallestDimension / 2.0);

            plan.Enqueue(delegate
                {
                    ImageViewportCommands.JumpToMiddle.Execute(null, _mprViewControl.ViewControlHost);
                });

            StepDelegate forwards = delegate
                {
                    ImageViewportCommands.PageForward.Execute(null, _mprViewControl.ViewControlHost);
                };
            // The same delegate instance is queued repeatedly; each dequeue runs it once.
            for (int i = 0; i < halfOfSmallest; ++i) plan.Enqueue(forwards);

            // Returning to the middle before paging backwards makes the backward run cover the
            // other half of the volume.
            plan.Enqueue(delegate
                {
                    ImageViewportCommands.JumpToMiddle.Execute(null, _mprViewControl.ViewControlHost);
                });


            StepDelegate backwards = delegate
                {
                     ImageViewportCommands.PageBackward.Execute(null, _mprViewControl.ViewControlHost);
                };
            for (int i = 0; i < halfOfSmallest; ++i) plan.Enqueue(backwards);

            plan.Enqueue(delegate
                {
                    ImageViewportCommands.JumpToMiddle.Execute(null, _mprViewControl.ViewControlHost);
                });

            // The plan is built fully before it is assigned, so IsAutoScrollInProgress only turns
            // true once every step is queued.
            _steps = plan;

            // Scheduling at ApplicationIdle lets each step render before the next one runs, so
            // frames are not skipped.
            Dispatcher.CurrentDispatcher.BeginInvoke
                (
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                    new IdleDelegate(ProgressAutoScroll)
                );
        }

        private void ProgressAutoScroll()
        {
           
            // An update is started before every step so that each command produces a rendered
            // frame.
            ApplicationServices.Instance.UpdateManager.StartUpdate();
            StepDelegate step = _steps.Dequeue();
            step();

            // Only one step is scheduled at a time; once the queue is empty nothing is rescheduled
            // and the scroll ends.
            if (_steps.Count > 0)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke
                    (
                        System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        new IdleDelegate(ProgressAutoScroll)
                    );
            }
        }
    }
}
