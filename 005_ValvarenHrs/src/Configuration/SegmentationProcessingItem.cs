using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// One configured segmentation processing step: the DICOM tags and the values (paired by index)
    /// a sequence must have for it to apply, and the processing services to run on its volumes.
    /// </summary>
    public class SegmentationProcessingItem
    {
        public SegmentationProcessingItem(string[] dicomTags, string[] dicomValues, string[] processingSteps)
        {
            if (dicomTags == null) throw new ArgumentNullException("dicomTags");
            if (dicomValues == null) throw new ArgumentNullException("dicomValues");
            if (processingSteps == null) throw new ArgumentNullException("processingSteps");
            if (dicomTags.Length != dicomValues.Length)
            {
                throw new ArgumentException("Each DICOM tag needs one value.", "dicomValues");
            }

            DicomTags = new ImmutableCollection<string>(dicomTags);
            DicomValues = new ImmutableCollection<string>(dicomValues);
            ProcessingSteps = new ImmutableCollection<string>(processingSteps);
        }

        public ImmutableCollection<string> DicomTags { get; private set; }

        public ImmutableCollection<string> DicomValues { get; private set; }

        public ImmutableCollection<string> ProcessingSteps { get; private set; }

        /// <summary>
        /// True when one of the processing steps is a bone segmentation.
        /// </summary>
        public bool DoBoneSegmentation
        {
            get { return HasStep("Bone"); }
        }

        /// <summary>
        /// True when one of the processing steps is a table segmentation.
        /// </summary>
        public bool DoTableSegmentation
        {
            get { return HasStep("Table"); }
        }

        private bool HasStep(string name)
        {
            return ProcessingSteps.Any(step => step != null && step.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
