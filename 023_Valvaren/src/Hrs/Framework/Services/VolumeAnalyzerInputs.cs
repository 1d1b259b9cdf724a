/*
 * Bundles the inputs for one volume analysis run into a value that cannot be changed from outside
 * and compares by content. The public constructor derives what gets stored: it adjusts the rescale
 * slope and intercept for whether the original pixel data was signed, and it converts the domain
 * anatomical region to the Ok.Analysis type. It then chains to the private constructor, which only
 * assigns.
 */
using System;
using System.Collections.Concurrent;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Ok.Analysis;
using Ok.Primitives;

namespace Valvaren.Hrs.Framework.Services
{
    using Bounds3 = Ok.Primitives.Bounds3;

    public class VolumeAnalyzerInputs : IEquatable<VolumeAnalyzerInputs>
    {
        public VolumeAnalyzerInputs(VolumeInformation volumeInformation,
    Valvaren.Hrs.DomainObjects.AnatomicalRegion anatomicalRegion, VolumeServiceState volumeServiceState, Ok.Analysis.ImageStack analysisImageStack,
    Bounds3 renderImageStackBounds, int segmentationThreadCount) :
            this(volumeInformation,
            RescaleSlopeAndInterceptHelpers.AdjustedRescaleSlopeAndIntercept(volumeServiceState.OriginalPixelDataIsSigned.Value,
            volumeInformation.RescaleSlopeAndIntercept), OkConversion.ToOkAnatomicalRegion(anatomicalRegion), analysisImageStack, renderImageStackBounds,
            segmentationThreadCount)
        { }

        /// <summary>
        /// Private, so any instance built from outside gets its slope and intercept from the
        /// adjustment helper rather than raw from VolumeInformation.
        /// </summary>
        private VolumeAnalyzerInputs(VolumeInformation volumeInformation, RescaleSlopeAndIntercept rescaleSlopeAndIntercept,
            Ok.Analysis.AnatomicalRegion anatomicalRegion, Ok.Analysis.ImageStack analysisImageStack, Bounds3 renderImageStackBounds,
            int segmentationThreadCount)
        {
            VolumeInformation = volumeInformation;
            RescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            AnatomicalRegion = anatomicalRegion;
            ImageStack = analysisImageStack;
            RenderImageStackBounds = renderImageStackBounds;
            SegmentationThreadCount = segmentationThreadCount;
        }

        public RescaleSlopeAndIntercept RescaleSlopeAndIntercept { get; private set; }
        public Ok.Analysis.AnatomicalRegion AnatomicalRegion { get; private set; }
        public VolumeInformation VolumeInformation { get; private set; }
        public Ok.Analysis.ImageStack ImageStack { get; private set; }
        public Bounds3 RenderImageStackBounds { get; private set; }
        public int SegmentationThreadCount { get; private set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as VolumeAnalyzerInputs);
        }

        /// <summary>
        /// Compares five of the six properties with Object.Equals, which treats two nulls as equal.
        /// SegmentationThreadCount takes no part, so inputs that differ only in thread count
        /// compare equal.
        /// </summary>
        public bool Equals(VolumeAnalyzerInputs other)
        {
            return other != null &&
                   Object.Equals(RescaleSlopeAndIntercept, other.RescaleSlopeAndIntercept) &&
                   Object.Equals(AnatomicalRegion, other.AnatomicalRegion) &&
                   Object.Equals(VolumeInformation, other.VolumeInformation) &&
                   Object.Equals(ImageStack, other.ImageStack) &&
                   Object.Equals(RenderImageStackBounds, other.RenderImageStackBounds);
        }

        public override int GetHashCode()
        {
            // Weights the hashes of the same five properties by distinct primes. Objects that are
            // equal under Equals therefore hash alike, as long as those property types keep their
            // own Equals and GetHashCode consistent.
            return 13
                + (17 * RescaleSlopeAndIntercept.GetHashCode())
                + (19 * AnatomicalRegion.GetHashCode())
                + (23 * VolumeInformation.GetHashCode())
                + (29 * ImageStack.GetHashCode())
                + (31 * RenderImageStackBounds.GetHashCode());
        }
    }
}
