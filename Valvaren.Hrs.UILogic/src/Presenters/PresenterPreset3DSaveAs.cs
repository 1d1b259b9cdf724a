using System;

namespace Valvaren.Hrs.UILogic.Presenters
{
	/// <summary>
	/// Presents the dialog for saving a 3D preset under a new name.
	/// </summary>
	public class PresenterPreset3DSaveAs : IPresenterPreset3DSaveAs
	{
		private IViewPreset3DSaveAs _viewPreset3DSaveAs;

		/// <summary>
		/// Creates an instance of the PresenterPreset3DSaveAs class
		/// </summary>
		/// <param name="viewPreset3DSaveAs">See <see cref="Valvaren.Hrs.UILogic.IViewPreset3DSaveAs"/></param>
		public PresenterPreset3DSaveAs(IViewPreset3DSaveAs viewPreset3DSaveAs)
		{
			if (viewPreset3DSaveAs == null) { throw new ArgumentNullException("viewPreset3DSaveAs"); }
			_viewPreset3DSaveAs = viewPreset3DSaveAs;
		}

		/// <summary>
		/// Execute the view.
		/// 
		/// </summary>
		public void Execute()
		{
			_viewPreset3DSaveAs.Initialize(this);
			_viewPreset3DSaveAs.Execute();
		}

		/// <summary>
		/// Null until assigned. Set it before Execute if the view reads it while opening.
		/// </summary>
		public Preset3DSaveAsData SaveAsData
		{
			get;
			set;
		}
	}
}
