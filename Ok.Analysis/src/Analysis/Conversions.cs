using System;
using Ok.Primitives;

namespace Ok.Analysis
{
    /// <summary>
    /// A collection of methods used to convert managed values to their native equivalents.
    /// </summary>
    static class Conversions
    {
        /// <summary>
        /// Converts a Ok.Primitives.Vector3 into a native vyDCoord structure (allocated and freed by client code).
        /// </summary>
        /// <param name="vyDCoord">The vy DCoord.</param>
        /// <param name="vector3">The Ok.Primitives.Vector3.</param>
        /// <returns>a <see cref="VyDCoord"/></returns>
        /// <remarks>Currently there are two vyDCoord structures: VyDCoord and V3d.  These are equivalent, but compile into separate structures.</remarks>
        public static unsafe VyDCoord* VyDCoordFromVector3(VyDCoord* vyDCoord, Vector3 vector3)
        {
            // Fills the caller-owned struct in place and returns the same pointer, so it can go
            // straight into a native call. Nothing is allocated here.
            VyLib.vyDCoordSetValue(vyDCoord, vector3.X, vector3.Y, vector3.Z);
            return vyDCoord;
        }

        /// <summary>
        /// Converts Ok.Primitives.Modality to vyImgModality.
        /// </summary>
        /// <param name="modality">The modality.</param>
        /// <returns>a <see cref="vyImgModality"/></returns>
        /// <remarks>Only CT and MR modalities are valid at this time.</remarks>
        public static VyDataContext.ModalityTag ModalityTagFromModality(Modality modality)
        {
            // Only CT and MR map. Any other modality throws ArgumentException.
            switch (modality)
            {
                case Modality.CT:
                    return VyDataContext.ModalityTag.ModalityCT;
                case Modality.MR:
                    return VyDataContext.ModalityTag.ModalityMR;
                default:
                    throw new ArgumentException("The given modality is not supported.");
            }
        }

        /// <summary>
        /// Converts the VyAnatRegion from a AnatomicalRegion.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <returns>a <see cref="VyAnatRegion "/></returns>
        public static VyAnatRegion VyAnatRegionFromAnatomicalRegion(AnatomicalRegion region)
        {
            VyAnatRegion vyRegion;
            // All has no native region of its own and maps to RegionUnknown. Values outside the
            // enum throw InvalidOperationException, not the ArgumentException used by
            // ModalityTagFromModality.
            switch (region)
            {
                case AnatomicalRegion.Thorax:
                    vyRegion = VyAnatRegion.RegionThorax;
                    break;
                case AnatomicalRegion.Abdomen:
                    vyRegion = VyAnatRegion.RegionAbdomen;
                    break;
                case AnatomicalRegion.Thighs:
                    vyRegion = VyAnatRegion.RegionThighs;
                    break;
                case AnatomicalRegion.HeadAndNeck:
                    vyRegion = VyAnatRegion.RegionHeadOrNeck;
                    break;
                case AnatomicalRegion.All:
                    vyRegion = VyAnatRegion.RegionUnknown;
                    break;
                default:
                    // InvariantCulture keeps the message text the same on every locale.
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknown segmentation region type {0}", region));
            }
            return vyRegion;
        }
    }
}
