using System;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Provide interface for determining if the registration between control and its children are ambiguous.
    /// </summary>
    public interface IRegistrationChecker
    {
        /// <summary>
        /// The registration may be ambiguous.  Evaluate the criteria
        /// of the interface implementer to determine if any registration in this context should be 
        /// considered ambiguous.
        /// </summary>
        /// <returns>True if registration should be considered as ambiguous, false otherwise</returns>
        bool IsRegistrationAmbiguous(Guid? activeView, ImmutableDictionary<Guid, string> visibleViewsFrameOfReferenceId);
    }
}
