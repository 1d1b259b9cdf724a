/*
 * Offers static lookups over the presentation model: finding which socket group holds a view
 * context, and reading a sequence from a view context.
 */
using System;

using PMRoot=Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed class SynchronizerSupport
    {
        /// <param name="viewContextId">the view context in question - required</param>
        /// <param name="groupId">receives the id of the socket group whose socket holds the view context</param>
        /// <returns>bool if the groupId was returned by reference</returns>
        static public bool TryGetSocketGroupId(Guid viewContextId, ref Guid groupId)
        {
            PMRoot.IViewContextSocket socket;

            // Only the active display protocol is searched, and when there is none the method
            // returns false with groupId left at its incoming value.
            PMRoot.DisplayProtocol displayProtocol = PMRoot.Root.GetRoot().ActiveDisplayProtocol;
            if (displayProtocol == null)
                return (false);

            // Walks the clinical applications, then their socket groups, then their sockets, and
            // stops at the first socket whose view context id matches.
            foreach (PMRoot.IClinicalLogic clinicalApplication in displayProtocol.ClinicalApplications)
            {
                foreach (PMRoot.IViewContextSocketGroup socketGroup in clinicalApplication.SocketGroups)
                {
                    foreach (PMRoot.IViewContextSocket viewContextSocket in socketGroup.Sockets)
                    {
                        socket = viewContextSocket;
                        // Empty sockets are skipped.
                        if (socket.ViewContext == null) continue;
                        if (socket.ViewContext.Id != viewContextId) continue;
                        groupId = socketGroup.Id;
                        return (true);
                    }
                }
            }

            return (false);
        }

        /// <summary>
        /// Returns true only when the view context is an IContextSequence whose Sequence.Value is
        /// non-null, and a null viewContext also gives false.
        /// </summary>
        static public bool TryGetSequence(PMRoot.IViewContext viewContext, out Valvaren.Hrs.DomainObjects.ISequence sequence)
        {
            sequence = null;

            PMRoot.IContextSequence contextSequence = viewContext as PMRoot.IContextSequence;
            if (contextSequence != null)
            {
                sequence = contextSequence.Sequence.Value;
            }

            return (sequence != null);
        }

        private SynchronizerSupport()
        {
        }
    }
}
