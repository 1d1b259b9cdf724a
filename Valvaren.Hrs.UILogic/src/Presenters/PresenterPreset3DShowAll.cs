using System;
using System.Diagnostics.CodeAnalysis;


namespace Valvaren.Hrs.UILogic.Presenters
{
	/// <summary>
	/// Presents the Enable/Disable/Show all dialog
	/// </summary>
	public class PresenterPreset3DShowAll : IPresenterPreset3DShowAll
	{
		private IViewPreset3DShowAll _viewPreset3DShowAll;

		#region Constructors

		/// <summary>
		/// Creates an instance of the PresenterPreset3DShowAll class
		/// </summary>
		/// <param name="viewPreset3DShowAll">See <see cref="Valvaren.Hrs.UILogic.IViewPreset3DShowAll"/></param>
		public PresenterPreset3DShowAll(IViewPreset3DShowAll viewPreset3DShowAll)
		{
			if (viewPreset3DShowAll == null) { throw new ArgumentNullException("viewPreset3DShowAll"); }
			_viewPreset3DShowAll = viewPreset3DShowAll;
		}

		#endregion Constructors

		#region implements IPresenterPreset3DShowAll

		/// <summary>
		/// The show all data
		/// </summary>
		public Preset3DShowAllData Preset3DShowData { get; set; }

		#endregion implements IPresenterPreset3DShowAll

		#region other public methods

		/// <summary>
		/// Execute the view.
		/// </summary>
		public void Execute()
		{
			// Initialize hands this presenter to the view first. Preset3DShowData should therefore
			// be assigned before Execute if the view reads it while opening. It is null until set.
			_viewPreset3DShowAll.Initialize(this);
			_viewPreset3DShowAll.Execute();
		}

		#endregion other public methods
	}
}
