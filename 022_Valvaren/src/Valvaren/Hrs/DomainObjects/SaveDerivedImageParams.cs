/*
 * Groups the payload, derived-image info, secondary-capture info and derived-series flag for
 * saving one derived image.
 */
using Valvaren.Hrs.DomainObjects.Dicom;

namespace Valvaren.Hrs.DomainObjects
{
    internal class SaveDerivedImageParams
    {
        public Payload payload_;
        public DerivedImageInfo derivedImageInfo_;
        public SecondaryCaptureInfo secondaryCaptureInfo_;
        public bool forDerivedSeries;
    }
}
