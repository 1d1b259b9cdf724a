/*
 * Immutable message carrying a new intensity transform. Only the source is null-checked, so
 * IntensityTransform can be null and receivers must allow for that.
 */
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.VR.Message
{
	public class SetIntensityTransformMessage : IMainMessage
	{
		#region Constructors

		public SetIntensityTransformMessage(MessageSource source, IntensityTransform intensityTransform)
		{
			if (source == null) {
				throw new ArgumentNullException ("source");
			}
			Source = source;
			IntensityTransform = intensityTransform;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }
		public IntensityTransform IntensityTransform { get; private set; }

		#endregion
	}
}
