using System;
using Valvaren.Hrs.Framework.Services.Segmentation;

namespace Valvaren.Hrs.Framework.Services
{
    using BitVolume = Ok.Rendering.BitVolume;

    public partial class VolumeSegmentation
    {
        /// <summary>
        /// Starts bone analysis unless it is running; it reads the body domain once that is known: the
        /// inverse of the NotBody domain the body analysis stores (the body, grown by its dilation).
        /// </summary>
        private void TryStartBoneAnalysis(VolumeAnalyzerInputs analyzerInputs)
        {
            if (_boneDomain == null)
            {
                _boneDomain = _volumeAnalyzer.CreateFindBoneDomainTask(analyzerInputs, () =>
                    {
                        BitVolume body;
                        return _state.TryGetValue(Domain.NotBody, out body) && body != null ? body.Invert() : null;
                    });
                _boneDomainAnalyzerInputs = analyzerInputs;
                _boneDomain.Start();
                _state.SetSegmentationStatus(Domain.Bone, SegmentationStatus.Started);
                _boneDomain.WhenDone(result =>
                    {
                        lock (_lockObject)
                        {
                            // _boneDomain is null once StopBoneAnalysis has run, so the result of a
                            // stopped task is not stored.
                            if (_volumeAnalysisEnabled && (_boneDomain != null))
                            {
                                _state.SetDomain(Domain.Bone, result);
                            }
                        }
                    },
                    (Exception e) =>
                    {
                        _Log.Error("Error during bone segmentation.", e);
                        _state.SetSegmentationStatus(Domain.Bone, SegmentationStatus.NotCompleted);
                    });
            }
        }
    }
}
