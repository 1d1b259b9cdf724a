/*
 * Builds the overlays drawn over a volume view by pairing state shared by all views with state
 * supplied per view. The constructor captures the shared inputs: the clipped, maximum and minimum
 * volume extents, the two visibility flags, the dispatcher, the font and text-extent states, the
 * labels provider and the volume. Each Create method then adds the caller's transforms, view size,
 * timer or offset and returns a new overlay. Calls can come in any order after construction, and
 * every overlay built by one factory reads the same captured state objects.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.VR.Control;
using System.Windows.Controls;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Tools;
using System.Windows.Threading;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Cache;

// ReSharper disable once CheckNamespace
namespace Valvaren.Hrs.VR.ViewControl
{
    public class OverlayFactory
    {
        /// <summary>
        /// Only stores references. Nothing is read or checked here, so a null argument surfaces
        /// only when a Create method passes it on or an overlay reads it.
        /// </summary>
        public OverlayFactory (
            IReadOnlyState<Bounds3>                     clippedVolumeBoundsInVolume, 
            IReadOnlyState<Bounds3>                     maximumVolumeBoundsInVolume,
            IReadOnlyState<Vector3>                     minimumVolumeDimensionsInVolume,
            IReadOnlyState<bool>                        showClippedVolumeOverlay,
            IReadOnlyState<bool?>                       modeRequestedShowClippedVolumeBounds,  
            Dispatcher                                  dispatcher,
            IReadOnlyState<TextOverlaysFontSizeMinMax>  fontSize, 
            IReadOnlyState<string>                      fontName, 
            IReadOnlyState<ITextExtents>                textExtents, 
            IPatientOrientationLabelsProvider           labelsProvider, 
            IVolume3d                                   volume3D)
        {
            _clippedVolumeBoundsInVolume           = clippedVolumeBoundsInVolume;
            _maximumVolumeBoundsInVolume           = maximumVolumeBoundsInVolume;
            _minimumVolumeDimensionsInVolume       = minimumVolumeDimensionsInVolume;
            _showClippedVolumeOverlay              = showClippedVolumeOverlay;
            _modeRequestedShowClippedVolumeBounds  = modeRequestedShowClippedVolumeBounds;
            _dispatcher                            = dispatcher;
            _fontSize                              = fontSize;
            _fontName                              = fontName;
            _textExtents                           = textExtents;
            _labelsProvider                        = labelsProvider;
            _volume3D                              = volume3D;
        }

        /// <summary>
        /// The clipped-volume overlay takes the three shared bounds states and both visibility
        /// flags; the caller supplies the two transforms and the timer, so one factory can serve
        /// views that differ only in geometry.
        /// </summary>
        public ClippedVolumeOverlay CreateClippedVolumeOverlay (
            IReadOnlyState<Matrix44>    volumeToPatientTransform,
            IReadOnlyState<Matrix44>    volumeToViewTransform,
            ITimer                      highlightingDelayTimer)
        {
            return
                new ClippedVolumeOverlay (
                    _clippedVolumeBoundsInVolume,
                    _maximumVolumeBoundsInVolume,
                    _minimumVolumeDimensionsInVolume,
                    volumeToPatientTransform,
                    volumeToViewTransform,
                    _showClippedVolumeOverlay, 
                    _modeRequestedShowClippedVolumeBounds,
                    _dispatcher,
                    highlightingDelayTimer);
        }
        
        public OrientationTextOverlay CreateOrientationTextOverlay (
            IReadOnlyState<Matrix44>      viewToPatientTransform, 
            IReadOnlyState<IntegerSize2>  viewSize)
        {
            // The labels are built from a provider that VolumeStateHelper creates from _volume3D
            // on every call, not from the injected _labelsProvider, and are derived from the
            // caller's view-to-patient transform and view size.
            IReadOnlyState<PatientOrientationLabels>    labels  = new Valvaren.Hrs.Common.Cache.DerivedPatientOrientationLabels (VolumeStateHelper.CreateLabelsProvider (_volume3D), viewToPatientTransform, viewSize);
            // The font info combines the configured size range and font name with the view size
            // and text extents.
            Valvaren.Hrs.Common.Cache.DerivedPatientOrientationFontInfo      font    = new Valvaren.Hrs.Common.Cache.DerivedPatientOrientationFontInfo (_fontSize, _fontName, viewSize, _textExtents);
            return new OrientationTextOverlay (labels, font, _textExtents);
        }

        /// <summary>
        /// Unlike the text overlay, this one takes its labels from the injected _labelsProvider.
        /// The compass is derived from those labels plus the patient-to-view transform, and
        /// indicatorOffset goes straight to the overlay.
        /// </summary>
        public OrientationGraphicOverlay CreateOrientationGraphicOverlay (IReadOnlyState<Matrix44> patientToViewTransform, IReadOnlyState<double> indicatorOffset)
        {
            Valvaren.Hrs.Common.Cache.DerivedAnatomyCompassLabels    labels  = new Valvaren.Hrs.Common.Cache.DerivedAnatomyCompassLabels (_labelsProvider);
            Valvaren.Hrs.Common.Cache.DerivedAnatomyCompass          compass = new Valvaren.Hrs.Common.Cache.DerivedAnatomyCompass (labels, patientToViewTransform);
            return new OrientationGraphicOverlay (compass, indicatorOffset, _textExtents);
        }

        /// <summary>
        /// Shared state handed unchanged to every overlay this factory creates.
        /// </summary>
        readonly IReadOnlyState<Bounds3>                    _clippedVolumeBoundsInVolume;
        readonly IReadOnlyState<Bounds3>                    _maximumVolumeBoundsInVolume;
        readonly IReadOnlyState<Vector3>                    _minimumVolumeDimensionsInVolume;
        readonly IReadOnlyState<bool>                       _showClippedVolumeOverlay;
        readonly IReadOnlyState<bool?>                      _modeRequestedShowClippedVolumeBounds;
        readonly Dispatcher                                 _dispatcher;

        readonly IReadOnlyState<TextOverlaysFontSizeMinMax>  _fontSize;
        readonly IReadOnlyState<ITextExtents>                _textExtents;
        readonly IVolume3d                                   _volume3D;
        readonly IPatientOrientationLabelsProvider           _labelsProvider;
        readonly IReadOnlyState<string>                      _fontName;
    }
}
