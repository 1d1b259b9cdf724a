/*
 * Builds the corner text overlays for MPR and VR views from a dictionary of per-field string
 * states, all keyed by name and all registered as inputs of the cache. The base class computes in
 * layers: ConstructNoneDemographics first, then ConstructMinimalDemographics when the overlay mode
 * is not None, then ConstructFullDemographics when it is Full, each layer receiving the previous
 * result and reusing some of its corners. The two factory methods differ only in which optional
 * inputs they pass as null, and the constructor replaces each missing pair with a constant empty
 * field. The keys written in the constructor must match the keys read by the three Construct
 * methods.
 */
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Collections.Generic;
using System.Text;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Defines a derived state of <see cref="Demographics"/> used by both Mpr and VR views
    /// </summary>
    public class DerivedCommonDemographics : DerivedDemographics
    {
        // DemographicsField/State pairs
        private readonly Dictionary<string, IReadOnlyState<string>> _demographicsFields;

        // Dependent properties
        private readonly IReadOnlyState<ImmutableCollection<string>> _cautionMessages;

        /// <summary>
        /// Passes null for segmentation status and anatomical region, so the "SegmentationStatus"
        /// field becomes a constant empty string and is skipped when the full bottom-left text is
        /// built.
        /// </summary>
        public static DerivedCommonDemographics CreateForMpr(
            IReadOnlyState<TextOverlaysMode> textOverlaysMode,
            IReadOnlyState<WindowLevel?> windowLevel,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadOnlyState<CompressionInfo?> compressionInfo,
            IReadOnlyState<ImmutableCollection<string>> cautionMessages,
            IVolume3d volume3D,
            ISequence sequence,
            IDateAndTimeFormat dateAndTimeFormat,
            IReadOnlyState<Vector3> intersectionPoint,
            IReadOnlyState<ImmutableCollection<Vector3>> scrollPositions)
        {
            // The last two arguments fill the segmentationStatus and anatomicalRegion parameters.
            return new DerivedCommonDemographics(
                textOverlaysMode,
                windowLevel,
                volumeProperties,
                compressionInfo,
                cautionMessages,
                volume3D,
                sequence,
                dateAndTimeFormat,
                intersectionPoint,
                scrollPositions,
                null,
                null);
        }

        /// <summary>
        /// Passes null for intersection point and scroll positions, so the "Loc" field becomes a
        /// constant empty string and no location line appears in Full mode.
        /// </summary>
        public static DerivedCommonDemographics CreateForVR(
            IReadOnlyState<TextOverlaysMode> textOverlaysMode,
            IReadOnlyState<WindowLevel?> windowLevel,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadOnlyState<CompressionInfo?> compressionInfo,
            IReadOnlyState<ImmutableCollection<string>> cautionMessages,
            IVolume3d volume3D,
            ISequence sequence,
            IDateAndTimeFormat dateAndTimeFormat,
            IReadOnlyState<SegmentationStatus> segmentationStatus,
            IReadOnlyState<AnatomicalRegion> anatomicalRegion)
        {
            // The two nulls fill the intersectionPoint and scrollPositions parameters.
            return new DerivedCommonDemographics(
                textOverlaysMode,
                windowLevel,
                volumeProperties,
                compressionInfo,
                cautionMessages,
                volume3D,
                sequence,
                dateAndTimeFormat,
                null,
                null,
                segmentationStatus,
                anatomicalRegion);
        }

        /// <summary>
        /// Constructor for DerivedCommonDemographics
        /// </summary>
        public DerivedCommonDemographics(
            IReadOnlyState<TextOverlaysMode> textOverlaysMode,
            IReadOnlyState<WindowLevel?> windowLevel,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadOnlyState<CompressionInfo?> compressionInfo,
            IReadOnlyState<ImmutableCollection<string>> cautionMessages,
            IVolume3d volume3D,
            ISequence sequence,
            IDateAndTimeFormat dateAndTimeFormat,
            IReadOnlyState<Vector3> intersectionPoint,
            IReadOnlyState<ImmutableCollection<Vector3>> scrollPositions,
            IReadOnlyState<SegmentationStatus> segmentationStatus,
            IReadOnlyState<AnatomicalRegion> anatomicalRegion)
            : base(textOverlaysMode, cautionMessages)
        {
            // The view-specific states (intersection point, scroll positions, segmentation status,
            // anatomical region) are left unchecked because null is a valid value for them; the
            // branches below handle it.
            PreconditionHelper.CheckNotNull(textOverlaysMode, "textOverlaysMode");
            PreconditionHelper.CheckNotNull(windowLevel, "windowLevel");
            PreconditionHelper.CheckNotNull(volumeProperties, "volumeProperties");
            PreconditionHelper.CheckNotNull(cautionMessages, "cautionMessages");
            PreconditionHelper.CheckNotNull(volume3D, "volume3D");
            PreconditionHelper.CheckNotNull(sequence, "sequence");
            PreconditionHelper.CheckNotNull(dateAndTimeFormat, "dateAndTimeFormat");

            // The base class keeps its own private copy, so this field is the one
            // ConstructNoneDemographics reads the messages from.
            _cautionMessages = cautionMessages;

            // DemographicsFields:
            IReadOnlyState<IStudy> studyState = StateAdapters.StudyFromSequence(sequence);
            // Patient, name and ID all follow the study of the given sequence, so they change
            // together when that study changes.
            IReadOnlyState<IPatient> patientState = StateAdapters.PatientFromStudy(studyState);

            IReadOnlyState<string> patientNameState = StateAdapters.NameFromPatient(patientState);
            IReadOnlyState<string> patientIdState = StateAdapters.IdFromPatient(patientState);

            // Reading a key that was never added throws KeyNotFoundException. That is why the
            // modality-specific keys below are tested with ContainsKey before they are read.
            _demographicsFields = new Dictionary<string, IReadOnlyState<string>>();
            _demographicsFields["PatientName"] = new DemographicsField(patientNameState, Localized.SingleStringFormat);
            _demographicsFields["PatientId"] = new DemographicsField(patientIdState, Localized.PatientIdFormat);
            _demographicsFields["ImageDateTime"] = new DemographicsDateTimeField(StateAdapters.ImageDateTimeFromVolume(volume3D), dateAndTimeFormat);
            _demographicsFields["LossyCompressedWarning"] = new LossyCompressedCautionMessage(compressionInfo);
            _demographicsFields["InstitutionName"] = new DemographicsField(StateAdapters.InstitutionNameFromStudy(studyState), Localized.SingleStringFormat);
            _demographicsFields["StudyDescription"] = new DemographicsField(StateAdapters.StudyDescriptionFromStudy(studyState), Localized.SingleStringFormat);
            _demographicsFields["SeriesInfo"] = new DemographicsSeriesInformationField(StateAdapters.SeriesDescriptionFromSequence(sequence), StateAdapters.SeriesNumberFromSequence(sequence));

            // Both states are needed to build the segmentation text, so one missing input is
            // treated like both missing.
            if (segmentationStatus == null || anatomicalRegion == null)
            {
                _demographicsFields["SegmentationStatus"] = new ReadWriteState<string>(String.Empty);
            }
            else
            {
                _demographicsFields["SegmentationStatus"] = new DemographicsSegmentationStatusField(segmentationStatus, anatomicalRegion);
            }

            _demographicsFields["VoxelDimension"] = new DemographicsVoxelDimensionField(volumeProperties);
            _demographicsFields["WindowLevel"] = new DemographicsWindowLevelField(windowLevel);

            if (intersectionPoint == null || scrollPositions == null)
            {
                // The empty string makes AppendFieldIfItExists skip this field, so no blank line
                // is left in the bottom-left corner.
                _demographicsFields["Loc"] = new ReadWriteState<string>(String.Empty);
            }
            else
            {
                // The location text is marked invalid whenever the overlay mode is not Full, and
                // it then yields an empty string.
                _demographicsFields["Loc"] = new DemographicsLocationField(intersectionPoint, scrollPositions)
                    .InvalidWhen(textOverlaysMode.Derived(mode => mode != TextOverlaysMode.Full))
                    .DefaultValueIfInvalid(String.Empty);
            }

            // MR volumes get repetition and echo time, and CT volumes get tube voltage and
            // current. Any other modality gets neither key, and the last bottom-left slot in Full
            // mode stays empty.
            if (volume3D.Modality == Modalities.MR)
            {
                _demographicsFields["RepAndEchoTime"] = new DemographicsRepAndEchoTimeField(volume3D);
            }
            else if (volume3D.Modality == Modalities.CT)
            {
                _demographicsFields["TubeVoltageAndCurrent"] = new DemographicsTubeVoltageAndCurrentField(volume3D);
            }

            _demographicsFields["PatientPosition"] = new DemographicsField(StateAdapters.PatientPositionFromVolume(volume3D), Localized.PatientPositionFormat);

            // Accept inputs
            foreach (var field in _demographicsFields)
            {
                // Registers every field under its key, so a change in any one field, or in its own
                // inputs, makes the cached demographics out of date.
                AcceptInput(field.Key, field.Value);
            }
        }

        /// <summary>
        /// See <see cref="DerivedDemographics.ConstructNoneDemographics"/>
        /// </summary>
        protected override Demographics ConstructNoneDemographics()
        {
            // The None layer fills only two corners: the lossy-compression warning at top-left and
            // the caution messages at bottom-center.
            StringBuilder topLeftBuilder = new StringBuilder(String.Empty);

            string warningLossyCompressedText = _demographicsFields["LossyCompressedWarning"].Value;
            // No newline is added because the warning is the only entry in this corner at this
            // layer.
            topLeftBuilder = AppendFieldIfItExists(topLeftBuilder, warningLossyCompressedText, false);
            string topLeftText = topLeftBuilder.ToString();

            // Compile the Caution Messages.
            StringBuilder bottomCenterBuilder = new StringBuilder(String.Empty);
            // Newlines go only between messages, never before the first one. For example, ["A",
            // "B"] becomes "A" + NewLine + "B", and an empty collection gives an empty string.
            bool isFirstItem = true;
            foreach (string cautionMessage in _cautionMessages.Value)
            {
                if (isFirstItem)
                {
                    isFirstItem = false;
                }
                else
                {
                    bottomCenterBuilder.AppendLine();
                }

                bottomCenterBuilder.Append(cautionMessage);
            }

            // RemoveTrailingNewLineCharacters removes at most one Environment.NewLine, and only
            // one that ends the text, so a final caution message that ends with a newline loses
            // it.
            return new Demographics(
                topLeftText,
                String.Empty,
                String.Empty,
                RemoveTrailingNewLineCharacters(bottomCenterBuilder),
                String.Empty);
        }

        /// <summary>
        /// See <see cref="DerivedDemographics.ConstructMinimalDemographics"/>
        /// </summary>
        /// <param name="noneDemographics"></param>
        /// <returns></returns>
        protected override Demographics ConstructMinimalDemographics(Demographics noneDemographics)
        {
            // Minimal mode shows only the series information at top-right. Full mode replaces it
            // with institution, study description and series information.
            string topRightText = _demographicsFields["SeriesInfo"].Value;

            StringBuilder bottomLeftBuilder = new StringBuilder();
            string voxelDimensionInfo = _demographicsFields["VoxelDimension"].Value;
            string windowLevel = _demographicsFields["WindowLevel"].Value;

            // Voxel dimension comes first and window level second. For example, "V" and "W" give
            // "V" + NewLine + "W". An empty voxel dimension leaves just "W", with no leading blank
            // line.
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, voxelDimensionInfo, true);
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, windowLevel, false);

            // Patient position goes to the bottom-right corner, and the Full layer keeps it
            // unchanged.
            string bottomRightText = _demographicsFields["PatientPosition"].Value;

            return new Demographics(
                noneDemographics.TopLeft,
                topRightText,
                bottomLeftBuilder.ToString(),
                noneDemographics.BottomCenter,
                bottomRightText);
        }

        /// <summary>
        /// See <see cref="DerivedDemographics.ConstructFullDemographics"/>
        /// </summary>
        /// <param name="minimalDemographics"></param>
        /// <returns></returns>
        protected override Demographics ConstructFullDemographics(Demographics minimalDemographics)
        {
            // The Full layer rebuilds top-left as name, ID and image date/time, each followed by a
            // newline except the date/time.
            StringBuilder topLeftBuilder = new StringBuilder(String.Empty);

            string patientNameField = _demographicsFields["PatientName"].Value;
            string patientIdField = _demographicsFields["PatientId"].Value;
            string dateTimeInfo = _demographicsFields["ImageDateTime"].Value;

            topLeftBuilder = AppendFieldIfItExists(topLeftBuilder, patientNameField, true);
            topLeftBuilder = AppendFieldIfItExists(topLeftBuilder, patientIdField, true);
            topLeftBuilder = AppendFieldIfItExists(topLeftBuilder, dateTimeInfo, false);

            // A blank line separates the patient block from the lossy warning, for example
            // "Name\nId\nDate\n\nWarning". With no warning, nothing is appended.
            if (!String.IsNullOrEmpty(minimalDemographics.TopLeft))
            {
                topLeftBuilder.Append(Environment.NewLine);
                topLeftBuilder.Append(Environment.NewLine);
                topLeftBuilder.Append(minimalDemographics.TopLeft);
            }

            StringBuilder topRightBuilder = new StringBuilder(String.Empty);

            string institutionNameField = _demographicsFields["InstitutionName"].Value;
            string studyDescriptionField = _demographicsFields["StudyDescription"].Value;
            string seriesInfoField = _demographicsFields["SeriesInfo"].Value;

            // Same scheme as top-left: newlines after institution and study description, none
            // after the series information that ends the corner.
            topRightBuilder = AppendFieldIfItExists(topRightBuilder, institutionNameField, true);
            topRightBuilder = AppendFieldIfItExists(topRightBuilder, studyDescriptionField, true);
            topRightBuilder = AppendFieldIfItExists(topRightBuilder, seriesInfoField, false);

            StringBuilder bottomLeftBuilder = new StringBuilder();

            string segmentationStatus = _demographicsFields["SegmentationStatus"].Value;
            string voxelDimensionInfo = _demographicsFields["VoxelDimension"].Value;
            string windowLevel = _demographicsFields["WindowLevel"].Value;
            string locString = _demographicsFields["Loc"].Value;

            // Falls back to an empty string, which the append helper skips, when the modality
            // added neither key.
            string repAndEchoOrTube = string.Empty;
            if (_demographicsFields.ContainsKey("RepAndEchoTime"))
            {
                repAndEchoOrTube = _demographicsFields["RepAndEchoTime"].Value;
            }
            else if (_demographicsFields.ContainsKey("TubeVoltageAndCurrent"))
            {
                repAndEchoOrTube = _demographicsFields["TubeVoltageAndCurrent"].Value;
            }

            // The order is voxel size, window level, location, segmentation, then the MR or CT
            // acquisition line. Each of the first four brings its own newline, so the text ends
            // with a newline when the final field is empty.
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, voxelDimensionInfo, true);
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, windowLevel, true);
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, locString, true);
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, segmentationStatus, true);
            bottomLeftBuilder = AppendFieldIfItExists(bottomLeftBuilder, repAndEchoOrTube, false);

            // Bottom-center caution messages and bottom-right patient position pass through from
            // the lower layers unchanged.
            return new Demographics(
                topLeftBuilder.ToString(),
                topRightBuilder.ToString(),
                bottomLeftBuilder.ToString(),
                minimalDemographics.BottomCenter,
                minimalDemographics.BottomRight);
        }
    }
}
