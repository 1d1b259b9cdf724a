/*
 * Adds the rest of ViewContextVR's public state (volume, sequence, intensity transform, pan, zoom,
 * sensitivities and annotation settings), mostly thin getters over fields created in the other
 * part of the class. IsTemporaryForced is the decision point for annotations: it runs an ordered
 * chain of license, feature, permission and study-status checks, writes the reason it finds as
 * flags into AnnotationPermissions, and returns whether an operation must stay temporary.
 * UpdateTextOverlaysMode refreshes text-overlay mode and font sizes from the modality of the
 * sequence's first image and is called when the sequence or its volumes change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.PresentationModel
{
    public partial class ViewContextVR
    {
        /// <summary>
        /// Returns the state held by ContextCommon; null only while _common is unset, as during
        /// deserialization before OnDeserialized runs.
        /// </summary>
        public IPrimaryState<IVolume3d> Volume3d
        {
            get
            {
                Dispatcher.VerifyAccess();
                IPrimaryState<IVolume3d> volume3d = null;
                if (_common != null)
                    volume3d = _common.Volume3d;
                return volume3d;
            }
        }

        /// <summary>
        /// Same null rule as Volume3d.
        /// </summary>
        public IPrimaryState<Guid> FocusedAnnotationId
        {
            get
            {
                Dispatcher.VerifyAccess();
                IPrimaryState<Guid> focusedAnnotationId = null;
                if (_common != null)
                    focusedAnnotationId = _common.FocusedAnnotationId;
                return focusedAnnotationId;
            }
        }

        /// <summary>
        /// Gets the speficic sequence for this context.
        /// A sequence in a VR is an individual series
        /// </summary>
        /// <value>A state object containing a Sequence</value>
        public IPrimaryState<ISequence> Sequence
        {
            get { Dispatcher.VerifyAccess(); return _sequence; }
        }

        public string SequenceDescription
        {
            get { Dispatcher.VerifyAccess(); return _sequenceDescription; }
            set { Dispatcher.VerifyAccess(); _sequenceDescription = value; OnPropertyChanged("SequenceDescription"); }
        }

        public IPrimaryState<VRDisplayType> VRDisplayType
        {
            get { Dispatcher.VerifyAccess(); return _vrDisplayType; }
        }

        public IPrimaryState<IntensityTransform> IntensityTransform
        {
            get { Dispatcher.VerifyAccess(); return _intensityTransform; }
        }

        public IPrimaryState<AnatomicalRegion> AnatomicalRegion 
        {
            get { Dispatcher.VerifyAccess(); return _anatomicalRegion; }
        }

        /// <summary>
        /// Every context starts its IntensityTransform with this same shared instance.
        /// </summary>
        public static IntensityTransform DefaultIntensityTransform
        {
            get { return _DefaultIntensityTransform; }
        }

        public IPrimaryState<KeyValuePair<string, PresetAltKey>?> IntensityTransform3DPreset
        {
            get { Dispatcher.VerifyAccess(); return _intensityTransform3DPreset; }
        }

        public IPrimaryState<bool> UseDefaultIntensityTransform
        {
            get { Dispatcher.VerifyAccess(); return _useDefaultIntensityTransform; }
        }

        /// <summary>
        /// The X and Y offset used when rendering.  It does not factor in zoom.
        /// </summary>
        public IPrimaryState<Vector3> ImagePan
        {
            get { return _imagePan; }
        }

        /// <summary>
        /// When zooming the 3D volume the zoom percent and zoom type is saved.
        /// See the Zoom struct for more details
        /// </summary>
        public IPrimaryState<Zoom> Zoom
        {
            get { return _zoom; }
        }

        /// <summary>
        /// Gets the image rotation angle.
        /// </summary>
        /// <value>
        /// The image rotation angle.
        /// </value>
        public IPrimaryState<Double> ImageRotation
        {
            get { return _imageRotation; }
        }

        /// <summary>
        /// Gets the zoom sensitivity. Value is set from Application Settings
        /// </summary>
        public IReadOnlyState<double> ZoomSensitivity
        {
            get { return _zoomSensitivity; }
        }

        /// <summary>
        /// Gets the zoom wheel sensitivity. Value is set from Application Settings
        /// </summary>
        public IReadOnlyState<double> ZoomWheelSensitivity
        {
            get { return _zoomWheelSensitivity; }
        }

        /// <summary>
        /// Gets the pan sensitivity. Value is set from Application Settings
        /// </summary>
        public IReadOnlyState<double> PanSensitivity
        {
            get { return _panSensitivity; }
        }
        #region Annotation Permissions

        /// <summary>
        /// Decides whether temporaryAllowedOperation must be done as a temporary annotation and
        /// records the reason in AnnotationPermissions. Checks run in order and the first failing
        /// one returns true; when all pass it tries to lock the study and, on success, sets
        /// Persistent and returns false. Needs Sequence.Value, its Study and Volume3d.Value to be
        /// non-null.
        /// </summary>
        public bool IsTemporaryForced(AnnotationOperations temporaryAllowedOperation)
        {
            var anotationMode = AnnotationPermissions.Value;
            // Flags left by an earlier call: when UserCannotLockStudy or
            // StudyOfAnotherTypeIsLocked is set, the license, feature and PGP checks below are
            // skipped. Example: Permissions = UserCannotLockStudy | Temporary after a failed lock
            // gives noTemporaryModes true and IsSavingRestrictedByFeature false, so control
            // continues at the edit-permission check.
            var noTemporaryModes = ((anotationMode & AnnotationMode.UserCannotLockStudy) > 0) || ((anotationMode & AnnotationMode.StudyOfAnotherTypeIsLocked) > 0);
            // True when any of these five flags is already set; together with UserCannotLockStudy
            // it returns true at once without checking again.
            var IsSavingRestrictedByFeature = ((anotationMode & AnnotationMode.FeatureNotAvailableSavedDerivedView) > 0)
                || ((anotationMode & AnnotationMode.UserCannotSaveDerivedView) > 0)
                || ((anotationMode & AnnotationMode.FeatureNotAvailableSavedKeyViewsInHRSD) > 0)
                || ((anotationMode & AnnotationMode.AllowedToUsePersistentAnnotationsInHRSD) > 0)
                || ((anotationMode & AnnotationMode.UserCannotEditPersistentAnnotations) > 0);

            if (noTemporaryModes)
            {
                if (IsSavingRestrictedByFeature && ((AnnotationPermissions.Value & AnnotationMode.UserCannotLockStudy) > 0))
                    return true;
            }

            if (!noTemporaryModes && !IsZeusTier2LicenceValid())
            {
                AnnotationPermissions.Value = AnnotationMode.ZeusLicenceUnavailable | AnnotationMode.Temporary;
                return true;
            }

            var applicationContext = ContextApplication.Instance;
            if (!noTemporaryModes && !applicationContext.IsFeatureAvailable(AvailableFeatures.SavedDerivedView))
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.FeatureNotAvailableSavedDerivedView;
                return true;
            }

            if (!noTemporaryModes && !IsSaveKeyViewAvailableInHRSD())
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.FeatureNotAvailableSavedKeyViewsInHRSD;
                return true;
            }

            if (!noTemporaryModes && IsStudyPgp())
            {
                AnnotationPermissions.Value = AnnotationMode.StudyIsPgp | AnnotationMode.Temporary;
                return true;
            }

            // From here on the checks run whatever noTemporaryModes is.
            if (!IsUserAllowedToEditPersistentAnnotations())
            {
                AnnotationPermissions.Value = AnnotationMode.UserCannotEditPersistentAnnotations | AnnotationMode.Temporary;
                return true;
            }

            if (!IsUserAllowedToUsePersistentAnnotationsInHRSD())
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.AllowedToUsePersistentAnnotationsInHRSD;
                return true;
            }

            // Reads the study through Volume3d. Example: a Reported study with autosave off sets
            // Temporary | UserCanTemporaryDeletePersistentAnnotations, then returns false for
            // AnnotationDelete or AnnotationDeleteAll and true for any other operation.
            var studyStatus = Volume3d.Value.Sequence.Study.StudyStatus;
            if ((studyStatus == StudyStatus.Dictated || studyStatus == StudyStatus.Reported)
                && (!AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy.Value))
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.UserCanTemporaryDeletePersistentAnnotations;
                if (AnnotationOperations.AnnotationDelete == temporaryAllowedOperation || AnnotationOperations.AnnotationDeleteAll == temporaryAllowedOperation)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            if (!IsUserAllowedToSaveDerivedImage())
            {
                AnnotationPermissions.Value = AnnotationMode.UserCannotSaveDerivedView | AnnotationMode.Temporary;
                return true;
            }

            // Reached only after every permission check passes, since this step takes a lock on
            // the study.
            if (!TryToLockStudyForWriting())
            {
                AnnotationPermissions.Value = AnnotationMode.UserCannotLockStudy | AnnotationMode.Temporary;
                return true;
            }

            // Written only when different, so no change notification fires when it is already
            // Persistent.
            if (AnnotationPermissions.Value != AnnotationMode.Persistent)
                AnnotationPermissions.Value = AnnotationMode.Persistent;
            return false;
        }
   
        public IContextAnnotationStyle ContextAnnotationStyle
        {
            get { return _contextAnnotationStyle; }
        }

        /// <summary>
        /// Replaced with a new state object by InitAnnotationContext each time the annotation
        /// settings change.
        /// </summary>
        public IReadOnlyState<AnnotationMeasurementUnits> MeasurementUnits { get; private set; }

        public IReadOnlyState<int> MeasurementPrecision { get; private set; }
        
        /// <summary>
        /// Written by IsTemporaryForced and reset to None whenever the sequence or its volumes
        /// change.
        /// </summary>
        public IReadWriteState<AnnotationMode> AnnotationPermissions { get; private set; }

        /// <summary>
        /// if user is saving skey views or delred then for already reported studies, if the flag is on then annotations are autosaved
        /// </summary>
        public IReadOnlyState<bool> AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy { get; private set; }

        /// <summary>
        /// Gets the annotation handle radius.
        /// </summary>
        /// <value>The annotation handle radius.</value>
        public IReadOnlyState<int> AnnotationHandleRadius { get; private set; }

        /// <summary>
        /// Gets the default callout distance for a TextAnnotation
        /// </summary>
        public IReadOnlyState<int> DefaultCalloutDistance { get; private set; }

        /// <summary>
        /// Gets the annotation cursor.
        /// </summary>
        /// <value>The annotation cursor.</value>
        public IReadOnlyState<AnnotationCursorSetting> AnnotationCursor { get; private set; }
        
        public IReadOnlyState<bool> AutomaticallyCreateDerivedImages {
            get
            {
                Dispatcher.VerifyAccess(); 
                return this._automaticallyCreateDerivedImages;
            }
        }

        public IContextSpineLabel ContextSpineLabel
        {
            get { return _contextSpineLabel; }
        }

        /// <summary>
        /// Constant; marks this context as the VR placement.
        /// </summary>
        public AnnotationPlacementContext AnnotationPlacementContext
        {
            get { return AnnotationPlacementContext.VR; }
        }
        #endregion
        #region PUBLIC PROPERTIES    
        public IPrimaryState<ImmutableCollection<Guid>> VisibleAnnotationIds { get; private set; }

        #endregion PUBLIC PROPERTIES

        /// <summary>
        /// Uses the first image's modality for the whole sequence; with no sequence or no images it
        /// does nothing and the previous mode and sizes stay.
        /// </summary>
        private void UpdateTextOverlaysMode()
        {
            // lets check just a first image
            if (_sequence != null && _sequence.Value != null && _sequence.Value.Images != null && _sequence.Value.Images.Count > 0)
            {
                _textOverlaysMode.Value = ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextModePerModality(_sequence.Value.Images[0].ImageModality);
                var pairs = ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextFontSizePerModality(_sequence.Value.Images[0].ImageModality);
                ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> res = pairs;
                // Sets the Value of the existing state object, so anyone holding
                // TextOverlaysFontSizeInfo gets the new sizes.
                _textOverlaysFontSizeInfo.Value = new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(res);
            }
        }
    }
}
