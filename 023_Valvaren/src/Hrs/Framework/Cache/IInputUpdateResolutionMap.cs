using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// Maps a resolution requested from an input back to the resolution that produced it.
	/// </summary>
	public interface IInputUpdateResolutionMap
	{
		/// <summary>
		/// Gets the original resolution that generated the input resolution; returns true for success,
		/// false for failure, in which case translatedResolution is set to originalResolution.
		/// </summary>
		bool TryTranslateResolution(Resolution originalResolution, out Resolution translatedResolution);
	}
}
