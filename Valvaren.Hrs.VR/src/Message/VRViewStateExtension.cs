/*
 * Message extension attaching a VR view state and its frame of reference id to a message source.
 * All three arguments are required. A null source, a null state, or a null or empty id each throws
 * ArgumentNullException (the empty string included), and the values cannot change afterwards.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.VR.Control;
using System;

namespace Valvaren.Hrs.VR.Message
{
	public class VRViewStateExtension : IMessageExtension
	{
		#region Constructors

		public VRViewStateExtension (MessageSource source, string frameOfReferenceId, VRViewState currentState)
		{
			if (source == null) {
				throw new ArgumentNullException ("source");
			}
			if (string.IsNullOrEmpty (frameOfReferenceId)) {
				throw new ArgumentNullException ("frameOfReferenceId");
			}
			if (currentState == null) {
				throw new ArgumentNullException ("currentState");
			}
			Source = source;
			FrameOfReferenceId = frameOfReferenceId;
			CurrentState = currentState;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }
		public string FrameOfReferenceId { get; private set; }
		public VRViewState CurrentState { get; private set; }

		#endregion
	}
}
