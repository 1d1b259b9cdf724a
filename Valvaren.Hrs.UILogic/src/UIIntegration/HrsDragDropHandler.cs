using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.UIIntegration
{
    /// <summary>
    /// A window that takes sequences and thumbnails dragged from the host. Coordinates are in
    /// screen space.
    /// </summary>
    public interface IHrsDropTarget
    {
        bool IsDropTargetValid(int left, int top, bool isThumbnail, bool isUnviewedSequence);

        bool PerformDrop(int left, int top, bool isThumbnail, long studyId, Guid seqId, string seqDescription, Guid viewId);

        Guid Id { get; }
    }

    /// <summary>The host's drag and drop tool, which finds the drop target under a drag.</summary>
    public interface IHrsDragDropHandler
    {
        void RegisterHrsDropTarget(IntPtr wndHandle, IHrsDropTarget dropTarget, bool bRegister);
    }

    /// <summary>
    /// Links the managed drop targets to the host's drag and drop tool. Targets registered before
    /// the tool is set are handed to it when it is set.
    /// </summary>
    public sealed class HrsDragDropHandler
    {
        private static readonly HrsDragDropHandler _instance = new HrsDragDropHandler();

        private readonly Dictionary<IntPtr, IHrsDropTarget> _dropTargets = new Dictionary<IntPtr, IHrsDropTarget>();
        private IHrsDragDropHandler _handler;

        private HrsDragDropHandler()
        {
        }

        public static HrsDragDropHandler Get()
        {
            return _instance;
        }

        /// <summary>Sets the host's tool; null when the tool terminates.</summary>
        public void SetHrsDragDropHandler(IHrsDragDropHandler handler)
        {
            _handler = handler;
            if (_handler != null)
            {
                foreach (var dropTarget in _dropTargets)
                {
                    _handler.RegisterHrsDropTarget(dropTarget.Key, dropTarget.Value, true);
                }
            }
        }

        public void RegisterHrsDropTarget(IntPtr wndHandle, IHrsDropTarget dropTarget, bool bRegister)
        {
            if (bRegister)
            {
                _dropTargets[wndHandle] = dropTarget;
            }
            else
            {
                _dropTargets.Remove(wndHandle);
            }
            if (_handler != null)
            {
                _handler.RegisterHrsDropTarget(wndHandle, dropTarget, bRegister);
            }
        }
    }
}
