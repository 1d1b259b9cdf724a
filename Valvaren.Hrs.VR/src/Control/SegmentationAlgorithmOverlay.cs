using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.VR.Message;

namespace Valvaren.Hrs.VR.Control
{
    /// <summary>
    /// An overlay containing tools for performing automatic segmentation algorithms.
    /// </summary>
    public class SegmentationAlgorithmOverlay : Overlay
    {
        /// <summary>
        /// Both states are read only when a tool is tested, so their current values decide
        /// activation at that moment, not at construction.
        /// </summary>
        private readonly IReadOnlyState<bool> _boneDomainRequired;
        private readonly IReadOnlyState<bool> _segmentationCanBePerformed;

        /// <summary>
        /// Initialize a new instance of <see cref="SegmentationAlgorithmOverlay"/>.
        /// </summary>
        /// <param name="boneDomainRequired">Whether the bone domain is required or not.</param>
        /// <param name="segmentationCanBePerformed">Whether or not a segmentation algorithm can be performed.</param>        
        public SegmentationAlgorithmOverlay(
            IReadOnlyState<bool> boneDomainRequired,
            IReadOnlyState<bool> segmentationCanBePerformed)
            : base(_ToolToAlgorithmId.Keys.ToList())
        {
            PreconditionHelper.CheckNotNull(boneDomainRequired, "boneDomainRequired");
            PreconditionHelper.CheckNotNull(segmentationCanBePerformed, "segmentationCanBePerformed");

            _boneDomainRequired = boneDomainRequired;
            _segmentationCanBePerformed = segmentationCanBePerformed;
        }

        /// <summary>
        /// Return whether the overlay-algorithm tool can be activated.
        /// </summary>
        protected override bool OnTestImperativeEventInternal(Tool tool)
        {
            // Activation needs both conditions; if either state is false, no algorithm tool can
            // fire.
            return _boneDomainRequired.Value && _segmentationCanBePerformed.Value;
        }

        /// <summary>
        /// Activate an overlay-algorithm based on the tool being activated.
        /// </summary>
        protected override bool OnImperativeEventInternal(Tool tool)
        {
            // The map is static and its keys are handed to the base class, so every tool this
            // overlay accepts has an entry unless the map and the base tool list drift apart.
            AnatomicalRegion anatomicalRegion;
            // If this tool has a corresponding algorithm, activate it. 
            if (_ToolToAlgorithmId.TryGetValue(tool, out anatomicalRegion))
            {
                // The region is not applied here; a broadcast message carries it to whoever
                // performs the segmentation.
                SetAlgorithm(anatomicalRegion);
            }
            else
            {
                // Toolbox is or must be wrongly balanced.
                // When undesirable cases occur, always prefer to crash rather 
                // than continue processing with incorrect data.
                throw new ArgumentException("Unsupported tool: " + tool.Id, "tool");
            }
            // Returning true marks the event as handled; an unknown tool never reaches this line
            // because it throws above.
            return true;
        }

        /// <summary>
        /// Sets the algorithm.
        /// </summary>
        /// <param name="anatomicalRegion">The anatomical region.</param>
        private void SetAlgorithm(AnatomicalRegion anatomicalRegion)
        {
            // Each call sends a new message, so pressing the same tool twice broadcasts the same
            // region twice.
            MessageBroadcaster.Instance.Broadcast(
                new SetSegmentationAlgorithmMessage(CreateMessageSource(), anatomicalRegion));
        }
        
        // Map tool to a corresponding domain type dictionary id. 
        private static readonly IDictionary<Tool, AnatomicalRegion> _ToolToAlgorithmId =
            new Dictionary<Tool, AnatomicalRegion>
                {
                    { CommonTools.ApplyGeneralAlgorithm, AnatomicalRegion.All },
                    { CommonTools.ApplyThighAlgorithm, AnatomicalRegion.Thighs },
                    { CommonTools.ApplyThoraxAlgorithm, AnatomicalRegion.Thorax },
                    { CommonTools.ApplyAbdomenAlgorithm, AnatomicalRegion.Abdomen }
                };
    }
}
