/*
 * Sends the geometry and display settings of the current MPR view to the volume capture services,
 * either as one derived image or as a series. Both paths build a SeriesCaptureGeometry from the
 * current view-to-patient and patient-to-volume matrices and the volume bounds. They pass its size
 * and matrices on together with projection mode, slab sampling, slice thickness, LUT window and
 * level, rescale values and sequence status. Each value is read when the method is called, and a
 * non-critical exception is logged and reported as false.
 */
using System;
using System.Linq;
using System.ServiceModel;
using log4net;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.ViewControl
{
	public class MprDerivedSeriesExporter
	{
		private static readonly ILog _Log = LogManager.GetLogger(typeof(MprDerivedSeriesExporter));

		private readonly IContextIp _contextIp;
		private readonly IVolume3d _selectedVolume;
		private readonly IReadOnlyState<Bounds3> _volumeBoundsInVolumeSpace;
		private readonly IReadOnlyState<Matrix44> _viewToPatient;
        private readonly IReadOnlyState<Matrix44> _patientToVolume;
		private readonly IReadOnlyState<OrientationDescription> _orientationDescription;
		private readonly ICaptureDerivedImageAndSeriesMpr _volumeServices;
		/// <summary>
		/// Sample count and spacing in voxels; their product is the slab thickness used for the
		/// series geometry.
		/// </summary>
		private readonly IMultiResolutionReadOnlyState<SlabSampling> _slabSampling;
		private readonly IReadOnlyState<SequenceStatus> _sequenceStatus;
		/// <summary>
		/// Larger of the minimum slice thickness and the user slab thickness.
		/// </summary>
		private readonly IMultiResolutionReadOnlyState<double> _sliceThicknessMm;

		internal MprDerivedSeriesExporter(
			IVolume3d selectedVolume,
            IReadOnlyState<Bounds3> volumeBoundsInVolumeSpace,
			IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Matrix44> patientToVolume,
			IReadOnlyState<OrientationDescription> orientationDescription,
			IContextIp contextIp,
			ICaptureDerivedImageAndSeriesMpr volumeServices,
			IMultiResolutionReadOnlyState<SlabSampling> slabSampling,
			IReadOnlyState<SequenceStatus> sequenceStatus,
			IReadOnlyState<double> userSlabThicknessMm,
			IReadOnlyState<double> minimumSliceThicknessInMm
		)
		{
			_selectedVolume = selectedVolume;
			_volumeBoundsInVolumeSpace = volumeBoundsInVolumeSpace;
			_viewToPatient = viewToPatient;
			_patientToVolume = patientToVolume;
			_orientationDescription = orientationDescription;
			_contextIp = contextIp;
			_volumeServices = volumeServices;
			_slabSampling = slabSampling;
			_sequenceStatus = sequenceStatus;

			// Example: a minimum of 1.0 mm and a user slab of 0.5 mm give 1.0 mm, while a user
			// slab of 3.0 mm gives 3.0 mm.
			_sliceThicknessMm = Max(minimumSliceThicknessInMm, userSlabThicknessMm);
		}

		public bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress)
		{
			try
			{
				// No slab thickness is passed for a single image, and exactly one volume-to-view
				// matrix is then required; any other count is logged with the view matrix and
				// bounds and returns false.
				var seriesCaptureGeometry = new SeriesCaptureGeometry(
					_viewToPatient.Value, 
					_patientToVolume.Value,
					_volumeBoundsInVolumeSpace.Value,
					null
				);

				if (seriesCaptureGeometry.VolumeToViewMatrices.Count != 1)
				{
					_Log.Error("Expected to have a single intersection between the view plane and the VOI, " + _viewToPatient.Value + " " + _volumeBoundsInVolumeSpace.Value);
					return false;
				}
				
				// Sends the geometry's width, height and first matrix pair, plus the display
				// settings read at this moment.
				_volumeServices.SaveMprTo(
					payload,
					callbackAddress,

					seriesCaptureGeometry.ViewSize.Width,
					seriesCaptureGeometry.ViewSize.Height,
					seriesCaptureGeometry.VolumeToViewMatrices[0],
					seriesCaptureGeometry.ViewToPatientMatrices[0],

					_orientationDescription.Value,
					_contextIp.ProjectionMode.Value,
					_slabSampling.Value.SampleCount,
					_slabSampling.Value.SampleSpacingVoxels,
					_sliceThicknessMm.Value,

					_selectedVolume.FrameOfReference.ID,
					_contextIp.Lut.Value.Window,
					_contextIp.Lut.Value.Level,
					_selectedVolume.RescaleSlope,
					_selectedVolume.RescaleIntercept,
					_selectedVolume.Images[0].PhotometricInterpretation,

					_sequenceStatus.Value
				);
			}
			catch (Exception e)
			{
				// Critical exceptions propagate; any other is logged and turned into a false
				// result, so callers see only success or failure.
				if (e.IsCritical()) throw;

				_Log.Error(e);

				return false;
			}

			return true;
		}
		
		public bool PrepareViewDataForSeriesCreation(Payload payload, EndpointAddress10 callbackAddress)
		{
			try
			{
				// Example: 10 samples spaced 0.5 voxels apart give a slab 5 voxels thick.
				double slabThicknessVoxels = _slabSampling.Value.SampleCount * _slabSampling.Value.SampleSpacingVoxels;

				var seriesCaptureGeometry = new SeriesCaptureGeometry(
					_viewToPatient.Value, 
					_patientToVolume.Value,
					_volumeBoundsInVolumeSpace.Value,
					slabThicknessVoxels
				);

				// Unlike the single-image path, every matrix pair is sent, and their count is not
				// checked.
				_volumeServices.SaveMprSeriesTo(
					payload,
					callbackAddress,

					seriesCaptureGeometry.ViewSize.Width,
					seriesCaptureGeometry.ViewSize.Height,
					seriesCaptureGeometry.VolumeToViewMatrices.ToArray(),
					seriesCaptureGeometry.ViewToPatientMatrices.ToArray(),

					_orientationDescription.Value,
					_contextIp.ProjectionMode.Value,
					_slabSampling.Value.SampleCount,
					_slabSampling.Value.SampleSpacingVoxels,
					_sliceThicknessMm.Value,

					_selectedVolume.FrameOfReference.ID,
					_contextIp.Lut.Value.Window,
					_contextIp.Lut.Value.Level,
					_selectedVolume.RescaleSlope,
					_selectedVolume.RescaleIntercept,
					_selectedVolume.Images[0].PhotometricInterpretation,

					_sequenceStatus.Value
				);
			}
			catch (Exception e)
			{
				if (e.IsCritical()) throw;

				_Log.Error(e);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Wraps Math.Max in a state derived from both inputs.
		/// </summary>
		private static IDerivedState<double> Max(IReadOnlyState<double> first, IReadOnlyState<double> second)
		{
			return DelegateDerivedState.Create(first, second, Math.Max);
		}
	}
}
