using System;
using System.Collections.Generic;
using System.Linq;

using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Provide list of all key views in an MPR view whose point of interest intersects the current spatial
    /// observation, in the order they were added.
    /// </summary>
    public class SprCoplanarKeyViews : SimpleDerivedStateCache<ImmutableCollection<IKeyView>>
    {
        private IReadOnlyState<Matrix44> _patientToImage;
        private IReadOnlyState<ImmutableCollection<IKeyView>> _keyViews;
        private IReadOnlyState<ImmutableCollection<IKeyView>> _sprKeyViews;

        /// <summary>
        /// Construct a cache.
        /// </summary>
        /// <param name="keyViews">State object containing the series's list of key views.</param>
        /// <param name="patientToImage">Transform from world position to image position.</param>
        public SprCoplanarKeyViews( IReadOnlyState<ImmutableCollection<IKeyView>> keyViews, 
                                    IReadOnlyState<Matrix44> patientToImage )
            : base( KeyViewCollectionEqualityComparer.Instance )
        {
            _patientToImage = patientToImage;
            _keyViews = keyViews;

            AcceptInput( "PatientToImage", patientToImage );
            AcceptInput( "KeyViews", _keyViews );

            // Only SPR key views are kept here so the per-observation computation skips filtering
            // the whole series list each time the transform changes.
            _sprKeyViews = keyViews.EagerDerived( ComputeCachedKeyViewData );
            AcceptInput( "SprKeyViews", _sprKeyViews );
        }

        /// <summary>
        /// Get all key views in the series whose point of interest intersect the given observation.
        /// </summary>
        /// <returns>List of KeyView items.</returns>
        protected override ImmutableCollection<IKeyView> DoComputation()
        {
            // The image-space origin mapped back to patient space is the point where the current
            // slice sits, so key views must match it within tolerance.
            Matrix44 imageToPatient = _patientToImage.Value.Invert();
            Vector3 patientIntersectionPoint =  imageToPatient.Transform( new Vector3() );

            var keyViews = new List<IKeyView>();
            foreach( IKeyView keyView in _sprKeyViews.Value )
            {
                // A key view counts as coplanar only when its point of interest is within the
                // annotation distance tolerance of that point; order of the input list is kept.
                if( keyView.KeyViewState is KeyViewStateSpr keyViewStateMpr && 
                    keyViewStateMpr.PointOfInterest.Equals( patientIntersectionPoint, AnnotationTolerances.DistanceInMM ) )
                {
                    keyViews.Add( keyView );
                }
            }

            return new ImmutableCollection<IKeyView>( keyViews );
        }

        /// <summary>
        /// Produce output when some inputs are not valid.  This is called instead of DoComputation when IsValid returns false.
        /// </summary>
        /// <param name="value">Value to return to observers.</param>
        /// <returns>A value indicating whether to send the valid or invalid event.  This can always return true.</returns>
        protected override bool TryDoComputationInvalidInputs( out ImmutableCollection<IKeyView> value )
        {
            // With invalid inputs the result is an empty list rather than stale views, so no key
            // view is shown as lying on an unknown slice.
            value = ImmutableCollection<IKeyView>.Empty;
            return true;
        }

        private static ImmutableCollection<IKeyView> ComputeCachedKeyViewData( ImmutableCollection<IKeyView> keyViews )
        {
            var cachedKeyViews = new ImmutableCollection<IKeyView>( keyViews.Where( keyView => keyView.KeyViewState is KeyViewStateSpr ) );

            return cachedKeyViews;
        }        
    }
}
