namespace Valvaren.Hrs.Common.Control
{
    using Valvaren.Hrs.DomainObjects;

    /// <summary>
    /// Interface to provide access to view state information.
    /// </summary>
    public interface IViewState
    {
        /// <summary>
        /// The orientation of the patient within the viewing plane.
        /// </summary>
        Matrix44 PatientRotation { get; }

        /// <summary>
        /// The current pan in the specified plane.
        /// </summary>
        Vector3 Pan { get; }
    }
}
