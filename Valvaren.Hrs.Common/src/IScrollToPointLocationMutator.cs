/*
 * Sets a patient-space location to scroll to, or clears the one that was set.
 */
#region Using Directives

using Valvaren.Hrs.DomainObjects;

#endregion

namespace Valvaren.Hrs.Common
{
    public interface IScrollToPointLocationMutator
    {
        void SetScrollToPointLocation(PatientSpaceLocation location);
        void ClearScrollToPointLocation();
    }
}
