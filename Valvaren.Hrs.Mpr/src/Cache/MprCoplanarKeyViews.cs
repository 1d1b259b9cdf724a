/*
 * Filters the key views down to those lying in the same plane as the current MPR view. From each
 * key view with an MPR state, its orientation, point of interest and patient orientation are
 * copied into a list, rebuilt eagerly whenever the key views change. Key views without such a
 * state are dropped at that step. DoComputation inverts the patient-to-image transform to get the
 * viewing location and look direction. It rebuilds each key view's look direction from the stored
 * orientation and keeps those that pass the coplanarity test within the annotation tolerances.
 * When the inputs are invalid, the result is an empty collection.
 */
namespace Valvaren.Hrs.Mpr.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Mpr.Model;

    using Common.Cache;
    using Common.Tools;

    using Framework.Cache;
    using Framework.Primitives;

    using PresentationModel;

    public class MprCoplanarKeyViews : SimpleDerivedStateCache<ImmutableCollection<IKeyView>>
    {
        /// <summary>
        /// A value snapshot of what the coplanarity test needs from one key view. Equality compares
        /// all four fields, and the key views are compared by reference.
        /// </summary>
        private struct CoplanarKeyViewData
        {
            private readonly IKeyView _keyView;
            private readonly Orientation _primaryOrientation;
            private readonly Vector3 _pointOfInterest;
            private readonly Matrix44 _orientation;

            public CoplanarKeyViewData(IKeyView keyView, Orientation primaryOrientation, Vector3 pointOfInterest, Matrix44 orientation)
            {
                if (keyView == null) throw new ArgumentNullException("keyView");

                _keyView = keyView;
                _primaryOrientation = primaryOrientation;
                _pointOfInterest = pointOfInterest;
                _orientation = orientation;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is CoplanarKeyViewData)) return false;

                var data = (CoplanarKeyViewData) obj;
                return (data.KeyView == KeyView &&
                        data.PrimaryOrientation == PrimaryOrientation &&
                        data.PointOfInterest == PointOfInterest &&
                        data.Orientation == Orientation);
            }

            public static bool operator ==(CoplanarKeyViewData data1, CoplanarKeyViewData data2)
            {
                return data1.Equals(data2);
            }

            public static bool operator !=(CoplanarKeyViewData data1, CoplanarKeyViewData data2)
            {
                return !(data1.Equals(data2));
            }

            /// <summary>
            /// The weighted sum uses the same four fields that Equals compares, so values that are
            /// equal on those fields give equal hashes.
            /// </summary>
            public override int GetHashCode()
            {
                return 11 + 13 * _keyView.GetHashCode() +
                            17 * _primaryOrientation.GetHashCode() +
                            23 * _pointOfInterest.GetHashCode() +
                            29 * _orientation.GetHashCode();
            }

            public IKeyView KeyView { get { return _keyView; }}
            public Orientation PrimaryOrientation { get { return _primaryOrientation; }}
            public Vector3 PointOfInterest { get { return _pointOfInterest; }}
            public Matrix44 Orientation { get { return _orientation; }}
        }

        private IReadOnlyState<Matrix44> _patientToImage;
        private IReadOnlyState<ImmutableCollection<IKeyView>> _keyViews;

        private IReadOnlyState<ImmutableCollection<CoplanarKeyViewData>> _keyViewData; 

        public MprCoplanarKeyViews(IReadOnlyState<ImmutableCollection<IKeyView>> keyViews,
                                   IReadOnlyState<Matrix44> patientToImage)
            :base(KeyViewCollectionEqualityComparer.Instance)
        {
            _patientToImage = patientToImage;
            _keyViews = keyViews;

            AcceptInput("PatientToImage", patientToImage);
            AcceptInput("KeyViews", _keyViews);

            // The extracted data is derived eagerly from the key views and is itself registered as
            // an input. This lets DoComputation read the prepared snapshots instead of casting
            // every key view's state on each run.
            _keyViewData = keyViews.EagerDerived(ComputeCachedKeyViewData);
            AcceptInput("KeyViewData", _keyViewData);
        }

        protected override ImmutableCollection<IKeyView> DoComputation()
        {
            // Inverting gives image-to-patient. Transforming the origin with it gives the viewing
            // location in patient space, and GetViewLook gives the look direction.
            var imageToPatient = _patientToImage.Value.Invert();

            var viewingLocation = imageToPatient.Transform(default(Vector3));
            var viewingLook = imageToPatient.GetViewLook();

            var coplanarKeyViews = new List<IKeyView>();

            foreach (var keyViewData in _keyViewData.Value)
            {
                // Joins the key view's rotation with the plane orientation for its primary
                // orientation, then inverts the result. That gives the key view's patient-to-image
                // matrix, from which its look direction is taken.
                var orientationPatientToImage =
                    Matrix44.ConnectSpaces(keyViewData.Orientation.RotationElements(),
                                           PlaneOrientation.GetPlaneOrientation(keyViewData.PrimaryOrientation))
                            .Invert();

                var keyViewPot = keyViewData.PointOfInterest;
                var keyViewLook = orientationPatientToImage.GetViewLook();

                // Passes the current view's point and look alongside the key view's, with the
                // distance tolerance in millimetres and the angle tolerance in radians.
                if (Helpers.AreCoplanar(keyViewPot, keyViewLook,
                                        viewingLocation, viewingLook,
                                        AnnotationTolerances.DistanceInMM, AnnotationTolerances.AngleInRadians))
                {
                    coplanarKeyViews.Add(keyViewData.KeyView);
                }
            }

            return new ImmutableCollection<IKeyView>(coplanarKeyViews);
        }

        /// <summary>
        /// Invalid inputs give an empty collection reported as success, so consumers see no
        /// coplanar key views rather than a failed state.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out ImmutableCollection<IKeyView> value)
        {
            value = ImmutableCollection<IKeyView>.Empty;
            return true;
        }

        /// <summary>
        /// Key views whose KeyViewState is not a KeyViewStateMpr, including a null state, are
        /// skipped. The rest keep their input order.
        /// </summary>
        private static ImmutableCollection<CoplanarKeyViewData> ComputeCachedKeyViewData(ImmutableCollection<IKeyView> keyViews)
        {
            var cachedKeyViewData =
                new ImmutableCollection<CoplanarKeyViewData>(keyViews.Select(keyView => new
                {
                    KeyView = keyView, 
                    ViewState = keyView.KeyViewState as KeyViewStateMpr
                })
                    .Where(keyViewData => keyViewData.ViewState != null)
                    .Select(keyViewData => new CoplanarKeyViewData(keyViewData.KeyView,
                                                                   keyViewData.ViewState.MprOrientation,
                                                                   keyViewData.ViewState.PointOfInterest,
                                                                   keyViewData.ViewState.PatientOrientation)));
            return cachedKeyViewData;
        }
    }
}
