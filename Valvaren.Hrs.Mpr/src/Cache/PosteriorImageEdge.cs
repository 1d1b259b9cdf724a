using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Cached point on image edge along posterior direction in spatial coordinates
    /// </summary>
    public class PosteriorImageEdge : DerivedAnatomyViewEdge
    {
        /// <summary>
        /// Direction is computed once for the type in the static constructor and shared by every
        /// instance; only the host transform varies.
        /// </summary>
        private static readonly Vector3 _AnteriorToPosteriorInPatient;

        /// <summary>
        /// Construct the cache state.
        /// </summary>
        /// <param name="patientToImage">Required host spatial state for navigating into, and between, domains.</param>
        public PosteriorImageEdge( IReadOnlyState<Matrix44> patientToImage )
            : base( patientToImage.Derived( ( Matrix44 transform ) => ( Vector2 ) transform.Transform33( _AnteriorToPosteriorInPatient ) ) )
        {
        }

        static PosteriorImageEdge()
        {
            Matrix44 posteriorOrientation = Common.Cache.PlaneOrientation.PosteriorOrientation;

            // The posterior orientation's third basis axis, taken without translation, gives the
            // anterior-to-posterior direction in patient space.
            _AnteriorToPosteriorInPatient = posteriorOrientation.Transform33( new Vector3( 0, 0, 1 ) );
        }
    }
}
