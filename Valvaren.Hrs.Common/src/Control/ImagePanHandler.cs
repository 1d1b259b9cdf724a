namespace Valvaren.Hrs.Common.Control
{
	using Valvaren.Hrs.Common.Message;
	using Valvaren.Hrs.Framework;
	using Valvaren.Hrs.Framework.Transform;

	/// <summary>
	/// Handles setting image pan messages.
	/// </summary>
	public class ImagePanHandler
	{
		#region Fields
		private IPanMutator _panMutator;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ImagePanHandler"/> class.
		/// </summary>
		/// <param name="panMutator">The pan state mutator.</param>
		public ImagePanHandler(IPanMutator panMutator)
		{
			if (panMutator == null)
			{
				// A null mutator fails here, at construction, rather than later on the first
				// message.
				throw new System.ArgumentNullException(nameof(panMutator));
			}

			_panMutator = panMutator;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Sets the image pan state with values from the specified message.
		/// </summary>
		/// <param name="message">The image pan message.</param>
		public void HandleSetImagePan(SetImagePanMessage message)
		{
			// The message's pan value is cast to Vector3 before it is given to the mutator.
			_panMutator.SetImagePan((Vector3)message.ImagePan);
		}
		#endregion
	}
}
