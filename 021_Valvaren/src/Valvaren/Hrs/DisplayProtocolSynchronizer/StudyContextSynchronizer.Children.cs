/*
 * Mirrors a native study context element into the root's study contexts. The constructor queues
 * CreateStudyContext on the application thread and Initialize on the MTA thread. Each child
 * element the native side adds becomes, on the application thread, a display protocol synchronizer
 * bound to _studyContext, and each removed child has its synchronizer removed there, with memory
 * collected after.
 */
using System.Windows.Threading;
using HRS;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>StudyContextSynchronizer: a study context element mirrored into the root's study contexts.</summary>
    internal sealed partial class StudyContextSynchronizer
    {
        internal StudyContextSynchronizer(msclr.com.SequenceViewport node, Root root) : base(node)
        {
            _eventListener = new PresentationEventListener2();
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateStudyContext), new object[] { ElementId(node), root });
            MtaThread.Execute(false, Initialize, null);
        }

        /// <summary>A display protocol element: its synchronizer makes the context's display protocol.</summary>
        protected override void CreateChildSynchronizer(object[] args)
        {
            var node = (msclr.com.SequenceViewport)args[0];
            // If a synchronizer already exists for the child's element id, the node is disposed
            // and no second synchronizer is made, so a child reported twice is mirrored once.
            TryAddChildSynchronizer(node, () => new DisplayProtocolNodeSynchronizer(node, _studyContext));
        }

        protected override unsafe void ChildAdded(IRenterixPEPresentationElement* element)
        {
            CreateChildSynchronizer(element);
        }

        protected override unsafe void ChildRemoved(IRenterixPEPresentationElement* element)
        {
            RemoveChildSynchronizerWithCollect(element);
        }
    }
}
