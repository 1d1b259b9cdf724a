using System;
using System.Collections.Generic;
using System.Linq;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Mpr.Properties;

using OrientationDescriptions = Valvaren.Hrs.DomainObjects.Dicom.OrientationDescription;
using ObliqueIndicator = Valvaren.Hrs.Common.Model.ObliqueIndicator;
using NearestOrthogonalPlane = Valvaren.Hrs.Common.Model.NearestOrthogonalPlane;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Represents the orientation of the data as a combination of primary orientation and oblique indicators, similar to the orientation descriptions on ICU.
    /// </summary>
    public class OrientationDescription : SimpleDerivedStateCache<OrientationDescriptions>
    {
        #region State Objects

        private IReadOnlyState<ObliqueIndicator> _obliqueIndicator;
        private IReadOnlyState<NearestOrthogonalPlane> _nearestOrthogonalPlane;
        private IReadOnlyState<Orientation> _primaryOrientation;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new OrientationDescription with the given sources.
        /// </summary>
        /// <param name="obliqueIndicator">The (recently) most active generic control of the hanging protocol.</param>
        /// <param name="nearestOrthogonalPlane">Which orthogonal orientation is the nearest to the current oblique orientation.</param>
        /// <param name="primaryOrientation">Current primary orientation of the series.</param>
        public OrientationDescription(IReadOnlyState<ObliqueIndicator> obliqueIndicator, IReadOnlyState<NearestOrthogonalPlane> nearestOrthogonalPlane, IReadOnlyState<Orientation> primaryOrientation)
        {
            if (obliqueIndicator == null)
            {
                throw new ArgumentNullException("obliqueIndicator");
            }

            if (nearestOrthogonalPlane == null)
            {
                throw new ArgumentNullException("nearestOrthogonalPlane");
            }

            if (primaryOrientation == null)
            {
                throw new ArgumentNullException("primaryOrientation");
            }

            _obliqueIndicator = obliqueIndicator;
            _nearestOrthogonalPlane = nearestOrthogonalPlane;
            _primaryOrientation = primaryOrientation;

            AcceptInput("ObliqueIndicator", _obliqueIndicator);
            AcceptInput("NearestOrthogonalPlane", nearestOrthogonalPlane);
            AcceptInput("PrimaryOrientation", _primaryOrientation);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Computes all of the possible OrientationDescription values.
        /// </summary>
        public static IEnumerable<OrientationDescriptions> Descriptions
        {
            get
            {
                List<OrientationDescriptions> orientationList = new List<OrientationDescriptions>();
                // Every orientation is combined with every indicator, and Distinct then collapses
                // the repeats. Every Orientation with ObliqueIndicator.Plane maps to
                // ArbitraryOblique.
                foreach (Orientation dummyBrowserOrientation in Enum.GetValues(typeof(Orientation)))
                {
                    foreach (ObliqueIndicator obliqueIndicator in Enum.GetValues(typeof(ObliqueIndicator)))
                    {
                        orientationList.Add(ComputeDescription(dummyBrowserOrientation, obliqueIndicator));
                    }
                }

                return orientationList.Distinct();
            }
        }

        /// <summary>
        /// Given an orientation description (axial, axialOblique, etc.) it returns the localized version of the name.
        /// </summary>
        /// <param name="orientationDescription">A description of the orientation of the viewer</param>
        /// <returns>The localized string</returns>
        public static String OrientationDescriptionAsLocalizedString(OrientationDescriptions orientationDescription)
        {
            switch (orientationDescription)
            {
                case OrientationDescriptions.Axial: return Localized.AxialMprButton;
                case OrientationDescriptions.Coronal: return Localized.CoronalMprButton;
                case OrientationDescriptions.Sagittal: return Localized.SagittalMprButton;
                case OrientationDescriptions.AxialOblique: return Localized.AxialObliqueMprButton;
                case OrientationDescriptions.CoronalOblique: return Localized.CoronalObliqueMprButton;
                case OrientationDescriptions.SagittalOblique: return Localized.SagittalObliqueMprButton;
                case OrientationDescriptions.ArbitraryOblique: return Localized.ObliqueMprButton;
                // Any description with no case here throws, so a new enum value needs a localized
                // string added.
                default: throw new ArgumentOutOfRangeException(orientationDescription.ToString());   
            }
        }

        /// <summary>
        /// Performs the computation for the OrientationDescription.
        /// </summary>
        /// <returns>The computed OrientationDescription.</returns>
        protected override OrientationDescriptions DoComputation()
        {
            // The nearest orthogonal plane is used rather than the primary orientation, so an
            // oblique view is labelled by the plane it is closest to.
            return ComputeDescription(_nearestOrthogonalPlane.Value.Plane, _obliqueIndicator.Value);
        }

        /// <summary>
        /// If one of the inputs is invalid, the description is always axial.
        /// </summary>
        /// <param name="value">The DomainObject represented by the cache.</param>
        /// <returns>True, the DomainObject is valid.</returns>
        protected override bool TryDoComputationInvalidInputs(out OrientationDescriptions value)
        {
            // This falls back to the primary orientation marked as not oblique, so the result is
            // never an oblique value.
            value = ComputeDescription(_primaryOrientation.Value, ObliqueIndicator.Orthogonal);

            return true;
        }

        /// <summary>
        /// Computes the orientation description for a given combination of Plane and Oblique Indicator.
        /// </summary>
        /// <param name="plane">The orientation of the page (axial, coronal, sagittal)</param>
        /// <param name="indicator">An indicator or other another plane, or any plane</param>
        /// <returns>A string representing the orientation of the images in a particular series/plane AND whether its oblique as to another plane or to everything.</returns>
        private static OrientationDescriptions ComputeDescription(Orientation plane, ObliqueIndicator indicator)
        {          
            // Obliqueness with respect to the plane wins over the orientation, and no plane is
            // checked on this path.
            if (indicator == ObliqueIndicator.FullOblique)
            {
                return OrientationDescriptions.ArbitraryOblique;
            }

            // A boolean condition so we only need to write the switch condition once.
            bool isOblique = indicator == ObliqueIndicator.PartOblique;

            switch (plane)
            {
                case Orientation.Axial:
                    return isOblique ? OrientationDescriptions.AxialOblique : OrientationDescriptions.Axial;
                case Orientation.Coronal:
                    return isOblique ? OrientationDescriptions.CoronalOblique : OrientationDescriptions.Coronal;
                case Orientation.Sagittal:
                    return isOblique ? OrientationDescriptions.SagittalOblique : OrientationDescriptions.Sagittal;
                default:
                    // Any Orientation value beyond these three throws here. This also applies to
                    // the Descriptions enumeration, which visits every Orientation value.
                    throw new NotSupportedException("The given orientation is not supported.");
            }
        }

        #endregion
    }
}
