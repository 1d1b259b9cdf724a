#region Using Directives

using System.Collections.Generic;
using System.Windows;

using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the Layout UI View.
    /// </summary>
    public interface IPresenterLayout
    {
        /// <summary>
        /// Prepares the layout data ahead of showing the layout UI.
        /// </summary>
        void Preload();
        void ExecuteUI();
        void ChangeLayout();

        /// <summary>
        /// Gets whether Layout has been selected or not.
        /// </summary>
        bool LayoutSelected { get; }

        /// <summary>
        /// Gets the selected Layout size.
        /// </summary>
        Pair<int> LayoutSize { get; }

        /// <summary>
        /// Gets whether StretchToNext has been selected or not.
        /// </summary>
        bool StretchToNextSelected { get; }

        /// <summary>
        /// Screen position where the layout UI is shown.
        /// </summary>
        Point Position { get; set; }
        bool ViewportMode { get; set; }
        bool FloatingDisplayAreaMode { get; set; }
        bool StretchToNextEnabled { get; set; }
        /// <summary>
        /// Grid sizes offered as default layout choices.
        /// </summary>
        IList<Pair<int>> DefaultLayouts { get; set; }
        bool ClinicalLayoutsEnabled { get; set; }
        /// <summary>
        /// Identifies the floating display area the layout applies to when FloatingDisplayAreaMode
        /// is set.
        /// </summary>
        System.Guid FloatingDisplayAreaGuid { get; set; }
    }
}
