/*
 * Message naming the anatomical region whose segmentation algorithm should be set.
 * PreconditionHelper rejects a null source; the region is stored as given without any check.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Message
{
	public class SetSegmentationAlgorithmMessage : IMainMessage
	{
		#region Constructors

		public SetSegmentationAlgorithmMessage(MessageSource source, AnatomicalRegion anatomicalRegion)
		{
			PreconditionHelper.CheckNotNull(source, "source");
			this.Source = source;
			this.AnatomicalRegion = anatomicalRegion;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }
		public AnatomicalRegion AnatomicalRegion{ get; private set;}

		#endregion
	}
}
