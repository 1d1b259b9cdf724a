/*
 * Segments a volume into domains. Analysis is attempted from the volume information, state,
 * bounds, images, thread count and anatomical region, and it can be stopped with its image stack
 * cleared. A domain's result can be replaced by a given BitVolume, and results are read through
 * Domains.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services.Segmentation;
using Ok.Rendering;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeSegmentation : IDisposable
	{
		void AttemptToStartVolumeAnalysis(VolumeInformation volumeInformation, VolumeServiceState state, Ok.Primitives.Bounds3 renderImageStackBounds, IEnumerable<Valvaren.Hrs.Services.Client.Image> images, int segmentationThreadCount, AnatomicalRegion anatomicalRegion);
		void StopAnalysisAndClearAnalysisImageStack();

		void DisableVolumeAnalysisAndOverrideResult(Domain domain, Ok.Rendering.BitVolume value);
		void RequestDomains(IEnumerable<Domain> domains);
		VolumeSegmentationState State { get; }
		IVolumeAnalysisResults Domains { get; }
	}
}
