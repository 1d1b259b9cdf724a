/*
 * Builds the text overlay for an SPR view at three levels of detail. The constructor turns the
 * series, volume and display states into named string-valued field states, stores them in one
 * dictionary and registers each one as an input. The three Construct methods then read those
 * fields by key and stack them into corner and centre strings. The levels build on one another:
 * each Construct method takes the previous level's result as its argument, and the minimal and
 * full results copy BottomCenter from the level before. Caution messages are read from their own
 * state, not from the dictionary.
 */
using System.Collections.Generic;
using System.Text;

using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Demographics for an SPR.
    /// </summary>
    public class SprDemographics : DerivedDemographics
    {
        /// <summary>
        /// Field states keyed by name. The same keys are used as input names in the constructor and
        /// as lookups in the Construct methods, so a key renamed in one place and not the other
        /// throws KeyNotFoundException when that overlay level is built.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyState<string>> _demographicsFields;
        /// <summary>
        /// Kept separately because ConstructNoneDemographics joins the messages directly instead of
        /// reading a dictionary field.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<string>> _cautionMessages;

        /// <summary>
        /// Create a new SprDemograpics
        /// </summary>
        /// <param name="textOverlaysMode">Text overlays mode.</param>        
        /// <param name="windowLevel">Window/level.</param> 
        /// <param name="volumeProperties">Physical and grid dimensions of current volume.</param>
        /// <param name="compressionInfo">The information about how an original Dicom object is compressed.</param>        
        /// <param name="cautionMessages">Information messages to be diplayed on the screen.</param>
        /// <param name="intersectionPoint">The intersection point of the series.</param>
        /// <param name="scrollPositions">The intersection scroll positions of the series</param>
        /// <param name="notForDiagnosis">If true, this state will say that the volume is not for diagnosis.</param>
        /// <param name="volume3D">The volume related to the series.</param>
        /// <param name="sequence">The series.</param>
        /// <param name="dateAndTimeFormat">Date and Time formatter.</param>
        public SprDemographics( IReadOnlyState<TextOverlaysMode> textOverlaysMode,
                                IReadOnlyState<WindowLevel?> windowLevel,
                                IReadOnlyState<VolumeProperties> volumeProperties, 
                                IReadOnlyState<CompressionInfo?> compressionInfo,
                                IReadOnlyState<ImmutableCollection<string>> cautionMessages,
                                IReadOnlyState<Vector3> intersectionPoint,
                                IReadOnlyState<ImmutableCollection<Vector3>> scrollPositions,
                                IReadOnlyState<bool> notForDiagnosis,
                                IVolume3d volume3D,
                                ISequence sequence,
                                IDateAndTimeFormat dateAndTimeFormat )
            : base( textOverlaysMode, cautionMessages )
        {
            // Every argument except textOverlaysMode is checked here; textOverlaysMode goes only
            // to the base constructor.
            PreconditionHelper.CheckNotNull( windowLevel, nameof( windowLevel ) );
            PreconditionHelper.CheckNotNull( volumeProperties, nameof( volumeProperties ) );
            PreconditionHelper.CheckNotNull( compressionInfo, nameof( compressionInfo ) );
            PreconditionHelper.CheckNotNull( cautionMessages, nameof( cautionMessages ) );
            PreconditionHelper.CheckNotNull( intersectionPoint, nameof( intersectionPoint ) );
            PreconditionHelper.CheckNotNull( scrollPositions, nameof( scrollPositions ) );
            PreconditionHelper.CheckNotNull( notForDiagnosis, nameof( notForDiagnosis ) );
            PreconditionHelper.CheckNotNull( volume3D, nameof( volume3D ) );
            PreconditionHelper.CheckNotNull( sequence, nameof( sequence ) );
            PreconditionHelper.CheckNotNull( dateAndTimeFormat, nameof( dateAndTimeFormat ) );

            _cautionMessages = cautionMessages;

            // The study and patient are states chained from the sequence, so the name, ID, birth
            // date and institution fields are all drawn from whatever study and patient the
            // sequence yields.
            IReadOnlyState<IStudy> studyState = StateAdapters.StudyFromSequence( sequence );
            IReadOnlyState<IPatient> patientState = StateAdapters.PatientFromStudy( studyState );

            _demographicsFields = new Dictionary<string, IReadOnlyState<string>>();

            _demographicsFields[ "PatientName" ] = new DemographicsField( StateAdapters.NameFromPatient( patientState ), Common.Localized.SingleStringFormat );

            _demographicsFields[ "PatientId" ] = new DemographicsField( StateAdapters.IdFromPatient( patientState ), Common.Localized.PatientIdFormat );

            // The birth date is formatted twice: first as a date with dateAndTimeFormat, then that
            // string is placed into the PatientBirthDate format.
            _demographicsFields[ "PatientBirthDate" ] = new DemographicsField( new DemographicsDateField( StateAdapters.BirthDateFromPatient( patientState ), dateAndTimeFormat ), 
                                                                               Localized.PatientBirthDate );

            // Unlike the birth date, the image date and time come from the volume rather than the
            // patient, and get no outer format string.
            _demographicsFields[ "ImageDateTime" ] = new DemographicsDateTimeField( StateAdapters.ImageDateTimeFromVolume( volume3D ), dateAndTimeFormat );

            _demographicsFields[ "InstitutionName" ] = new DemographicsField( StateAdapters.InstitutionNameFromStudy( studyState ), Common.Localized.SingleStringFormat );

            _demographicsFields[ "WindowLevel" ] = new DemographicsWindowLevelField( windowLevel );

            _demographicsFields[ "VoxelDimension" ] = new DemographicsVoxelDimensionField( volumeProperties );

            // The location text is built from both the intersection point and the scroll
            // positions.
            _demographicsFields[ "Loc" ] = new DemographicsLocationField( intersectionPoint, scrollPositions );

            // The mapped string is null when notForDiagnosis is false, so this field carries text
            // only for a volume flagged as not for diagnosis.
            _demographicsFields[ "NotForDiagnosis" ] = new DemographicsField( notForDiagnosis.Derived( b => b ? Localized.NotForDiagnosis : null ),
                                                                              Common.Localized.SingleStringFormat );

            _demographicsFields[ "LossyCompressedWarning" ] = new LossyCompressedCautionMessage( compressionInfo );


            // Each field is registered as an input under its dictionary key, so a field added to
            // the dictionary above needs no separate registration.
            foreach( var keyValuePair in _demographicsFields )
            {
                AcceptInput( keyValuePair.Key, keyValuePair.Value );
            }   
        }

        /// <summary>
        /// Create the demographics that will be seen when no demographic display is selected.
        /// </summary>
        /// <returns>The none selection demographics.</returns>
        protected override Demographics ConstructNoneDemographics()
        {
            //All caution messages go here.
            var cautionMessageBuilder = new StringBuilder( string.Empty );
            // The flag puts a line break between messages but not before the first one. Messages
            // "A" and "B" give "A", a newline, then "B"; an empty list gives an empty string.
            bool isFirst = true;
            foreach( string cautionMessage in _cautionMessages.Value )
            {
                if( isFirst )
                {
                    isFirst = false;
                }
                else
                {
                    cautionMessageBuilder.AppendLine();
                }

                cautionMessageBuilder.Append( cautionMessage );
            }
            // The joined messages are trimmed of trailing newlines before use.
            string topCenter = RemoveTrailingNewLineCharacters( cautionMessageBuilder );

            string notForDiagnosisField = _demographicsFields["NotForDiagnosis"].Value;
            string lossyCompressedWarningField = _demographicsFields["LossyCompressedWarning"].Value;

            var bottomCenterBuilder = new StringBuilder();            
            // Both warnings are part of the output even when no demographic display is selected;
            // they are appended again to the minimal and full bottom-left text.
            bottomCenterBuilder = AppendFieldIfItExists( bottomCenterBuilder, notForDiagnosisField, true );
            bottomCenterBuilder = AppendFieldIfItExists( bottomCenterBuilder, lossyCompressedWarningField, true );
            string bottomCenter = RemoveTrailingNewLineCharacters( bottomCenterBuilder );

            // Only the third and fourth positional arguments carry text here; the three named
            // corners are empty.
            return new Demographics( topLeft: string.Empty,
                                     topRight: string.Empty,
                                     bottomCenter,
                                     topCenter,
                                     bottomRight: string.Empty );
        }

        /// <summary>
        /// Create the minimal demographics that will be seen when minimal display is selected.
        /// </summary>
        /// <returns>The minimal selection demographics.</returns>
        /// <param name="noneDemographics">None demogrphics.</param>
        protected override Demographics ConstructMinimalDemographics( Demographics noneDemographics )
        {
            // The minimal level shows voxel size, window/level and the two warnings, each appended
            // with true, then trims trailing newlines.
            var builder = new StringBuilder();

            string voxelDimensionField = _demographicsFields["VoxelDimension"].Value;
            string windowLevelField = _demographicsFields["WindowLevel"].Value;
            string notForDiagnosisField = _demographicsFields["NotForDiagnosis"].Value;
            string lossyCompressedWarningTextField = _demographicsFields["LossyCompressedWarning"].Value;

            builder = AppendFieldIfItExists( builder, voxelDimensionField, true );
            builder = AppendFieldIfItExists( builder, windowLevelField, true );
            builder = AppendFieldIfItExists( builder, notForDiagnosisField, true );
            builder = AppendFieldIfItExists( builder, lossyCompressedWarningTextField, true );
            string bottomLeft = RemoveTrailingNewLineCharacters( builder );

            // BottomCenter is copied unchanged from the none result, so the centre text is the
            // same at both levels.
            return new Demographics( topLeft: string.Empty,
                                     topRight: string.Empty,
                                     bottomLeft,
                                     noneDemographics.BottomCenter,
                                     bottomRight: string.Empty );
        }

        /// <summary>
        /// Creates the full demographics that will be seen when full demographic display is selected.
        /// </summary>
        /// <returns>The full demographics.</returns>
        /// <param name="minimalDemographics">Minimal demographics.</param>
        protected override Demographics ConstructFullDemographics( Demographics minimalDemographics )
        {
            // Top-left holds the patient and study identity fields in a fixed order.
            var topLeftBuilder = new StringBuilder( string.Empty );
            string patientNameField = _demographicsFields["PatientName"].Value;
            string idField = _demographicsFields["PatientId"].Value;
            string patientBirthDateField = _demographicsFields["PatientBirthDate"].Value;
            string imageDateTimeField = _demographicsFields["ImageDateTime"].Value;
            string institutionIdField = _demographicsFields["InstitutionName"].Value;

            topLeftBuilder = AppendFieldIfItExists( topLeftBuilder, patientNameField, true );
            topLeftBuilder = AppendFieldIfItExists( topLeftBuilder, idField, true );
            topLeftBuilder = AppendFieldIfItExists( topLeftBuilder, patientBirthDateField, true );
            topLeftBuilder = AppendFieldIfItExists( topLeftBuilder, imageDateTimeField, true );
            // The institution is last and is the only field passed false. Unlike the other built
            // strings, topLeft is not passed through RemoveTrailingNewLineCharacters.
            topLeftBuilder = AppendFieldIfItExists( topLeftBuilder, institutionIdField, false );
            string topLeft = topLeftBuilder.ToString();

            var bottomLeftBuilder = new StringBuilder();
            // The full bottom-left is the minimal list with the location field added first.
            string locField = _demographicsFields["Loc"].Value;
            string voxelDimensionField = _demographicsFields["VoxelDimension"].Value;
            string windowLevelField = _demographicsFields["WindowLevel"].Value;
            string notForDiagnosisField = _demographicsFields["NotForDiagnosis"].Value;
            string lossyCompressedWarningTextField = _demographicsFields["LossyCompressedWarning"].Value;

            bottomLeftBuilder = AppendFieldIfItExists( bottomLeftBuilder, locField, true );
            bottomLeftBuilder = AppendFieldIfItExists( bottomLeftBuilder, voxelDimensionField, true );
            bottomLeftBuilder = AppendFieldIfItExists( bottomLeftBuilder, windowLevelField, true );
            bottomLeftBuilder = AppendFieldIfItExists( bottomLeftBuilder, notForDiagnosisField, true );
            bottomLeftBuilder = AppendFieldIfItExists( bottomLeftBuilder, lossyCompressedWarningTextField, true );
            string bottomLeft = RemoveTrailingNewLineCharacters( bottomLeftBuilder );

            // Centre text is taken from the minimal result, which in turn took it from the none
            // result.
            string bottomCenter = minimalDemographics.BottomCenter;

            return new Demographics( topLeft,
                                     topRight: string.Empty,
                                     bottomLeft,
                                     bottomCenter,
                                     bottomRight: string.Empty );
        }
    }
}
