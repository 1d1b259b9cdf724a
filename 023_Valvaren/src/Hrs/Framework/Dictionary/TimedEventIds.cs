using System.Runtime.Serialization;

using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Framework.Dictionary
{
    /// <summary>
    ///     Collection of identifiers used for timed events in the logging system.
    /// </summary>
    [DataContract(Name = "TimedEventId", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public static class TimedEventIds
    {
        /// <summary>
        ///     An ad-hoc debug event that can be inserted in source code for temporary debugging. This event should never be committed.
        /// </summary>
        public static readonly TimedEventId AdHocDebug = new TimedEventId("AdHocDebug");

        /// <summary>
        ///     The duration of the update cycle.
        /// </summary>
        public static readonly TimedEventId UpdateCycle = new TimedEventId("UpdateCycle");

        /// <summary>
        ///     The time the foreground (render) thread spent on its state manager DoForegroundUpdate method.
        /// </summary>
        public static readonly TimedEventId ForegroundDoForegroundUpdateStep = new TimedEventId("ForegroundDoForegroundUpdateStep");

        /// <summary>
        ///     The time the foreground (render) thread spent on its state manager DoBackgroundUpdate method.
        /// </summary>
        public static readonly TimedEventId ForegroundDoBackgroundUpdateStep = new TimedEventId("ForegroundDoBackgroundUpdateStep");

        /// <summary>
        ///     The time the background (data) thread spent on its state manager DoForegroundUpdate method.
        /// </summary>
        public static readonly TimedEventId BackgroundDoForegroundUpdate = new TimedEventId("BackgroundDoForegroundUpdate");

        /// <summary>
        ///     The time the background (data) thread spent on its state manager DoBackgroundUpdate method.
        /// </summary>
        public static readonly TimedEventId BackgroundDoBackgroundUpdate = new TimedEventId("BackgroundDoBackgroundUpdate");

        /// <summary>
        ///     The time it took to render all the overlays for all the panels.  This includes the time to initiate the rendering
        ///     as well as the time for all the asynchronous operations to complete.
        /// </summary>
        public static readonly TimedEventId RenderOverlays = new TimedEventId("RenderOverlays");

        /// <summary>
        ///     The time spent updating overlays for a frame.
        /// </summary>
        public static readonly TimedEventId OverlayUpdate = new TimedEventId("OverlayUpdate");

        /// <summary>
        ///     The time spent to draw overlays for a frame.
        /// </summary>
        public static readonly TimedEventId OverlayDrawing = new TimedEventId("OverlayDrawing");

        /// <summary>
        ///     The time it took to render the MPR images. <see cref="RenderOverlays" />.
        /// </summary>
        public static readonly TimedEventId RenderMpr = new TimedEventId("RenderMpr");

        /// <summary>
        ///     The time it took to render the SVR volume. SVR is the main panel only, therefore, this time will be included in
        ///     <see
        ///         cref="RenderOverlays" />
        ///     .
        /// </summary>
        public static readonly TimedEventId RenderSvr = new TimedEventId("RenderSvr");

        /// <summary>
        ///     The time it took to render the MIP volume.
        /// </summary>
        public static readonly TimedEventId RenderMip = new TimedEventId("RenderMip");

        /// <summary>
        ///     The time it took to convert an image.  This conversion may include resampling, color adjustments, window leveling,
        ///     etc.  Runs on the background thread.
        /// </summary>
        public static readonly TimedEventId Blit = new TimedEventId("Blit");

        /// <summary>
        ///     The time it took to convert a full size image to luminosity bytes, wait for the conversion to complete, and return
        ///     the luminosity result.  This time is spent on the background thread.
        /// </summary>
        public static readonly TimedEventId LuminosityConversion = new TimedEventId("LuminosityConversion");
    }
}
