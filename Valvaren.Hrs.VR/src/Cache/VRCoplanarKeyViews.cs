namespace Valvaren.Hrs.VR.Cache
{
    using System.Collections.Generic;
    using System.Linq;

    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.PresentationModel;
    using Valvaren.Hrs.VR.Model;
    
    /// <summary>
    /// A cache of key views in a volume managed by VR Volume View
    /// </summary>
    public class VRCoplanarKeyViews : SimpleDerivedStateCache<ImmutableCollection<IKeyView>>
    {
        private readonly IReadOnlyState<Matrix44> _patientRotation;
        private IReadOnlyState<ImmutableCollection<IKeyView>> _keyViews;
        private readonly IReadOnlyState<ImmutableCollection<IKeyView>> _vrKeyViews;

        /// <summary>
        /// Initializes a new instance of the <see cref="VRCoplanarKeyViews"/> class.
        /// </summary>
        /// <param name="keyViews">The available key views in the current context.</param>
        /// <param name="patientRotation">The current patient rotation state.</param>
        public VRCoplanarKeyViews(IReadOnlyState<ImmutableCollection<IKeyView>> keyViews, IReadOnlyState<Matrix44> patientRotation) 
            : base(KeyViewCollectionEqualityComparer.Instance)
        {
            _patientRotation = patientRotation;
            _keyViews = keyViews;

            // Registering both raw inputs means a change to either the patient rotation or the key
            // view list marks this cache for recomputation.
            AcceptInput("PatientRotation", patientRotation);
            AcceptInput("KeyViews", _keyViews);

            // The VR-only filter is derived from the key views once per change, so the rotation
            // test below scans only views that carry VR state.
            _vrKeyViews = keyViews.EagerDerived(ComputeCachedKeyViewData);
            // The filtered list is also an input, so the cache is recomputed after the filter
            // result changes.
            AcceptInput("VrKeyViews", _vrKeyViews);
        }

        /// <summary>
        /// Do the work computing the list of key views.
        /// </summary>
        /// <returns>
        /// An immutable list of key views.
        /// </returns>
        protected override ImmutableCollection<IKeyView> DoComputation()
        {
            var coplanarKeyViews = new List<IKeyView>();

            var vrKeyViews = _vrKeyViews.Value;

            foreach (var vrKeyView in vrKeyViews)
            {
                // Each view is tested against the rotation at the moment of computation; views on
                // other rotation planes are left out.
                if (KeyViewStateVR.ArePatientRotationsCoplanar(_patientRotation.Value, vrKeyView.KeyViewState))
                {
                    coplanarKeyViews.Add(vrKeyView);
                }
            }

            // An empty result is valid and means no VR key view lies on the current rotation
            // plane.
            return new ImmutableCollection<IKeyView>(coplanarKeyViews);
        }

        /// <summary>
        /// When any input is invalid the cache still yields a value, an empty collection, and
        /// reports success rather than failure.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out ImmutableCollection<IKeyView> value)
        {
            value = ImmutableCollection<IKeyView>.Empty;
            return true;
        }
        
        /// <summary>
        /// Returns only the key views that have VR key view state.
        /// </summary>
        /// <param name="keyViews">Key views available to be shown in the context.</param>
        /// <returns>
        /// An ImmutableCollection of IKeyViews that have VR key view state.
        /// </returns>
        private static ImmutableCollection<IKeyView> ComputeCachedKeyViewData(ImmutableCollection<IKeyView> keyViews)
        {
            // Only views whose state is KeyViewStateVR pass; views with any other state type are
            // dropped.
            var vrKeyViews = new ImmutableCollection<IKeyView>(
                keyViews.Where(keyView => keyView.KeyViewState is KeyViewStateVR));

            return vrKeyViews;
        }
    }
}
