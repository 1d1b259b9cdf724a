/*
 * Target updated resolution by resolution. A background step returns a StatusCode and can be
 * stopped through an IAborter, and a foreground step is told whether that background step failed.
 * It estimates update time, lists resolutions in either order and reports per-resolution progress,
 * with property-change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Valvaren.Hrs.Framework.Primitives.Update
{
	public interface IUpdateTarget : INotifyPropertyChanged
	{
		Resolution ForcedUpdateResolution { get; set; }

		void PrepareForUpdate();
		StatusCode BackgroundUpdateStep(IAborter aborter, Resolution resolution);
		void ForegroundUpdateStep(Resolution resolution, bool backgroundStepFailed);

		double GetEstimatedUpdateTime(Resolution resolution);
		System.Collections.Generic.IEnumerable<Resolution> GetResolutionEnumerator(bool lowestResolutionFirst);
		bool IsResolutionUpToDate(Resolution resolution);
		bool IsResolutionBackgroundWorkDone(Resolution resolution);
	}
}
