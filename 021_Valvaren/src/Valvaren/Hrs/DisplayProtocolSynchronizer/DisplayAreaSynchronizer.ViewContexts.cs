using System;
using System.Windows.Threading;
using msclr._detail;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// DisplayAreaSynchronizer: a display area element (on the monitor its "Monitor"
    /// value names) mirrored into its stage's display areas, and view contexts the managed side
    /// adds made as elements of the area.
    /// </summary>
    internal sealed partial class DisplayAreaSynchronizer : IElementVisibilityEvents
    {
        internal DisplayAreaSynchronizer(msclr.com.SequenceViewport node, Stage stage) : base(node)
        {
            _eventListener = new UnmanagedEventListener();
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateDisplayArea), new object[] { ElementId(node), stage, ElementValue<Guid>(node, "Monitor") });
            MtaThread.Execute(false, Initialize, null);
        }

        /// <summary>A view element: its synchronizer makes the area's view context.</summary>
        protected override void CreateChildSynchronizer(object[] args)
        {
            CreateViewContextSynchronizer((msclr.com.SequenceViewport)args[0]);
        }

        /// <summary>Written beside ViewContextSynchronizer, which comes with it.</summary>
        partial void CreateViewContextSynchronizer(msclr.com.SequenceViewport node);

        /// <summary>The area element was shown or hidden on a monitor: the area's monitor information follows (on the application thread).</summary>
        void IElementVisibilityEvents.VisibilityChanged(bool visible, Guid monitor)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(UpdateMonitorInfo), new object[] { visible, monitor });
        }

        protected override unsafe void ChildAdded(HRS.IRenterixPEPresentationElement* element)
        {
            CreateChildSynchronizer(element);
        }

        protected override unsafe void ChildRemoved(HRS.IRenterixPEPresentationElement* element)
        {
            RemoveChildSynchronizerWithCollect(element);
        }

        /// <summary>View contexts the managed side removed: their elements go from the area (the native side then removes their synchronizers).</summary>
        private unsafe void RemoveOldViewContextSynchronizers(System.Collections.IList oldItems)
        {
            if (oldItems == null)
            {
                return;
            }
            using (ElementPointerHandle handle = new ElementPointerHandle(_unmanagedNode.GetInterface()))
            {
                foreach (IViewContext viewContext in oldItems)
                {
                    handle.op_MemberSelection()->RemoveChild(viewContext.Id);
                }
            }
        }

        /// <summary>The managed area was cleared: every view element goes.</summary>
        private unsafe void RemoveAllViewContextSynchronizer()
        {
            using (ElementPointerHandle handle = new ElementPointerHandle(_unmanagedNode.GetInterface()))
            {
                int count;
                handle.op_MemberSelection()->GetChildCount(out count);
                for (int i = count - 1; i >= 0; i--)
                {
                    HRS.IRenterixPEPresentationElement* child;
                    if (handle.op_MemberSelection()->GetChild(i, &child) >= 0)
                    {
                        handle.op_MemberSelection()->RemoveChild(ElementId(child));
                        SAL.ComObject.Release(child);
                    }
                }
            }
        }

        private void ReplaceViewContextSyncronizer(IViewContext oldViewContext, IViewContext newViewContext)
        {
            RemoveOldViewContextSynchronizers(new[] { oldViewContext });
            if (newViewContext != null)
            {
                CreateUnmanagedSequenceViewport(newViewContext, 0);
            }
        }

        /// <summary>A view context the managed side added: the area's element gets a view element of the same id.</summary>
        private unsafe void CreateUnmanagedSequenceViewport(IViewContext viewContext, int position)
        {
            if (ChildSynchronizerExists(viewContext.Id))
            {
                return;
            }
            using (ElementPointerHandle handle = new ElementPointerHandle(_unmanagedNode.GetInterface()))
            {
                handle.op_MemberSelection()->AddChild(viewContext.Id, "ViewContext", position);
            }
        }
    }
}
