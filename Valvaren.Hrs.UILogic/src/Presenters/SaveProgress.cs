using System;
using System.Diagnostics.CodeAnalysis;


namespace Valvaren.Hrs.UILogic.Presenters
{
	/// <summary>
	/// Presents a progress window.
	/// </summary>
	public class SaveProgress : IPresenterProgress
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of the SaveProgress class
		/// </summary>
		/// <param name="saveProgress">See <see cref="Valvaren.Hrs.UILogic.IViewProgress"/></param>
		public SaveProgress(IViewProgress saveProgress)
		{
			if (saveProgress == null) { throw new ArgumentNullException("saveProgress"); }
			// The view is required. The caption and message may still be null, as they have no
			// default.
			_saveProgress = saveProgress;
		}
		#endregion constructor


		#region IPresenterProgress implementation
		/// <summary>
		/// the window caption.
		/// </summary>
		public string Caption
		{
			// Caption and Message are null until set, unlike the empty-string defaults of the
			// other dialogs.
			get { return _caption; }
			set { _caption = value; }
		}

		/// <summary>
		/// the progress message.
		/// </summary>
		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
		#endregion IPresenterProgress implementation

		#region public methods
		/// <summary>
		/// Execute the view.
		/// 
		/// </summary>
		public void Execute()
		{
			// Set Caption and Message before this call, since Initialize gives the view this
			// presenter.
			_saveProgress.Initialize(this);
			_saveProgress.Execute();
		}

		/// <summary>
		/// Destroys the window
		/// </summary>
		public void Terminate()
		{
			// Destroys the window through the view. This presenter keeps no state saying it was
			// closed.
			_saveProgress.Terminate();
		}
		#endregion public methods
		#region Private data members

		private string _caption;
		private string _message;
		private IViewProgress _saveProgress;

		#endregion
	}
}
