/*
 * Creates abortable tasks that find the body and bone domains. The bone task reads the body domain
 * through a supplied function.
 */
using Valvaren.Hrs.Framework.Services.Segmentation;
using Ok.Rendering;
using System;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeAnalyzer
	{
		IAbortableTask<BitVolume> CreateFindBodyDomainTask(VolumeAnalyzerInputs analyzerInputs);
		IAbortableTask<BitVolume> CreateFindBoneDomainTask(VolumeAnalyzerInputs analyzerInputs, Func<BitVolume> getBodyDomain);
	}
}
