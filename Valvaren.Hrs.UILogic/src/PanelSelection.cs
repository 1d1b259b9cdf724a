using System.Collections.Generic;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// What the user picked in the layout window: a grid size (columns, rows), a clinical layout,
    /// stretch-to-next, or nothing (canceled).
    /// </summary>
    public sealed class PanelSelection
    {
        private readonly bool _picked;

        /// <summary>
        /// Nothing picked: the selection is canceled.
        /// </summary>
        public PanelSelection()
        {
        }

        public PanelSelection(Pair<int> layoutSize)
        {
            LayoutSize = layoutSize;
            _picked = true;
        }

        public PanelSelection(bool stretchToNext)
        {
            StretchToNextSelected = stretchToNext;
            _picked = stretchToNext;
        }

        public PanelSelection(KeyValuePair<ClinicalLayout, string> clinicalLayoutWithId)
        {
            ClinicalLayoutWithId = clinicalLayoutWithId;
            LayoutSelected = true;
            _picked = true;
        }

        public bool Canceled
        {
            get { return !_picked; }
        }

        public Pair<int> LayoutSize { get; private set; }

        public bool StretchToNextSelected { get; private set; }

        public bool LayoutSelected { get; private set; }

        public KeyValuePair<ClinicalLayout, string> ClinicalLayoutWithId { get; private set; }
    }
}
