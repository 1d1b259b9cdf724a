/*
 * Extension describing one view: its id, its group, its frame of reference, an invariant patient
 * rotation matrix, an invariant point of interest, and whether it is the active view. Only source
 * and frameOfReference are checked for null.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class RegisterAllMessageViewExtension : IMessageExtension
    {
        /// <summary>
        /// The frame of reference is passed as an IFrameOfReference object rather than an id
        /// string, so only a null check applies. The Guid, group id, matrix and vector are stored
        /// exactly as given.
        /// </summary>
        public RegisterAllMessageViewExtension(MessageSource source, Guid viewId, UniqueGroupId groupId, IFrameOfReference frameOfReference, Matrix44 invariantPatientRotation, Vector3 invariantPointOfInterest, bool activeView)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (frameOfReference == null)
            {
                throw new ArgumentNullException("frameOfReference");
            }

            Source = source;
            ViewId = viewId;
            GroupId = groupId;
            FrameOfReference = frameOfReference;
            InvariantPatientRotation = invariantPatientRotation;
            InvariantPointOfInterest = invariantPointOfInterest;
            ActiveView = activeView;
        }

        public MessageSource Source { get; private set; }
        public Guid ViewId { get; private set; }
        public UniqueGroupId GroupId { get; private set; }
        public IFrameOfReference FrameOfReference { get; private set; }
        public Matrix44 InvariantPatientRotation { get; private set; }
        public Vector3 InvariantPointOfInterest { get; private set; }
        public bool ActiveView { get; private set; }
    }
}
