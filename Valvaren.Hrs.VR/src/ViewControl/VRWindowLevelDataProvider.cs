using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.VR.Cache;
using log4net;
using System;
using System.Linq;


namespace Valvaren.Hrs.VR.ViewControl
{
	/// <summary>
	/// This class provides VR with access to the window/level values
	/// for purposes of volume postprocessing (as opposed to the
	/// classes using it).  It is crucial that the value returned
	/// by this class's IntegerWindowLevel property is
	/// integer precision, because, if it were not, we would see
	/// illogical results.  Consider the alternative: if the VR
	/// post-processing algorithm were using non-integer precision
	/// window/level values, then changing the overlay window/level
	/// would have the potential to change the behavior of the
	/// post-processing algorithm, which is obviously absurd.
	/// </summary>
	public class VRWindowLevelDataProvider : VolumeWindowLevelDataProvider, IWindowLevelDataProviderVR
	{
		private readonly IInvalidatingReadOnlyState<WindowLevel> _integerPrecisionWindowLevel;
		private readonly IReadWriteState<WindowLevel> _windowLevel;
		private static readonly ILog _Log = LogManager.GetLogger(typeof(VRWindowLevelDataProvider));

		public VRWindowLevelDataProvider(ViewControlError viewControlError, IQueryImagePixelData volumeServices, IReadOnlyState<int> imagesLoaded, IReadOnlyState<bool> volumeMayBeIncomplete, IInvalidatingReadOnlyState<IntegerRange> dataRange, IInvalidatingReadOnlyState<bool> originalPixelDataIsSigned, IInvalidatingReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept, IReadWriteState<WindowLevel> windowLevel)
			: base(viewControlError, volumeServices, imagesLoaded, volumeMayBeIncomplete, dataRange, originalPixelDataIsSigned, rescaleSlopeAndIntercept)
		{
			PreconditionHelper.CheckNotNull(windowLevel, "windowLevel");
			
			// The rounded value is derived from the same state that ChangeWindowAndLevel writes,
			// so fractional nudges reach the post-processing only after rounding.
			_integerPrecisionWindowLevel = windowLevel.Derived(o => WindowLevelHelpers.RoundToIntegerWindowLevel(o));
			_windowLevel = windowLevel;
		}

        public IInvalidatingReadOnlyState<WindowLevel> IntegerWindowLevel
        {
            // Exposes the rounded state itself, so callers can observe its invalidation.
            get { return _integerPrecisionWindowLevel; }
        }

		public WindowLevel WindowLevel()
		{
			WindowLevel wl;
			// If no integer value can be derived, the view is put into its error state and a
			// default WindowLevel is returned rather than throwing.
			if (_integerPrecisionWindowLevel.TryGetValue(out wl) == false)
			{
				LogExceptionAndPushViewIntoErrorState(new InvalidOperationException("Unable to derive an integer precision window level value."));
				return default(WindowLevel);
			}

			return wl;
		}

		//added for planning UI
		public void ChangeWindowAndLevel(double windowDelta, double levelDelta)
		{

			try
			{
				// Reading Value can throw when the derived state is invalid; the change is then
				// logged and dropped instead of propagating.
				WindowLevel currentWL = _windowLevel.Value;
				// Window is clamped to at least 1, so a large negative delta cannot produce a zero
				// or negative width; level is not clamped.
				_windowLevel.Value = WindowLevelHelpers.Create(Math.Max(1,currentWL.Window + windowDelta), currentWL.Level + levelDelta);
			}
			catch (InvalidDerivedStateException e)
			{
				_Log.Error("Unable to modify the window level value.", e);
			}
		}
		
	}
}
