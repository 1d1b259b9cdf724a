using System;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Orientation = Valvaren.Hrs.Orientation;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// State object represent the direction of the main axis'
    /// The directions are setup so the first is vertical and the second is horizontal.
    /// The directions start from the origin and go outwards.
    /// So if the first direction is (0,1) then the plane whose normal is the same as this main axis will always have this direction at the vertical main axis.
    /// The directions are for the two perpendicular (of each other) main axis's
    /// </summary>
    public sealed class RelativeViewPlaneDirection : SimpleDerivedStateCache<Pair<Vector2>>
    {
        #region Fields

        private readonly IReadOnlyState<Matrix44> _orientationMatrix;
        private readonly IReadOnlyState<Orientation> _primaryOrientation;
        private readonly IReadOnlyState<Matrix44> _patientToView;

        #endregion

        #region Ctors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="orientationMatrix">The orientation matrix.</param>
        /// <param name="primaryOrientation">The orientation.</param>
        /// <param name="patientToView">The patient to view.</param>
        public RelativeViewPlaneDirection(IReadOnlyState<Matrix44> orientationMatrix,
            IReadOnlyState<Orientation> primaryOrientation,
            IReadOnlyState<Matrix44> patientToView)
        {
            if (orientationMatrix == null)
            {
                throw new ArgumentNullException("orientationMatrix");
            }

            if (primaryOrientation == null)
            {
                throw new ArgumentNullException("primaryOrientation");
            }

            if (patientToView == null)
            {
                throw new ArgumentNullException("patientToView");
            }

            _orientationMatrix = orientationMatrix;
            _primaryOrientation = primaryOrientation;
            _patientToView = patientToView;

            AcceptInput("OrientationMatrix", _orientationMatrix);
            AcceptInput("PrimaryOrientation", _primaryOrientation);
            AcceptInput("PatientToView", _patientToView);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Computes the current relative view plane directions.
        /// </summary>
        /// <returns>The computed relative view plane directions.</returns>
        protected override Pair<Vector2> DoComputation()
        {
            Pair<Orientation, Orientation> secondaryAndTertiary = GetSecondaryAndTertiaryOrientation(_primaryOrientation.Value);
            Vector2 firstPlaneMainVectorInViewSpace = CalculateDirectionFromTransform(secondaryAndTertiary.First, _orientationMatrix.Value, _patientToView.Value);
            Vector2 secondPlaneMainVectorInViewSpace = CalculateDirectionFromTransform(secondaryAndTertiary.Second, _orientationMatrix.Value, _patientToView.Value);

            return new Pair<Vector2>(firstPlaneMainVectorInViewSpace, secondPlaneMainVectorInViewSpace);
        }

        /// <summary>
        /// Get the secondary and tertiary orientations from the primary orientation.
        /// </summary>
        /// <param name="primaryOrientation">The primary orientation.</param>
        /// <returns>A pair of the secondary and tertiary orientation.</returns>
        private static Pair<Orientation, Orientation> GetSecondaryAndTertiaryOrientation(Orientation primaryOrientation)
        {
            switch (primaryOrientation)
            {
                case Orientation.Axial:
                    {
                        // The primary plane's own axis is excluded, and the other two are returned
                        // as First then Second. Axial yields Coronal first, then Sagittal.
                        return new Pair<Orientation, Orientation>(Orientation.Coronal, Orientation.Sagittal);
                    }
                case Orientation.Coronal:
                    {
                        return new Pair<Orientation, Orientation>(Orientation.Axial, Orientation.Sagittal);
                    }
                case Orientation.Sagittal:
                    {
                        return new Pair<Orientation, Orientation>(Orientation.Axial, Orientation.Coronal);
                    }
                default:
                    {
                        throw new ArgumentException("Unsupported Orientation value: " + primaryOrientation, "primaryOrientation");
                    }
            }
        }

        /// <summary>
        /// Calulates the direction of the given patient space axis in the view space.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <param name="orientationMatrix">The orientation matrix.</param>
        /// <param name="patientToViewMatrix">The patient to view matrix.</param>
        /// <returns>The direction of the main axis in the view space.</returns>
        private static Vector2 CalculateDirectionFromTransform(Orientation orientation, Matrix44 orientationMatrix, Matrix44 patientToViewMatrix)
        {
            Matrix44 invPlaneOrientation = PlaneOrientation.GetPlaneOrientation(orientation);
            // Z is the plane normal in that plane's own space, so the normal is mapped back
            // through both inverted matrices into patient space.
            Vector3 directionInNormalSpace = new Vector3(0, 0, 1);
            directionInNormalSpace = invPlaneOrientation.Invert().Transform33(directionInNormalSpace);
            directionInNormalSpace = orientationMatrix.Invert().Transform33(directionInNormalSpace);
            Vector3 directionInViewSpace = patientToViewMatrix.Transform33(directionInNormalSpace);
            // Only the in-view X and Y are kept. Normalize requires a non-zero projection, and a
            // normal lying along the view direction has a zero projection here.
            return new Vector2(directionInViewSpace.X, directionInViewSpace.Y).Normalize();
        }
        #endregion
    }
}
