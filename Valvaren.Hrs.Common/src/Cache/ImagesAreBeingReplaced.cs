namespace Valvaren.Hrs.Common.Cache
{
    using System;

    using Framework;
    using Framework.Cache;
    using Framework.Services;
    using Framework.Tools;

    /// <summary>
    ///     A computation for the images-are-being-replaced state.
    /// </summary>
    /// <remarks>
    ///     When the <c>VolumeDataCookie</c> is updated but <c>ImagesLoaded</c> is not then
    ///     this state is set to <c>true</c>. Otherwise,
    ///     this state is set to <c>false</c>. A timer is also set for twice the
    ///     <c>GatedEventsInterval</c>, which will set a trigger. To give time to the other components who are
    ///     waiting for the new <c>VolumeDataCookie</c> to reload their images this state is reset after that
    ///     timer expires.
    /// </remarks>
    public class ImagesAreBeingReplaced : SimpleDerivedStateCache<bool>
    {
        /// <summary>
        ///     The last known <c>ImagesLoaded</c> value.
        /// </summary>
        private int _previousImagesLoaded;

        /// <summary>
        ///     The last known <c>VolumeDataCookie</c> value.
        /// </summary>
        private int _previousVolumeDataCookie;

        /// <summary>
        ///     Number of images that have been loaded into the volume.
        /// </summary>
        private readonly IReadOnlyState<int> _imagesLoaded;

        /// <summary>
        ///     Cookie associated with <c>Volume</c>. This cookie is updated whenever new data is
        ///     set into the volume.
        /// </summary>
        private readonly IReadOnlyState<int> _volumeDataCookie;

        /// <summary>
        ///     A read/write state who's only purpose is to trigger this state's computation.
        /// </summary>
        private readonly IReadWriteState<bool> _timerTrigger;

        /// <summary>
        ///     Cookie for the time out timer. This cookie is used to cancel the timer before it expires.
        /// </summary>
        private object _timerCookie;

        /// <summary>
        ///     Tests whether the images are being replaced.
        /// </summary>
        /// <param name="imagesLoaded">Images loaded state.</param>
        /// <param name="volumeDataCookie">Volume data cookie state.</param>
        /// <exception cref="ArgumentNullException">
        ///     Parameter <paramref name="imagesLoaded"/> or <paramref name="volumeDataCookie"/> is <c>null</c>.
        /// </exception>
        public ImagesAreBeingReplaced(IReadOnlyState<int> imagesLoaded, IReadOnlyState<int> volumeDataCookie)
        {
            PreconditionHelper.CheckNotNull(imagesLoaded, "imagesLoaded");
            PreconditionHelper.CheckNotNull(volumeDataCookie, "volumeDataCookie");

            _imagesLoaded = imagesLoaded;
            _volumeDataCookie = volumeDataCookie;

            // The trigger state exists only to be flipped by the timer; its value is never read
            // for the result, only its change forces a recompute.
            _timerTrigger = new ReadWriteState<bool>(false);

            AcceptInput("VolumeDataCookie", _volumeDataCookie);
            AcceptInput("ImagesLoaded", _imagesLoaded);
            AcceptInput("TimerTrigger", _timerTrigger);
        }

        /// <summary>
        ///     Tests whether the images are being replaced.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if images are being replaced (e.g. there has been a step change in
        ///     <c>VolumeDataCookie</c>, but not <c>ImagesLoaded</c>). <c>false</c> if they are not.
        /// </returns>
        protected override bool DoComputation()
        {
            int imagesLoaded = _imagesLoaded.Value;
            int volumeDataCookie = _volumeDataCookie.Value;

            // A replacement is a new cookie with an unchanged image count. On the first
            // computation both previous values are zero, so a nonzero cookie with zero images
            // loaded reads as a replacement.
            bool areBeingReplaced = imagesLoaded == _previousImagesLoaded && !(volumeDataCookie == _previousVolumeDataCookie);
            // The previous values are updated on every computation, so a timer-driven recompute
            // with no input change returns false and clears the state.
            _previousImagesLoaded = imagesLoaded;
            _previousVolumeDataCookie = volumeDataCookie;

            if (areBeingReplaced)
            {
                // Each new replacement restarts the timer, so the state stays true until one full
                // timeout passes with no further cookie change.
                StartTimer();
            }

            return areBeingReplaced;
        }

        /// <summary>
        ///     The timer has timed-out, so trigger an update of this state.
        /// </summary>
        private void TimeoutTimerTick()
        {
            // Flipping rather than setting ensures the value changes on every tick, which is what
            // marks this state for recomputation.
            _timerTrigger.Value = !_timerTrigger.Value;

            StopTimer();
        }

        /// <summary>
        ///     Starts the timer and stops it if it is already running.
        /// </summary>
        private void StartTimer()
        {
            StopTimer();

            // The timeout is twice the gated events interval; for example, an interval of 250
            // gives 500 milliseconds.
            int timeoutMilliseconds = (int)VolumeDataManager.GatedEventsInterval * 2;
            _timerCookie = ApplicationServices.Instance.PlatformServices.CreateTimer(timeoutMilliseconds, TimeoutTimerTick);
        }

        /// <summary>
        ///     Stops the timer.
        /// </summary>
        private void StopTimer()
        {
            // The cookie is not cleared after stopping, so a later call may stop a timer that has
            // already been stopped.
            if (_timerCookie != null)
            {
                ApplicationServices.Instance.PlatformServices.StopTimer(_timerCookie);
            }
        }
    }
}
