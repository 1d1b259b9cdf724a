/*
 * WCF contract for saving MPR output. SaveMprTo takes one pair of transforms and is one-way, while
 * SaveMprSeriesTo takes arrays of transforms for a series and waits for a reply. Both also take a
 * payload, a callback endpoint, pixel size, slab mode, slice count, spacing and thickness, window
 * and level, optional rescale values, photometric interpretation and sequence status.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface ICaptureDerivedImageAndSeriesMpr
	{
		[OperationContract(IsOneWay = true)]
		void SaveMprTo(Payload payload, EndpointAddress10 callbackAddress,
			int widthInPixels, int heightInPixels,
			Matrix44 volumeToViewTransform, Matrix44 viewToPatientTransform,
			OrientationDescription orientationDescription,
			ProjectionMode slabRenderingMode,
			int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
			string frameOfReferenceId, double window, double level,
			double? rescaleSlope, double? rescaleIntercept, PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus);

		/// <summary>
		/// Unlike SaveMprTo, this operation is request-reply, so the caller blocks until the
		/// service answers.
		/// </summary>
		[OperationContract]
		void SaveMprSeriesTo(Payload payload, EndpointAddress10 callbackAddress,
			int widthInPixels, int heightInPixels,
			Matrix44[] volumeToViewTransform, Matrix44[] viewToPatientTransform,
			OrientationDescription orientationDescription,
			ProjectionMode slabRenderingMode,
			int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
			string frameOfReferenceId, double window, double level,
			double? rescaleSlope, double? rescaleIntercept, PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus);
	}
}
