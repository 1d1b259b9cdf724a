/*
 * Builds read-only state objects that expose single properties or collections of view contexts,
 * selectables, sequences, studies, patients, volumes and frames of reference. Overloads that take
 * a plain object hand it to an object adapter, either by property name or by a lambda accessor.
 * Overloads that take an IReadOnlyState of the owner hand the state itself, not its current value,
 * to a StateWith adapter along with a property name. Several plain-object overloads wrap the
 * object in a new ReadWriteState and reuse the state overload. Results chain: StudyFromSequence
 * feeds PatientFromStudy, which feeds NameFromPatient, BirthDateFromPatient and IdFromPatient.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Valvaren.Hrs.Core;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Cache
{
  public static class StateAdapters
  {
    public static IInvalidatingReadOnlyState<PlacementDescription> PlacementDescriptionFromViewContext (IViewContext viewContext)
    {
      // The property name is a plain string, so the compiler does not check it against
      // IViewContext; renaming the property without updating this literal goes unnoticed at build
      // time, and the same holds for every string-named adapter here.
      return new ObjectWithNotifyingPropertyAdapter<IViewContext, PlacementDescription> (viewContext, "PlacementDescription");
    }

    public static IInvalidatingReadOnlyState<double> PixelsPerMMFromDisplayAreaMonitorInformation (IViewContext viewContext)
    {
      // First link of a three-step chain: view context to DisplayArea state, then to
      // MonitorInformation state, then to a pixels-per-millimetre value.
      IReadOnlyState<DisplayArea> displayAreaState = DisplayAreaFromViewContext (viewContext);
      // Passes the DisplayArea state rather than its current value, so the monitor lookup is built
      // on the state object.
      IInvalidatingReadOnlyState<MonitorInformation> monitorInfoState = MonitorInformationFromDisplayArea (displayAreaState);
      // This is the only caller of the two private display helpers below.
      return new MonitorPixelsPerMM (monitorInfoState);
    }

    public static IInvalidatingReadOnlyState<ViewLinkId> ViewLinkIdFromViewContext (IViewContext viewContext)
    {
      return new ObjectWithNotifyingPropertyAdapter<IViewContext, ViewLinkId> (viewContext, "ViewLinkId");
    }

    public static IInvalidatingReadOnlyState<SelectionState> SelectionStateFromSelectable (ISelectable selectable)
    {
      return new ObjectWithNotifyingPropertyAdapter<ISelectable, SelectionState> (selectable, "SelectionState");
    }

    public static IReadOnlyState<SequenceStatus> StatusFromSequence (IReadOnlyState<ISequence> sequenceState)
    {
      return CreateSequenceNotifyingPropertyAdapter<SequenceStatus> (sequenceState, "Status");
    }
    
    public static IReadOnlyState<Modality> ModalityFromSequence (IReadOnlyState<ISequence> sequenceState)
    {
      // The property read is "ImageModality", not "Modality", so the string does not follow the
      // method name.
      return CreateSequenceNotifyingPropertyAdapter<Modality> (sequenceState, "ImageModality");
    }

    public static IReadOnlyState<Modality> ModalityFromSequence (ISequence sequence)
    {
      // Checked before wrapping so a null sequence fails here and is never stored in the state.
      PreconditionHelper.CheckNotNull (sequence, "sequence");
      // A fresh state holding this one sequence lets the state-based overload be reused; the
      // caller gets no reference to this state.
      var sequenceState = new ReadWriteState<ISequence> (sequence);
      return ModalityFromSequence (sequenceState);
    }
    
    public static IReadOnlyState<SequenceStatus> StatusFromSequence (ISequence sequence)
    {
      // Unlike the ISequence overload of ModalityFromSequence, this reads the property through a
      // lambda without a ReadWriteState wrapper, so the compiler checks the accessor.
      return new NotifyingObjectPropertyAdapter<ISequence, SequenceStatus> (sequence, seq => seq.Status);
    }

    public static IReadOnlyState<ImmutableCollection<IVolume3d>> VolumesFromSequence (ISequence sequence)
    {
      // Same null check and wrap-then-delegate pattern as ModalityFromSequence(ISequence).
      PreconditionHelper.CheckNotNull (sequence, "sequence");
      var sequenceState = new ReadWriteState<ISequence> (sequence);
      return VolumesFromSequence (sequenceState);
    }

    public static IReadOnlyState<ImmutableCollection<IVolume3d>> VolumesFromSequence (IReadOnlyState<ISequence> sequenceState)
    {
      // Produces an ImmutableCollection of volumes from the "Volumes" collection property of
      // whatever sequence the state holds.
      return CreateSequenceObservableCollectionPropertyAdapter<IVolume3d> (sequenceState, "Volumes");
    }

    public static IReadOnlyState<IStudy> StudyFromSequence (ISequence sequence)
    {
      // Returns a study state that the state-based study overloads below accept, for example
      // InstitutionNameFromStudy(StudyFromSequence(seq)).
      return new NotifyingObjectPropertyAdapter<ISequence, IStudy> (sequence, seq => seq.Study);
    }

    public static IReadOnlyState<string> SeriesDescriptionFromSequence (ISequence sequence)
    {
      return new NotifyingObjectPropertyAdapter<ISequence, string> (sequence, seq => seq.SeriesDescription);
    }

    public static IReadOnlyState<long?> SeriesNumberFromSequence (ISequence sequence)
    {
      return new NotifyingObjectPropertyAdapter<ISequence, long?> (sequence, seq => seq.SeriesNumber);
    }

    public static IReadOnlyState<string> MgProjectionLabelFromSequence (ISequence sequence)
    {
      return new NotifyingObjectPropertyAdapter<ISequence, string> (sequence, seq => seq.MgProjectionLabel);
    }

    public static IReadOnlyState<string> MgRelativeLateralityLabelFromSequence (ISequence sequence)
    {
      return new NotifyingObjectPropertyAdapter<ISequence, string> (sequence, seq => seq.MgRelativeLateralityLabel);
    }

    public static IReadOnlyState<Laterality> MgLateralityLabelFromSequence (ISequence sequence)
    {
      return new NotifyingObjectPropertyAdapter<ISequence, Laterality> (sequence, seq => seq.MgLaterality);
    }

    public static IReadOnlyState<string> InstitutionNameFromStudy (IReadOnlyState<IStudy> studyState)
    {
      return CreateStudyNotifyingPropertyAdapter<string> (studyState, "InstitutionName");
    }

    public static IReadOnlyState<string> StudyDescriptionFromStudy (IReadOnlyState<IStudy> studyState)
    {
      return CreateStudyNotifyingPropertyAdapter<string> (studyState, "StudyDescription");
    }

    /// <summary>
    /// The resulting patient state is what NameFromPatient, BirthDateFromPatient and IdFromPatient
    /// take.
    /// </summary>
    public static IReadOnlyState<IPatient> PatientFromStudy (IReadOnlyState<IStudy> studyState)
    {
      return CreateStudyNotifyingPropertyAdapter<IPatient> (studyState, "Patient");
    }

    public static IReadOnlyState<string> NameFromPatient (IReadOnlyState<IPatient> patientState)
    {
      return CreatePatientNotifyingPropertyAdapter<string> (patientState, "Name");
    }

    public static IReadOnlyState<DateTime?> BirthDateFromPatient (IReadOnlyState<IPatient> patientState)
    {
      return CreatePatientNotifyingPropertyAdapter<DateTime?> (patientState, "BirthDate");
    }

    public static IReadOnlyState<string> IdFromPatient (IReadOnlyState<IPatient> patientState)
    {
      return CreatePatientNotifyingPropertyAdapter<string> (patientState, "Id");
    }

    public static IReadOnlyState<Modality> ModalityFromStudy (IReadOnlyState<IStudy> studyState)
    {
      return CreateStudyNotifyingPropertyAdapter<Modality> (studyState, "Modality");
    }

    public static IReadOnlyState<bool> AnnotationsAreHistoricalFromVolume (IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, bool> (volume, vol => vol.AnnotationsAreHistorical);
    }

    public static IReadOnlyState<string> AnnotationsLastSavedByFromVolume (IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, string> (volume, vol => vol.AnnotationsLastSavedBy);
    }

    public static IReadOnlyState<string> AnnotationsLastSavedOnFromVolume (IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, string> (volume, vol => vol.AnnotationsLastSavedOn);
    }

    public static IReadOnlyState<double?> RescaleSlopeFromVolume (IVolume3d volume)
    {
      // The plain-volume overload of RescaleSlopeFromVolume uses a lambda, while
      // RescaleInterceptFromVolume(IVolume3d) below wraps the volume in a ReadWriteState; both
      // shapes give an IReadOnlyState of double?.
      return new NotifyingObjectPropertyAdapter<IVolume3d, double?> (volume, vol => vol.RescaleSlope);
    }

    public static IReadOnlyState<double?> RescaleSlopeFromVolume (IReadOnlyState<IVolume3d> volumeState)
    {
      return CreateVolumeStateNotifyingPropertyAdapter<double?> (volumeState, "RescaleSlope");
    }

    public static IReadOnlyState<double?> RescaleInterceptFromVolume (IVolume3d volume)
    {
      // No null check is made here, unlike the sequence and image overloads; the volume goes
      // straight into the new state.
      var volumeState = new ReadWriteState<IVolume3d> (volume);
      return RescaleInterceptFromVolume (volumeState);
    }

    public static IReadOnlyState<double?> RescaleInterceptFromVolume (IReadOnlyState<IVolume3d> volumeState)
    {
      return CreateVolumeStateNotifyingPropertyAdapter<double?> (volumeState, "RescaleIntercept");
    }

    public static IReadOnlyState<IFrameOfReference> FrameOfReferenceFromVolumeState (IReadOnlyState<IVolume3d> volumeState)
    {
      // Its result can be passed to RegistrationContextFromFrameOfReferenceState to reach the
      // registration context from a volume state.
      return CreateVolumeStateNotifyingPropertyAdapter<IFrameOfReference> (volumeState, "FrameOfReference");
    }

    public static IReadOnlyState<IFrameOfReference> FrameOfReferenceFromVolume (IVolume3d volume)
    {
      // Uses the name-based object adapter, a third style next to the lambda adapter and the
      // wrap-in-ReadWriteState pattern.
      return new ObjectWithNotifyingPropertyAdapter<IVolume3d, IFrameOfReference> (volume, "FrameOfReference");
    }

    public static IReadOnlyState<IRegistrationContext> RegistrationContextFromFrameOfReferenceState (IReadOnlyState<IFrameOfReference> frameOfReferenceState)
    {
      // Takes the frame-of-reference state itself, so it chains onto
      // FrameOfReferenceFromVolumeState.
      return new StateWithNotifyingPropertyAdapter<IFrameOfReference, IRegistrationContext> (frameOfReferenceState, "RegistrationContext");
    }

    public static IReadOnlyState<IRegistrationContext> RegistrationContextFromFrameOfReference (IFrameOfReference frameOfReference)
    {
      return new ObjectWithNotifyingPropertyAdapter<IFrameOfReference, IRegistrationContext> (frameOfReference, "RegistrationContext");
    }

    public static IReadOnlyState<ImmutableCollection<IKeyView>> KeyViewsFromVolume (IReadOnlyState<IVolume3d> volumeState)
    {
      // Each key view is copied into an ImmutableKeyView by the clone function, and whole
      // collections are compared with KeyViewCollectionEqualityComparer. The explicit IKeyView
      // parameter type on the lambda lets the compiler infer TElement as IKeyView.
      return CreateVolumeStateObservableCollectionPropertyAdapter (volumeState, "KeyViews", (IKeyView keyView) => new ImmutableKeyView (keyView), KeyViewCollectionEqualityComparer.Instance);
    }

    public static IReadOnlyState<ImmutableCollection<IKeyView>> KeyViewsFromVolume (IVolume3d volume)
    {
      // The KeyViews collection is read once here and only that instance reaches the adapter; if
      // the volume later returns a different instance, this adapter still holds the first. A null
      // volume throws NullReferenceException on this line.
      var collection = volume.KeyViews;
      return new ObservableCollectionAdapter<IKeyView> (
          collection, 
          (IKeyView keyView) => new ImmutableKeyView (keyView), 
          KeyViewCollectionEqualityComparer.Instance);
    }

    public static IReadOnlyState<ImmutableCollection<IImage>> ImagesFromVolume (IReadOnlyState<IVolume3d> volumeState)
    {
      // Fails early on a null state before any adapter is built.
      PreconditionHelper.CheckNotNull (volumeState, "volumeState");
      return CreateVolumeStateObservableCollectionPropertyAdapter<IImage> (volumeState, "Images");
    }

    public static IReadOnlyState<ImmutableCollection<IImage>> ImagesFromVolume (IVolume3d volume)
    {
      PreconditionHelper.CheckNotNull (volume, "volume");
      // As with KeyViews, the Images collection instance is read once and handed over, not the
      // volume.
      var collection = volume.Images;
      // Built without a clone function or comparer, unlike the key-view adapter.
      return new ObservableCollectionAdapter<IImage> (collection);
    }

    public static IReadOnlyState<DateTime?> ImageDateTimeFromVolume (IReadOnlyState<IVolume3d> volumeState)
    {
      return CreateVolumeStateNotifyingPropertyAdapter<DateTime?> (volumeState, "ImageDateTime");
    }

    public static IReadOnlyState<DateTime?> ImageDateTimeFromVolume (IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, DateTime?> (volume, vol => vol.ImageDateTime);
    }

    public static IReadOnlyState<string> PatientPositionFromVolume (IReadOnlyState<IVolume3d> volumeState)
    {
      return CreateVolumeStateNotifyingPropertyAdapter<string> (volumeState, "PatientPosition");
    }

    public static IReadOnlyState<string> PatientPositionFromVolume (IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, string> (volume, vol => vol.PatientPosition);
    }

    public static IReadOnlyState<bool> DoTableSegmentationFromVolume (IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, bool> (volume, vol => vol.DoTableSegmentation);
    }

    public static IReadOnlyState<bool> DoBoneSegmentationFromVolume(IVolume3d volume)
    {
      return new NotifyingObjectPropertyAdapter<IVolume3d, bool>(volume, vol => vol.DoBoneSegmentation);
    }
    private static IReadOnlyState<DisplayArea> DisplayAreaFromViewContext (IViewContext viewContext)
    {
      // Private and used only by PixelsPerMMFromDisplayAreaMonitorInformation.
      return new ObjectWithNotifyingPropertyAdapter<IViewContext, DisplayArea> (viewContext, "DisplayArea");
    }

    private static IInvalidatingReadOnlyState<MonitorInformation> MonitorInformationFromDisplayArea (IReadOnlyState<DisplayArea> displayAreaState)
    {
      // Reads "MonitorInformation" from each DisplayArea held by the incoming state.
      return new StateWithStateAdapter<DisplayArea, MonitorInformation> (displayAreaState, "MonitorInformation");
    }

    private static IReadOnlyState<TProperty> CreateSequenceNotifyingPropertyAdapter<TProperty> (IReadOnlyState<ISequence> sequenceState, string propertyName)
    {
      // Fixes the owner type to ISequence so callers supply only the property type and name.
      return new StateWithNotifyingPropertyAdapter<ISequence, TProperty> (sequenceState, propertyName);
    }

    private static IReadOnlyState<ImmutableCollection<TElement>> CreateSequenceObservableCollectionPropertyAdapter<TElement> (IReadOnlyState<ISequence> sequenceState, string propertyName)
    {
      // Used only by VolumesFromSequence(IReadOnlyState<ISequence>).
      return new StateWithObservableCollectionPropertyAdapter<ISequence, TElement> (sequenceState, propertyName);
    }

    private static IReadOnlyState<TProperty> CreateStudyNotifyingPropertyAdapter<TProperty> (IReadOnlyState<IStudy> studyState, string propertyName)
    {
      // Shared by the four study-based public methods, which differ only in property type and
      // name.
      return new StateWithNotifyingPropertyAdapter<IStudy, TProperty> (studyState, propertyName);
    }

    private static IReadOnlyState<TProperty> CreatePatientNotifyingPropertyAdapter<TProperty> (IReadOnlyState<IPatient> patientState, string propertyName)
    {
      // Shared by NameFromPatient, BirthDateFromPatient and IdFromPatient.
      return new StateWithNotifyingPropertyAdapter<IPatient, TProperty> (patientState, propertyName);
    }

    private static IReadOnlyState<TProperty> CreateVolumeStateNotifyingPropertyAdapter<TProperty> (IReadOnlyState<IVolume3d> volumeState, string propertyName)
    {
      // Shared by every volume-state overload that reads a single property by name.
      return new StateWithNotifyingPropertyAdapter<IVolume3d, TProperty> (volumeState, propertyName);
    }

    private static IReadOnlyState<ImmutableCollection<TElement>> CreateVolumeStateObservableCollectionPropertyAdapter<TElement> (IReadOnlyState<IVolume3d> volumeState, string propertyName)
    {
      // Without clone or comparer arguments; used only by
      // ImagesFromVolume(IReadOnlyState<IVolume3d>).
      return new StateWithObservableCollectionPropertyAdapter<IVolume3d, TElement> (volumeState, propertyName);
    }

    private static IReadOnlyState<ImmutableCollection<TElement>> CreateVolumeStateObservableCollectionPropertyAdapter<TElement> (
        IReadOnlyState<IVolume3d> volumeState,
        string propertyName,
        Func<TElement, TElement> cloneValue,
        IEqualityComparer<ImmutableCollection<TElement>> equalityComparer)
    {
      // Forwards the clone function and collection comparer unchanged; used only by
      // KeyViewsFromVolume(IReadOnlyState<IVolume3d>).
      return new StateWithObservableCollectionPropertyAdapter<IVolume3d, TElement> (volumeState, propertyName, cloneValue, equalityComparer);
    }
  }
}
