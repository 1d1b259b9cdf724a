/*
 * Runs background segmentation of a volume into the NotBody and Bone domains, keeps each task
 * running while its inputs are unchanged, and stores finished results in a shared state object.
 * Callers add the domains they want with RequestDomains, then call AttemptToStartVolumeAnalysis
 * whenever the inputs may have changed. That call builds the image stack once, and it stops a
 * domain's task and invalidates that domain's result when the domain's inputs differ from the ones
 * its task started with. _lockObject guards the tasks, inputs, image stack and state. Stopping
 * detaches a task under the lock, then aborts and disposes it.
 */
using BitVolume = Ok.Rendering.BitVolume;
using ImageStack = Ok.Analysis.ImageStack;
using AnatomicalRegion = Valvaren.Hrs.DomainObjects.AnatomicalRegion;
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services.Segmentation;
using Valvaren.Hrs.Services.Client;
using Ok.Analysis;
using Ok.Rendering;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Image = Valvaren.Hrs.Services.Client.Image;

namespace Valvaren.Hrs.Framework.Services
{
    using Bounds3 = Ok.Primitives.Bounds3;

    public partial class VolumeSegmentation : IVolumeSegmentation
    {
        #pragma warning disable 414
        private static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeSegmentation));
        #pragma warning restore 414

        public VolumeSegmentation(IVolumeAnalyzer volumeAnalyzer)
        {
            _volumeAnalyzer = volumeAnalyzer;
        }

        ~VolumeSegmentation()
        {
            Dispose(false);
        }


        public void AttemptToStartVolumeAnalysis(VolumeInformation volumeInformation, VolumeServiceState state,
            Bounds3 renderImageStackBounds, IEnumerable<Image> images, int segmentationThreadCount, AnatomicalRegion anatomicalRegion)
        {
            // The flag is read without the lock; once DisableVolumeAnalysisAndOverrideResult
            // clears it, this call does nothing.
            if (_volumeAnalysisEnabled)
            {
                lock (_lockObject)
                {
                    if (_analysisImageStack == null)
                    {
                        // The stack is built on the first call after construction or after
                        // StopAnalysisAndClearAnalysisImageStack. Later calls reuse it even if
                        // volumeInformation or images differ.
                        _analysisImageStack = CreateAnalysisImageStack(volumeInformation, images);
                    }
                    _segmentationThreadCount = segmentationThreadCount;

                    // Body inputs always use AnatomicalRegion.All, so a change of region alone
                    // does not restart body analysis. A change in any other input, including the
                    // thread count, stops the running task and invalidates that domain.
                    VolumeAnalyzerInputs analyzerInputs = new VolumeAnalyzerInputs(volumeInformation, AnatomicalRegion.All, state, _analysisImageStack, renderImageStackBounds, _segmentationThreadCount);
                    if (!analyzerInputs.Equals(_bodyDomainAnalyzerInputs))
                    {
                        StopBodyAnalysis();
                        _state.Invalidate(new[] { Domain.NotBody });
                    }
                    // The body task also runs when only Bone is requested.
                    if (_analysisDomains.Contains(Domain.NotBody) || _analysisDomains.Contains(Domain.Bone))
                    {
                        TryStartBodyAnalysis(analyzerInputs);
                    }

                    // Bone inputs carry the caller's region, so unlike the body task, a region
                    // change alone stops the bone task and invalidates Bone.
                    analyzerInputs = new VolumeAnalyzerInputs(volumeInformation, anatomicalRegion, state, _analysisImageStack, renderImageStackBounds, _segmentationThreadCount);
                    if (!analyzerInputs.Equals(_boneDomainAnalyzerInputs))
                    {
                        StopBoneAnalysis();
                        _state.Invalidate(new[] { Domain.Bone });
                    }
                    if (_analysisDomains.Contains(Domain.Bone))
                    {
                        TryStartBoneAnalysis(analyzerInputs);
                    }
                }
            }
        }


        public void StopAnalysisAndClearAnalysisImageStack()
        {
            // The tasks are stopped before the lock is taken, so their abort and dispose run
            // outside it unless the caller already holds it, as Dispose does.
            StopVolumeAnalysis();
            lock (_lockObject)
            {
                // Every Domain value is invalidated, not only the requested ones. The stack is
                // disposed, so the next AttemptToStartVolumeAnalysis rebuilds it.
                _state.Invalidate(EnumHelpers.GetEnumValues<Domain>());
                DisposeAndNullAnalysisImageStack();
            }
        }


        public void DisableVolumeAnalysisAndOverrideResult(Domain domain, BitVolume value)
        {
            // With analysis disabled and both tasks stopped, no task result can replace value
            // while the flag stays false.
            StopAndDisableVolumeAnalysis();
            lock (_lockObject)
            {
                _state.SetDomain(domain, value);
            }
        }



        #region IVolumeAnalysis Members

        public void RequestDomains(IEnumerable<Domain> domains)
        {

            // Requests only accumulate: the union drops duplicates, and nothing here removes a
            // domain. A new collection replaces the field, and analysis starts only on the next
            // AttemptToStartVolumeAnalysis.
            lock (_lockObject)
            {
                // generate an immutable collection of the union to give to our requesters:
                _analysisDomains = ImmutableCollection.Create(_analysisDomains.Union(domains));
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // "Do not make the finalizer public or virtual. "
            GC.SuppressFinalize(this);
        }

        #endregion

        public VolumeSegmentationState State
        {
            get { return _state; }
        }

        /// <summary>
        /// State and Domains return the same object.
        /// </summary>
        public IVolumeAnalysisResults Domains
        {
            get { return _state; }
        }


        protected virtual void Dispose(bool disposing)
        {
            lock (_lockObject)
            {
                // StopAnalysisAndClearAnalysisImageStack re-enters _lockObject on this thread.
                // _disposed is set even on the finalizer path, which releases nothing.
                if (!_disposed)
                {
                    if (disposing)
                    {
                        StopAnalysisAndClearAnalysisImageStack();
                    }
                }
                _disposed = true;
            }
        }

        private static ImageStack CreateAnalysisImageStack(VolumeInformation volumeInformation, IEnumerable<Image> images)
        {
            List<ImageRecord> imagesForReconstruction = new List<ImageRecord>();
            foreach (Image image in images)
            {
                var size = image.PixelBuffer.Size;
                // The slice normal is the row orientation crossed with the column orientation, and
                // the spacing is the smaller pixel dimension; for example, a 0.7 by 0.8 pixel
                // gives 0.7.
                Ok.Analysis.Image img =
                    new Ok.Analysis.Image(
                        new IntegerSize2(size.Width, image.PixelBuffer.Size.Height),
                        OkConversion.ToOkVector3(image.RowOrientation), OkConversion.ToOkVector3(image.ColumnOrientation),
                        OkConversion.ToOkVector3(image.RowOrientation).CrossProduct(OkConversion.ToOkVector3(image.ColumnOrientation)),
                        OkConversion.ToOkVector3(image.Position),
                        Math.Min(image.PixelSize.Width, image.PixelSize.Height),
                        OkConversion.ToOkModality(volumeInformation.Modality), 65535,
                        new GrayscalePixelFormat(2, false),
                        image.PixelBuffer.Pixels);
                // Each record pairs the image with its location along the normal. Records keep the
                // input order, and no images gives an empty stack.
                ImageRecord imageRecord = new ImageRecord(img, image.LocationAlongNormal);
                imagesForReconstruction.Add(imageRecord);
            }
            return new ImageStack(imagesForReconstruction.ToArray());
        }


        private void StopAndDisableVolumeAnalysis()
        {
            // The flag is cleared before stopping, so a body result that arrives during the stop
            // is not stored.
            _volumeAnalysisEnabled = false;
            StopVolumeAnalysis();
        }


        private void TryStartBodyAnalysis(VolumeAnalyzerInputs analyzerInputs)
        {
            // Does nothing while a body task exists; AttemptToStartVolumeAnalysis stops the old
            // task first when the inputs change.
            if (_bodyDomain == null)
            {
                _bodyDomain = _volumeAnalyzer.CreateFindBodyDomainTask(analyzerInputs);
                // Keeping the inputs with the task lets the next AttemptToStartVolumeAnalysis
                // compare against them.
                _bodyDomainAnalyzerInputs = analyzerInputs;
                _bodyDomain.Start();
                _state.SetSegmentationStatus(Domain.NotBody, SegmentationStatus.Started);
                _bodyDomain.WhenDone(result =>
                    {
                        lock (_lockObject)
                        {
                            // Stopping sets _bodyDomain to null before aborting, so a result from
                            // a stopped task is dropped here.
                            if (_volumeAnalysisEnabled && (_bodyDomain != null))
                            {
                                _state.SetDomain(Domain.NotBody, result);
                            }
                        }
                    },
                    (Exception e) =>
                    {
                        _Log.Error("Error during body segmentation.", e);
                        // This failure path updates the status without taking _lockObject.
                        _state.SetSegmentationStatus(Domain.NotBody, SegmentationStatus.NotCompleted);
                    });
            }
        }


        private void StopVolumeAnalysis()
        {
            StopBodyAnalysis();
            StopBoneAnalysis();
        }


        private void DisposeAndNullAnalysisImageStack()
        {
            if (_analysisImageStack != null)
            {
                _analysisImageStack.Dispose();
                _analysisImageStack = null;
            }
        }


        private void StopBoneAnalysis()
        {
            IAbortableTask<BitVolume> bone = null;
            // The task is detached and its status reset under the lock, then aborted and disposed
            // after the lock is left. When the caller already holds _lockObject, as
            // AttemptToStartVolumeAnalysis does, the abort still runs under it.
            lock (_lockObject)
            {
                if (_boneDomain != null)
                {
                    bone = _boneDomain;
                    _boneDomainAnalyzerInputs = null;
                    _boneDomain = null;
                    _state.SetSegmentationStatus(Domain.Bone, SegmentationStatus.None);
                }
            }
            if (bone != null)
            {
                bone.Abort();
                bone.Dispose();
            }
        }

        private void StopBodyAnalysis()
        {
            IAbortableTask<BitVolume> body = null;
            // Same detach-then-abort order as StopBoneAnalysis; clearing _bodyDomain first makes a
            // late completion callback skip storing its result.
            lock (_lockObject)
            {
                if (_bodyDomain != null)
                {
                    body = _bodyDomain;
                    _bodyDomainAnalyzerInputs = null;
                    _bodyDomain = null;
                    _state.SetSegmentationStatus(Domain.NotBody, SegmentationStatus.None);
                }
            }
            if (body != null )
            {
                body.Abort();
                body.Dispose();
            }
        }


        private bool _disposed;
        private readonly IVolumeAnalyzer _volumeAnalyzer;
        /// <summary>
        /// Task computing the NotBody domain; null when none was started or after a stop.
        /// </summary>
        private IAbortableTask<BitVolume> _bodyDomain;
        /// <summary>
        /// Inputs the body task was started with, cleared together with it.
        /// </summary>
        private VolumeAnalyzerInputs _bodyDomainAnalyzerInputs;
        private IAbortableTask<BitVolume> _boneDomain;
        private VolumeAnalyzerInputs _boneDomainAnalyzerInputs;
        /// <summary>
        /// Owned here: built on demand and disposed by DisposeAndNullAnalysisImageStack.
        /// </summary>
        private ImageStack _analysisImageStack;

        /// <summary>
        /// Last thread count passed in; it is part of both domains' inputs.
        /// </summary>
        private int _segmentationThreadCount;

        /// <summary>
        /// Domains requested so far; the set only grows.
        /// </summary>
        private ImmutableCollection<Domain> _analysisDomains = ImmutableCollection<Domain>.Empty;

        /// <summary>
        /// StopAndDisableVolumeAnalysis clears this flag; while it is false, no new analysis starts
        /// and body results are not stored.
        /// </summary>
        private bool _volumeAnalysisEnabled = true;

        /// <summary>
        /// Shared result and status store, exposed through State and Domains.
        /// </summary>
        private readonly VolumeSegmentationStateAndResults _state = new VolumeSegmentationStateAndResults();
        /// <summary>
        /// Guards the tasks, inputs, stack, requested domains and _state; because Monitor locks are
        /// re-entrant, the Stop methods can take it again from inside a locked caller.
        /// </summary>
        private readonly object _lockObject = new object();
    }
}
