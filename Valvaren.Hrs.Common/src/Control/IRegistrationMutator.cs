/*
 * Registers displayed series and removes registration, either across a collection of distinct
 * frames of reference or for the single frame of the active series.
 */
#region Using Directives

using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

#endregion

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Interface for registering displayed series and for removing their registration.
    /// </summary>
    public interface IRegistrationMutator
    {
        #region Public Methods
        /// <summary>
        /// Takes frames of reference keyed by view id, and takes rotations and points of interest
        /// keyed by string.
        /// </summary>
        void RegisterAll(Guid? activeView, ImmutableCollection<IViewContext> activeGroupViewContexts, ImmutableDictionary<Guid, IFrameOfReference> visibleViewsFrameOfReference, ImmutableDictionary<string, Matrix44> patientRotations, ImmutableDictionary<string, Vector3> pointsOfInterest);

        void RemoveAllRegistration(ImmutableCollection<IFrameOfReference> distinctFramesOfReference);

        void RemoveActiveSeriesRegistration(IFrameOfReference frameOfReference);
        #endregion
    }
}
