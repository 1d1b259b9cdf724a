using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic;
using Xunit;
using HostTool = Valvaren.Hrs.HrsDragDropHandler;

namespace Tests.UILogic
{
    public class UILogicTests
    {
        // Most presenters are WPF dialogs or read the WPF-backed settings, so for them only the
        // lookup in the shipped ViewPresenters.xml (beside the main library) runs.
        [Fact]
        public void UIFactory_finds_the_presenters_the_code_asks_for_in_the_shipped_ViewPresenters_xml()
        {
            Assert.True(UIFactory.Contains<IPresenterLayout>());
            Assert.True(UIFactory.Contains<IPresenterYesNo>());
            Assert.True(UIFactory.Contains<IPresenterWarning>());
            Assert.True(UIFactory.Contains("IPresenterWarning"));
            Assert.True(UIFactory.Contains<IPresenterPreset3DConfirmation>());
            // The context menu's presenter is built with its view (which needs WPF only to open).
            Assert.IsType<Valvaren.Hrs.UILogic.Presenters.ContextMenu>(UIFactory.Get<IPresenterContextMenu>());
            // The layout window's advanced UI, asked for by the clinical application's id.
            Assert.True(UIFactory.Contains("MprCompare"));

            // An id that is not declared throws instead of building something else.
            Assert.ThrowsAny<Exception>(() => UIFactory.Get("NoSuchPresenter"));
        }

        [Fact]
        public void FindPositionForWindow_keeps_a_window_attached_to_its_parent_on_the_monitor()
        {
            var monitor = new Rect(0, 0, 1920, 1080);

            // Right of the parent fits: the window stays at the wished top-left.
            var fits = UIHelpers.FindPositionForWindow(new HrsWindowPosition { TopLeft = new Point(500, 100), ParentRect = new Rect(100, 100, 400, 300), MonitorRect = monitor, Alignment = HrsWindowAlignment.ParentRect }, 300, 200);
            Assert.Equal(new Rect(500, 100, 300, 200), fits);

            // Right of the parent would leave the monitor: the window goes on the parent's left.
            var left = UIHelpers.FindPositionForWindow(new HrsWindowPosition { TopLeft = new Point(1800, 100), ParentRect = new Rect(1400, 100, 400, 300), MonitorRect = monitor, Alignment = HrsWindowAlignment.ParentRect }, 300, 200);
            Assert.Equal(new Point(1100, 100), left.TopLeft);

            // Without a parent the window is pushed back inside the monitor.
            var clamped = UIHelpers.FindPositionForWindow(new HrsWindowPosition { TopLeft = new Point(1800, 1000), MonitorRect = monitor, Alignment = HrsWindowAlignment.TopLeft }, 300, 200);
            Assert.Equal(new Point(1620, 880), clamped.TopLeft);
        }

        private sealed class DropTarget : IHrsDropTarget
        {
            public bool IsDropTargetValid(int left, int top, bool isThumbnail, bool isUnviewedSequence) { return true; }
            public bool PerformDrop(int left, int top, bool isThumbnail, long studyId, Guid seqId, string seqDescription, Guid viewId) { return true; }
            public Guid Id { get { return Guid.Empty; } }
        }

        // A window registers as drop target (028) before or after the host's drag and drop tool
        // (034) is made; either way the tool holds the window, and an unregistered one leaves it.
        // The host makes the tool with its native tool, which only it has (null here: only the
        // tool's lookups under a drag use it), so the tool's targets are read where it keeps them.
        [Fact]
        public unsafe void Drop_targets_reach_the_host_tool_whenever_it_is_set()
        {
            var early = new DropTarget();
            var late = new DropTarget();
            var gone = new DropTarget();
            HrsDragDropHandler.Get().RegisterHrsDropTarget(new IntPtr(1), early, true);
            HrsDragDropHandler.Get().RegisterHrsDropTarget(new IntPtr(3), gone, true);
            HrsDragDropHandler.Get().RegisterHrsDropTarget(new IntPtr(3), gone, false);
            var tool = new HostTool(null, 0);
            try
            {
                HrsDragDropHandler.Get().RegisterHrsDropTarget(new IntPtr(2), late, true);

                var targets = (Dictionary<IntPtr, IHrsDropTarget>)typeof(HostTool).GetField("_dropTargets", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tool);
                Assert.Same(early, targets[new IntPtr(1)]);
                Assert.Same(late, targets[new IntPtr(2)]);
                Assert.False(targets.ContainsKey(new IntPtr(3)));
            }
            finally
            {
                HrsDragDropHandler.Get().RegisterHrsDropTarget(new IntPtr(1), early, false);
                HrsDragDropHandler.Get().RegisterHrsDropTarget(new IntPtr(2), late, false);
                tool.Terminate();
            }
        }
    }
}
