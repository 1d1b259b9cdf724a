using System;
using System.Windows.Threading;
using HRS;
using Valvaren.Hrs.CliUtils;
using PMRoot = Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>StageSynchronizer: a stage element mirrored into its display protocol's stages.</summary>
    internal sealed partial class StageSynchronizer : IElementMoveEvents
    {
        internal StageSynchronizer(msclr.com.SequenceViewport node, PMRoot.DisplayProtocol displayProtocol) : base(node)
        {
            _eventListener = new PresentationElementListener();
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateStage), new object[] { ElementId(node), displayProtocol });
            MtaThread.Execute(false, Initialize, null);
        }

        /// <summary>The stage of the id (the one the display protocol has, or a new one added to it).</summary>
        private void CreateStage(object[] args)
        {
            var id = (Guid)args[0];
            var displayProtocol = (PMRoot.DisplayProtocol)args[1];
            int index = displayProtocol.Stages.IndexOf(new PMRoot.Stage(id));
            _stage = index == -1 ? new PMRoot.Stage(id) : displayProtocol.Stages[index];
            CreateChildrenSynchronizers();
            CreateDefaultAddonSynchronizers();
            if (index == -1)
            {
                displayProtocol.Stages.Add(_stage);
            }
        }

        /// <summary>A display area element: its synchronizer makes the stage's display area.</summary>
        protected override void CreateChildSynchronizer(object[] args)
        {
            var node = (msclr.com.SequenceViewport)args[0];
            TryAddChildSynchronizer(node, () => new DisplayAreaSynchronizer(node, _stage));
        }

        protected override unsafe void ChildAdded(IRenterixPEPresentationElement* element)
        {
            CreateChildSynchronizer(element);
        }

        protected override unsafe void ChildRemoved(IRenterixPEPresentationElement* element)
        {
            RemoveChildSynchronizerWithCollect(element);
        }

        /// <summary>The stage element moved among its display protocol's stages: the managed stage moves too (on the application thread).</summary>
        void IElementMoveEvents.Moved(int index)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(SetStagePosition), new object[] { index });
        }
    }
}
