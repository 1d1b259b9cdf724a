using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Segmentation settings sent to the volume service.
	/// </summary>
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IVolumeSegmentationService
	{
		[FaultContract(typeof(VolumeServiceFault))]
		[OperationContract]
		void SetDomain(Domain type, BitVolume domain);
			
		[FaultContract(typeof(VolumeServiceFault))]
		[OperationContract]
		void InitializeVolumeAnalysis(IEnumerable<Domain> domains);

		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		void SetSegmentationThreadCount(int segmentationThreadCount);

		/// <summary>
		/// Sets the Anatomical Region which does the calculation of the bone portion.
		/// The data of the given anatomical region should be compiled and calculated 
		/// here. Then, when the bone will be queried, provide it instantly. --> This
		/// makes the volume loader asynchronous.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		void SetBoneSegmentationAnatomicalRegion(AnatomicalRegion anatomicalRegion);

		/// <summary>
		/// Sets the range within which the values of the volume will be dimmed. Values
		/// outside will be as is.
		/// </summary>
		[FaultContract(typeof(VolumeServiceFault))]
		[OperationContract]
		void SetDimmingInterval(Range dimmingInterval);
	}
}
