/*
 * Looks up the bit volume found for a Domain, Try-pattern style.
 */
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeAnalysisResults
	{
		bool TryGetValue(Domain key, out BitVolume value);
	}
}
