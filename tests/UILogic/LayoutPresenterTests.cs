/*
 * Drives the layout presenter Layout with a view that returns whatever PanelSelection the test
 * sets. It checks that the presenter hands itself to the view through Initialize, reads a catalog
 * holding exactly one clinical application layout, and turns the view's selection into the grid
 * size that Execute returns.
 */
using System.Linq;
using Valvaren.Hrs;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Xunit;

namespace Tests.UILogic
{
    public class LayoutPresenterTests
    {
        /// <summary>
        /// Execute returns the Selection field as it stands at the moment of the call, so the test
        /// can change it between calls. Initialize stores the presenter it receives so the test can
        /// check which object the presenter passed in.
        /// </summary>
        private class PickingView : IViewLayout
        {
            public PanelSelection Selection;
            public Layout Presenter;
            public void Initialize(Layout presenterLayout) { Presenter = presenterLayout; }
            public PanelSelection Execute() { return Selection; }
            public void Terminate() { }
        }

        // The layout window's presenter reads the shipped ClinicalLayouts.xml and answers the
        // grid its view picked; cancel and stretch-to-next answer no size.
        [Fact]
        public void Layout_reads_the_shipped_catalog_and_answers_the_grid_the_view_picked()
        {
            var view = new PickingView { Selection = new PanelSelection(new Pair<int>(2, 3)) };
            var layout = new Layout(view);
            Assert.Equal("MprCompare", layout.LayoutCatalog.ClinicalApplicationLayouts.Single().Id);

            Assert.Equal(new Pair<int>(2, 3), layout.Execute());
            Assert.Same(layout, view.Presenter);

            // Selections built without a size must yield the default Pair, not the 2 by 3 picked
            // just before, so Execute does not carry over the last answer.
            view.Selection = new PanelSelection(true);
            Assert.Equal(new Pair<int>(), layout.Execute());
            view.Selection = new PanelSelection();
            Assert.Equal(new Pair<int>(), layout.Execute());
        }
    }
}
