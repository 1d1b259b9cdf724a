using System;
using System.Windows.Threading;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>RootSynchronizer: it mirrors the host's root element into 005's Root.</summary>
    internal sealed partial class RootSynchronizer : IChildActivationEvents
    {
        internal RootSynchronizer() : base(Module1.GetPresentationRoot())
        {
            _eventListener = new PresentationElementListener2();
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateRoot), null);
            MtaThread.Execute(true, AdviseToUnmanaged, null);
        }

        /// <summary>A study context element: its synchronizer makes the managed study context.</summary>
        protected override void CreateChildSynchronizer(object[] args)
        {
            var node = (msclr.com.SequenceViewport)args[0];
            TryAddChildSynchronizer(node, () => new StudyContextSynchronizer(node, _root));
        }

        /// <summary>A study context element turned active or inactive: the root's active study context follows (on the application thread).</summary>
        void IChildActivationEvents.ChildActivated(Guid id, bool active)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(SetActiveStudyContext), new object[] { active, id });
        }
    }
}
