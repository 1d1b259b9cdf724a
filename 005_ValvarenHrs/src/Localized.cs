/*
 * Exposes localized strings as read-only static properties, each of which returns
 * ResourceManager.GetString for a key spelled exactly like the property's own name, with
 * resourceCulture passed as the culture. None of the getters stores its result, so every read
 * performs a fresh lookup and uses whatever resourceCulture holds at that moment. Most keys come
 * in pairs that share a stem and end in Name and Text. The properties are ordered by key, compared
 * without regard to case, so a partner or a new entry is found by its alphabetical position.
 */
namespace Valvaren.Hrs {
    using System.Resources;
    
    
    internal partial class Localized {
        
        /// <summary>
        /// Returns the entry keyed "_noneText". Unlike most neighbours it has no partner with a
        /// Name suffix next to it, so it stands alone rather than as half of a pair.
        /// </summary>
        internal static string _noneText {
            get {
                // The string literal, not the property identifier, decides which entry is fetched.
                // Renaming the property alone still works, but editing the literal alone points
                // the getter at a different entry.
                return ResourceManager.GetString("_noneText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Name half of the _noneTextMode pair. Its Text partner differs only in the suffix, so a
        /// rename of the stem has to touch both literals to keep them aligned.
        /// </summary>
        internal static string _noneTextModeName {
            get {
                return ResourceManager.GetString("_noneTextModeName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sits after _noneTextModeName because, past the shared stem, "T" follows "N". Keeping
        /// this alphabetical placement puts each key's partner next to it.
        /// </summary>
        internal static string _noneTextModeText {
            get {
                return ResourceManager.GetString("_noneTextModeText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, it has no setter and no backing field, so code cannot override
        /// the value; it always comes from the lookup.
        /// </summary>
        internal static string _notifyWSDirtyName {
            get {
                // The upper-case "WS" inside the literal is passed to GetString unchanged; the
                // getter applies no case folding of its own.
                return ResourceManager.GetString("_notifyWSDirtyName", resourceCulture);
            }
        }
        
        internal static string _notifyWSDirtyText {
            get {
                return ResourceManager.GetString("_notifyWSDirtyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled "_openadearchivedStudyName" as it stands. Any change to that spelling
        /// here needs the same change where the entry is defined, or the lookup no longer finds it.
        /// </summary>
        internal static string _openadearchivedStudyName {
            get {
                return ResourceManager.GetString("_openadearchivedStudyName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looked up on each access. A caller that keeps this string after one read goes on showing
        /// the culture of that read, while one that reads the property again picks up a later
        /// change to resourceCulture.
        /// </summary>
        internal static string _openadearchivedStudyText {
            get {
                return ResourceManager.GetString("_openadearchivedStudyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sorted before the _openReferenceStudy keys because "p" precedes "r" once case is
        /// ignored.
        /// </summary>
        internal static string _openpushstudiesName {
            get {
                return ResourceManager.GetString("_openpushstudiesName", resourceCulture);
            }
        }
        
        internal static string _openpushstudiesText {
            get {
                return ResourceManager.GetString("_openpushstudiesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// This mixed-case key falls between _openpush... and _openstudies... because the ordering
        /// compares letters without regard to case, and "r" lies between "p" and "s".
        /// </summary>
        internal static string _openReferenceStudyName {
            get {
                return ResourceManager.GetString("_openReferenceStudyName", resourceCulture);
            }
        }
        
        internal static string _openReferenceStudyText {
            get {
                return ResourceManager.GetString("_openReferenceStudyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sorted ahead of _openstudiesName: after the shared "_openstudies", "i" comes before "n".
        /// </summary>
        internal static string _openstudiesincontextName {
            get {
                return ResourceManager.GetString("_openstudiesincontextName", resourceCulture);
            }
        }
        
        internal static string _openstudiesincontextText {
            get {
                return ResourceManager.GetString("_openstudiesincontextText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three stems begin with "_openstudies". With case ignored, "N" &lt; "s" &lt; "T", so the
        /// sync pair lies between _openstudiesName and _openstudiesText.
        /// </summary>
        internal static string _openstudiesName {
            get {
                return ResourceManager.GetString("_openstudiesName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Name half of the sync pair. Its Text partner follows directly, while the Text for the
        /// bare _openstudies stem comes only after it.
        /// </summary>
        internal static string _openstudiessyncName {
            get {
                return ResourceManager.GetString("_openstudiessyncName", resourceCulture);
            }
        }
        
        internal static string _openstudiessyncText {
            get {
                return ResourceManager.GetString("_openstudiessyncText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Partner of _openstudiesName, separated from it by the sync pair because of the
        /// case-insensitive ordering.
        /// </summary>
        internal static string _openstudiesText {
            get {
                return ResourceManager.GetString("_openstudiesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The singular "_openStudy" sorts after every plural "_openstudies..." key: comparing
        /// "_openstudi" with "_openStudy", "i" precedes "y".
        /// </summary>
        internal static string _openStudyName {
            get {
                return ResourceManager.GetString("_openStudyName", resourceCulture);
            }
        }
        
        internal static string _openStudyText {
            get {
                return ResourceManager.GetString("_openStudyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The upper-case "MPR" is part of the literal and stays as it stands. The key must match
        /// the entry name exactly, so the getter does no normalizing.
        /// </summary>
        internal static string _originalMPRName {
            get {
                return ResourceManager.GetString("_originalMPRName", resourceCulture);
            }
        }
        
        internal static string _originalMPRText {
            get {
                return ResourceManager.GetString("_originalMPRText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The page and row navigation strings are held as separate Name and Text entries, so a
        /// caller that needs both performs two lookups.
        /// </summary>
        internal static string _pageBackwardName {
            get {
                return ResourceManager.GetString("_pageBackwardName", resourceCulture);
            }
        }
        
        internal static string _pageBackwardText {
            get {
                return ResourceManager.GetString("_pageBackwardText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sorts after _pageBackward because "F" follows "B". The order follows the key, not the
        /// direction of paging.
        /// </summary>
        internal static string _pageForwardName {
            get {
                return ResourceManager.GetString("_pageForwardName", resourceCulture);
            }
        }
        
        internal static string _pageForwardText {
            get {
                return ResourceManager.GetString("_pageForwardText", resourceCulture);
            }
        }
        
        /// <summary>
        /// First of six patient orientation labels. They carry no Name or Text suffix and are read
        /// one by one through their own properties, not by index.
        /// </summary>
        internal static string _patientOrientationLabelAnterior {
            get {
                return ResourceManager.GetString("_patientOrientationLabelAnterior", resourceCulture);
            }
        }
        
        /// <summary>
        /// Foot sorts before Head purely alphabetically. The order follows the key, not any
        /// anatomical sequence.
        /// </summary>
        internal static string _patientOrientationLabelFoot {
            get {
                return ResourceManager.GetString("_patientOrientationLabelFoot", resourceCulture);
            }
        }
        
        /// <summary>
        /// No collection spans these six labels. Code that maps an orientation to its label must
        /// name each property, and a seventh label would need both a new property and a new entry.
        /// </summary>
        internal static string _patientOrientationLabelHead {
            get {
                return ResourceManager.GetString("_patientOrientationLabelHead", resourceCulture);
            }
        }
        
        /// <summary>
        /// Left and Right are separate keys. Nothing derives one from the other, so each must exist
        /// in the resource data for its getter to return a value.
        /// </summary>
        internal static string _patientOrientationLabelLeft {
            get {
                return ResourceManager.GetString("_patientOrientationLabelLeft", resourceCulture);
            }
        }
        
        /// <summary>
        /// Posterior falls between Left and Right only because "P" lies between "L" and "R".
        /// </summary>
        internal static string _patientOrientationLabelPosterior {
            get {
                return ResourceManager.GetString("_patientOrientationLabelPosterior", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last of the orientation labels. After it, the Name/Text pairing resumes with the _pause
        /// stems.
        /// </summary>
        internal static string _patientOrientationLabelRight {
            get {
                return ResourceManager.GetString("_patientOrientationLabelRight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _pauseAll pair sorts before the bare _pause pair because, after "_pause", "A"
        /// precedes "N" and "T".
        /// </summary>
        internal static string _pauseAllName {
            get {
                return ResourceManager.GetString("_pauseAllName", resourceCulture);
            }
        }
        
        internal static string _pauseAllText {
            get {
                return ResourceManager.GetString("_pauseAllText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Bare _pause Name. It and its Text partner are independent entries, and neither is built
        /// from the other.
        /// </summary>
        internal static string _pauseName {
            get {
                return ResourceManager.GetString("_pauseName", resourceCulture);
            }
        }
        
        internal static string _pauseText {
            get {
                return ResourceManager.GetString("_pauseText", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long key, built like all the others from the stem plus "Name" so that it matches the
        /// property identifier exactly.
        /// </summary>
        internal static string _performLoadStudyPresentationName {
            get {
                return ResourceManager.GetString("_performLoadStudyPresentationName", resourceCulture);
            }
        }
        
        internal static string _performLoadStudyPresentationText {
            get {
                return ResourceManager.GetString("_performLoadStudyPresentationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Save-and-then-Load pair comes after the plain Load pair since "S" follows "L" at the
        /// first point where the keys differ.
        /// </summary>
        internal static string _performSaveandthenLoadStudyPresentationName {
            get {
                return ResourceManager.GetString("_performSaveandthenLoadStudyPresentationName", resourceCulture);
            }
        }
        
        internal static string _performSaveandthenLoadStudyPresentationText {
            get {
                return ResourceManager.GetString("_performSaveandthenLoadStudyPresentationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _performSelectSeries sorts after both _performLoad... and _performSave... pairs because
        /// "Se" follows "Sa".
        /// </summary>
        internal static string _performSelectSeriesName {
            get {
                return ResourceManager.GetString("_performSelectSeriesName", resourceCulture);
            }
        }
        
        internal static string _performSelectSeriesText {
            get {
                return ResourceManager.GetString("_performSelectSeriesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same interleaving as the _openstudies keys: _playAllName, then the _playAllStopAlltoggle
        /// pair, then _playAllText, because "S" lies between "N" and "T" when case is ignored.
        /// </summary>
        internal static string _playAllName {
            get {
                return ResourceManager.GetString("_playAllName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Within the toggle key, "StopAll" is part of a single literal. Each entry is fetched
        /// whole; no key is assembled from smaller words.
        /// </summary>
        internal static string _playAllStopAlltoggleName {
            get {
                return ResourceManager.GetString("_playAllStopAlltoggleName", resourceCulture);
            }
        }
        
        internal static string _playAllStopAlltoggleText {
            get {
                return ResourceManager.GetString("_playAllStopAlltoggleText", resourceCulture);
            }
        }
        
        internal static string _playAllText {
            get {
                return ResourceManager.GetString("_playAllText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare _play stem repeats the pattern: _playName, then the _playStoptoggle pair, then
        /// _playText.
        /// </summary>
        internal static string _playName {
            get {
                return ResourceManager.GetString("_playName", resourceCulture);
            }
        }
        
        internal static string _playStoptoggleName {
            get {
                return ResourceManager.GetString("_playStoptoggleName", resourceCulture);
            }
        }
        
        internal static string _playStoptoggleText {
            get {
                return ResourceManager.GetString("_playStoptoggleText", resourceCulture);
            }
        }
        
        internal static string _playText {
            get {
                return ResourceManager.GetString("_playText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _playVoiceClip follows _playText because "V" comes after "T".
        /// </summary>
        internal static string _playVoiceClipName {
            get {
                return ResourceManager.GetString("_playVoiceClipName", resourceCulture);
            }
        }
        
        internal static string _playVoiceClipText {
            get {
                return ResourceManager.GetString("_playVoiceClipText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "DP" inside this key is kept exactly as written; the lookup finds the entry only if
        /// the name matches this literal.
        /// </summary>
        internal static string _popupDPhaschangeddialogName {
            get {
                return ResourceManager.GetString("_popupDPhaschangeddialogName", resourceCulture);
            }
        }
        
        internal static string _popupDPhaschangeddialogText {
            get {
                return ResourceManager.GetString("_popupDPhaschangeddialogText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "OAF" segment of the key stays as it stands, in upper case, because the literal has
        /// to match the entry name.
        /// </summary>
        internal static string _posteventtoOAFServiceName {
            get {
                return ResourceManager.GetString("_posteventtoOAFServiceName", resourceCulture);
            }
        }
        
        internal static string _posteventtoOAFServiceText {
            get {
                return ResourceManager.GetString("_posteventtoOAFServiceText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case "_powerscrollends" sorts before "_powerScrollProportional" since "e" &lt;
        /// "p". The mixed-case stems still group together because case is ignored.
        /// </summary>
        internal static string _powerscrollendsName {
            get {
                return ResourceManager.GetString("_powerscrollendsName", resourceCulture);
            }
        }
        
        internal static string _powerscrollendsText {
            get {
                return ResourceManager.GetString("_powerscrollendsText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Proportional precedes Velocity because "P" comes before "V". Both are ordinary Name/Text
        /// pairs.
        /// </summary>
        internal static string _powerScrollProportionalName {
            get {
                return ResourceManager.GetString("_powerScrollProportionalName", resourceCulture);
            }
        }
        
        internal static string _powerScrollProportionalText {
            get {
                return ResourceManager.GetString("_powerScrollProportionalText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _powerScrollVelocity closes the power-scroll group. The next key, _preciseRegistration,
        /// follows because "o" in "_po" is lower than "r" in "_pr".
        /// </summary>
        internal static string _powerScrollVelocityName {
            get {
                return ResourceManager.GetString("_powerScrollVelocityName", resourceCulture);
            }
        }
        
        internal static string _powerScrollVelocityText {
            get {
                return ResourceManager.GetString("_powerScrollVelocityText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _preciseRegistration is fetched like every other key here. Its Text partner follows
        /// immediately, and the _preset group begins after it.
        /// </summary>
        internal static string _preciseRegistrationName {
            get {
                return ResourceManager.GetString("_preciseRegistrationName", resourceCulture);
            }
        }
        
        internal static string _preciseRegistrationText {
            get {
                return ResourceManager.GetString("_preciseRegistrationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the preset group. Nothing here enumerates the presets, so any list of them has
        /// to be assembled by the calling code, reading the properties one by one.
        /// </summary>
        internal static string _presetAbdomenName {
            get {
                return ResourceManager.GetString("_presetAbdomenName", resourceCulture);
            }
        }
        
        internal static string _presetAbdomenText {
            get {
                return ResourceManager.GetString("_presetAbdomenText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Comes after _presetAbdomen because, past the shared "_presetAbdom", "e" precedes "i".
        /// </summary>
        internal static string _presetAbdominalAngioName {
            get {
                return ResourceManager.GetString("_presetAbdominalAngioName", resourceCulture);
            }
        }
        
        internal static string _presetAbdominalAngioText {
            get {
                return ResourceManager.GetString("_presetAbdominalAngioText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _presetAngio follows both Abdom... keys because "b" &lt; "n" at the second letter after
        /// "_preset".
        /// </summary>
        internal static string _presetAngioName {
            get {
                return ResourceManager.GetString("_presetAngioName", resourceCulture);
            }
        }
        
        internal static string _presetAngioText {
            get {
                return ResourceManager.GetString("_presetAngioText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The calcium pair sits between Angio and Head by plain alphabetical order ("A" &lt; "C"
        /// &lt; "H").
        /// </summary>
        internal static string _presetCalciumName {
            get {
                return ResourceManager.GetString("_presetCalciumName", resourceCulture);
            }
        }
        
        internal static string _presetCalciumText {
            get {
                return ResourceManager.GetString("_presetCalciumText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _presetHeadAngio precedes _presetHeadName because "A" &lt; "N". Sub-variants of a stem
        /// sort around its Name and Text by their own letters.
        /// </summary>
        internal static string _presetHeadAngioName {
            get {
                return ResourceManager.GetString("_presetHeadAngioName", resourceCulture);
            }
        }
        
        internal static string _presetHeadAngioText {
            get {
                return ResourceManager.GetString("_presetHeadAngioText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _presetHeadName sits before the PostFossa pair, and _presetHeadText after it, because
        /// "N" &lt; "P" &lt; "T".
        /// </summary>
        internal static string _presetHeadName {
            get {
                return ResourceManager.GetString("_presetHeadName", resourceCulture);
            }
        }
        
        internal static string _presetHeadPostFossaName {
            get {
                return ResourceManager.GetString("_presetHeadPostFossaName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text half of the PostFossa pair. Its Name partner is directly above, and the bare Head
        /// Text follows.
        /// </summary>
        internal static string _presetHeadPostFossaText {
            get {
                return ResourceManager.GetString("_presetHeadPostFossaText", resourceCulture);
            }
        }
        
        internal static string _presetHeadText {
            get {
                return ResourceManager.GetString("_presetHeadText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Liver and Lung are both under "L"; "i" &lt; "u" puts Liver first.
        /// </summary>
        internal static string _presetLiverName {
            get {
                return ResourceManager.GetString("_presetLiverName", resourceCulture);
            }
        }
        
        internal static string _presetLiverText {
            get {
                return ResourceManager.GetString("_presetLiverText", resourceCulture);
            }
        }
        
        internal static string _presetLungName {
            get {
                return ResourceManager.GetString("_presetLungName", resourceCulture);
            }
        }
        
        internal static string _presetLungText {
            get {
                return ResourceManager.GetString("_presetLungText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mediastinum follows Lung because "M" comes after "L".
        /// </summary>
        internal static string _presetMediastinumName {
            get {
                return ResourceManager.GetString("_presetMediastinumName", resourceCulture);
            }
        }
        
        internal static string _presetMediastinumText {
            get {
                return ResourceManager.GetString("_presetMediastinumText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _presetOrthoBone sorts ahead of Sinuses because "O" &lt; "S".
        /// </summary>
        internal static string _presetOrthoBoneName {
            get {
                return ResourceManager.GetString("_presetOrthoBoneName", resourceCulture);
            }
        }
        
        internal static string _presetOrthoBoneText {
            get {
                return ResourceManager.GetString("_presetOrthoBoneText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sinuses, SoftTissue and SpineNeuro all start with "S" and are ordered by their second
        /// letter: "i" &lt; "o" &lt; "p".
        /// </summary>
        internal static string _presetSinusesName {
            get {
                return ResourceManager.GetString("_presetSinusesName", resourceCulture);
            }
        }
        
        internal static string _presetSinusesText {
            get {
                return ResourceManager.GetString("_presetSinusesText", resourceCulture);
            }
        }
        
        internal static string _presetSoftTissueName {
            get {
                return ResourceManager.GetString("_presetSoftTissueName", resourceCulture);
            }
        }
        
        internal static string _presetSoftTissueText {
            get {
                return ResourceManager.GetString("_presetSoftTissueText", resourceCulture);
            }
        }
        
        /// <summary>
        /// SpineNeuro is the last "S" preset. The T1/T2 Brain keys follow because "T" comes after
        /// "S".
        /// </summary>
        internal static string _presetSpineNeuroName {
            get {
                return ResourceManager.GetString("_presetSpineNeuroName", resourceCulture);
            }
        }
        
        internal static string _presetSpineNeuroText {
            get {
                return ResourceManager.GetString("_presetSpineNeuroText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _presetT1Brain precedes _presetT2Brain because the digit "1" is lower than "2". The
        /// number is part of the key and is not computed.
        /// </summary>
        internal static string _presetT1BrainName {
            get {
                return ResourceManager.GetString("_presetT1BrainName", resourceCulture);
            }
        }
        
        internal static string _presetT1BrainText {
            get {
                return ResourceManager.GetString("_presetT1BrainText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The T2 entry is a separate resource. Adding a T3 variant would need its own property and
        /// entry, with nothing shared with T1 or T2.
        /// </summary>
        internal static string _presetT2BrainName {
            get {
                return ResourceManager.GetString("_presetT2BrainName", resourceCulture);
            }
        }
        
        internal static string _presetT2BrainText {
            get {
                return ResourceManager.GetString("_presetT2BrainText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Vertebrae is the last preset. "V" sorts after "T", closing the group before the print
        /// keys.
        /// </summary>
        internal static string _presetVertebraeName {
            get {
                return ResourceManager.GetString("_presetVertebraeName", resourceCulture);
            }
        }
        
        internal static string _presetVertebraeText {
            get {
                return ResourceManager.GetString("_presetVertebraeText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the print keys, all in lower case after "_print". Ordering within the group is
        /// by the remaining letters.
        /// </summary>
        internal static string _printactivestudyName {
            get {
                return ResourceManager.GetString("_printactivestudyName", resourceCulture);
            }
        }
        
        internal static string _printactivestudyText {
            get {
                return ResourceManager.GetString("_printactivestudyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// "activestudy" before "anchorstudy" because "c" &lt; "n" at the second letter.
        /// </summary>
        internal static string _printanchorstudyName {
            get {
                return ResourceManager.GetString("_printanchorstudyName", resourceCulture);
            }
        }
        
        internal static string _printanchorstudyText {
            get {
                return ResourceManager.GetString("_printanchorstudyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The flagged-images pair precedes printscreen because "f" &lt; "s".
        /// </summary>
        internal static string _printflaggedimagesName {
            get {
                return ResourceManager.GetString("_printflaggedimagesName", resourceCulture);
            }
        }
        
        internal static string _printflaggedimagesText {
            get {
                return ResourceManager.GetString("_printflaggedimagesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _printscreen sorts before _printselected... since "c" &lt; "e" at the second letter
        /// after "_prints".
        /// </summary>
        internal static string _printscreenName {
            get {
                return ResourceManager.GetString("_printscreenName", resourceCulture);
            }
        }
        
        internal static string _printscreenText {
            get {
                return ResourceManager.GetString("_printscreenText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Images before series within the _printselected stem because "i" &lt; "s".
        /// </summary>
        internal static string _printselectedimagesName {
            get {
                return ResourceManager.GetString("_printselectedimagesName", resourceCulture);
            }
        }
        
        internal static string _printselectedimagesText {
            get {
                return ResourceManager.GetString("_printselectedimagesText", resourceCulture);
            }
        }
        
        internal static string _printselectedseriesName {
            get {
                return ResourceManager.GetString("_printselectedseriesName", resourceCulture);
            }
        }
        
        internal static string _printselectedseriesText {
            get {
                return ResourceManager.GetString("_printselectedseriesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _printseriesfromthumbnail follows the _printselected keys: "l" in "sel" is lower than
        /// "r" in "ser".
        /// </summary>
        internal static string _printseriesfromthumbnailName {
            get {
                return ResourceManager.GetString("_printseriesfromthumbnailName", resourceCulture);
            }
        }
        
        internal static string _printseriesfromthumbnailText {
            get {
                return ResourceManager.GetString("_printseriesfromthumbnailText", resourceCulture);
            }
        }
        
        /// <summary>
        /// First projection-mode key. AverageIp leads because "A" precedes "M".
        /// </summary>
        internal static string _projectionModeAverageIpName {
            get {
                return ResourceManager.GetString("_projectionModeAverageIpName", resourceCulture);
            }
        }
        
        internal static string _projectionModeAverageIpText {
            get {
                return ResourceManager.GetString("_projectionModeAverageIpText", resourceCulture);
            }
        }
        
        /// <summary>
        /// MinIp sorts before Mip because "n" &lt; "p" at the third letter after "Mode".
        /// </summary>
        internal static string _projectionModeMinIpName {
            get {
                return ResourceManager.GetString("_projectionModeMinIpName", resourceCulture);
            }
        }
        
        internal static string _projectionModeMinIpText {
            get {
                return ResourceManager.GetString("_projectionModeMinIpText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mip closes the projection-mode pairs. Each mode has its own Name and Text entry rather
        /// than a shared one.
        /// </summary>
        internal static string _projectionModeMipName {
            get {
                return ResourceManager.GetString("_projectionModeMipName", resourceCulture);
            }
        }
        
        internal static string _projectionModeMipText {
            get {
                return ResourceManager.GetString("_projectionModeMipText", resourceCulture);
            }
        }
        
        /// <summary>
        /// LeaveAll precedes LeaveThis by "A" &lt; "T". Both keys share the long
        /// "_quadrantZoomAutoLeave" stem.
        /// </summary>
        internal static string _quadrantZoomAutoLeaveAllName {
            get {
                return ResourceManager.GetString("_quadrantZoomAutoLeaveAllName", resourceCulture);
            }
        }
        
        internal static string _quadrantZoomAutoLeaveAllText {
            get {
                return ResourceManager.GetString("_quadrantZoomAutoLeaveAllText", resourceCulture);
            }
        }
        
        internal static string _quadrantZoomAutoLeaveThisName {
            get {
                return ResourceManager.GetString("_quadrantZoomAutoLeaveThisName", resourceCulture);
            }
        }
        
        internal static string _quadrantZoomAutoLeaveThisText {
            get {
                return ResourceManager.GetString("_quadrantZoomAutoLeaveThisText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _quadrantZoomSizeOrMove follows the Auto... keys because "S" comes after "A".
        /// </summary>
        internal static string _quadrantZoomSizeOrMoveName {
            get {
                return ResourceManager.GetString("_quadrantZoomSizeOrMoveName", resourceCulture);
            }
        }
        
        internal static string _quadrantZoomSizeOrMoveText {
            get {
                return ResourceManager.GetString("_quadrantZoomSizeOrMoveText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _quickRegistration comes after the quadrant keys because "a" &lt; "i" at the third
        /// letter after the underscore.
        /// </summary>
        internal static string _quickRegistrationName {
            get {
                return ResourceManager.GetString("_quickRegistrationName", resourceCulture);
            }
        }
        
        internal static string _quickRegistrationText {
            get {
                return ResourceManager.GetString("_quickRegistrationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _readConfiguration comes ahead of the _refresh keys because "a" &lt; "f" after the
        /// shared "_re".
        /// </summary>
        internal static string _readConfigurationName {
            get {
                return ResourceManager.GetString("_readConfigurationName", resourceCulture);
            }
        }
        
        internal static string _readConfigurationText {
            get {
                return ResourceManager.GetString("_readConfigurationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// First _refresh stem. CloseButton precedes DisplayProtocol because "C" &lt; "D".
        /// </summary>
        internal static string _refreshCloseButtonName {
            get {
                return ResourceManager.GetString("_refreshCloseButtonName", resourceCulture);
            }
        }
        
        internal static string _refreshCloseButtonText {
            get {
                return ResourceManager.GetString("_refreshCloseButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long key that must match its entry exactly, the same as every other literal here.
        /// </summary>
        internal static string _refreshDisplayProtocolafterapplyingaPresetName {
            get {
                return ResourceManager.GetString("_refreshDisplayProtocolafterapplyingaPresetName", resourceCulture);
            }
        }
        
        internal static string _refreshDisplayProtocolafterapplyingaPresetText {
            get {
                return ResourceManager.GetString("_refreshDisplayProtocolafterapplyingaPresetText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _refreshName and _refreshText are adjacent because no other _refresh key falls between
        /// "N" and "T".
        /// </summary>
        internal static string _refreshName {
            get {
                return ResourceManager.GetString("_refreshName", resourceCulture);
            }
        }
        
        internal static string _refreshText {
            get {
                return ResourceManager.GetString("_refreshText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Comes after _refreshText: the "T" of Text and the "t" of "thestudylist" compare equal
        /// when case is ignored, and then "e" &lt; "h".
        /// </summary>
        internal static string _refreshthestudylistName {
            get {
                return ResourceManager.GetString("_refreshthestudylistName", resourceCulture);
            }
        }
        
        internal static string _refreshthestudylistText {
            get {
                return ResourceManager.GetString("_refreshthestudylistText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _refreshUI1 precedes _refreshUI2 and the bare _refreshUIName because digits sort before
        /// letters ("1" &lt; "2" &lt; "N").
        /// </summary>
        internal static string _refreshUI1Name {
            get {
                return ResourceManager.GetString("_refreshUI1Name", resourceCulture);
            }
        }
        
        internal static string _refreshUI1Text {
            get {
                return ResourceManager.GetString("_refreshUI1Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered variant 2 is a separate key. Nothing selects among UI1, UI2 and the bare UI
        /// key by number.
        /// </summary>
        internal static string _refreshUI2Name {
            get {
                return ResourceManager.GetString("_refreshUI2Name", resourceCulture);
            }
        }
        
        internal static string _refreshUI2Text {
            get {
                return ResourceManager.GetString("_refreshUI2Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare _refreshUI pair comes after both numbered pairs because of the
        /// digit-before-letter ordering.
        /// </summary>
        internal static string _refreshUIName {
            get {
                return ResourceManager.GetString("_refreshUIName", resourceCulture);
            }
        }
        
        internal static string _refreshUIText {
            get {
                return ResourceManager.GetString("_refreshUIText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _rejoinclinicalcontext sits after the _refresh keys since "j" follows "f".
        /// </summary>
        internal static string _rejoinclinicalcontextName {
            get {
                return ResourceManager.GetString("_rejoinclinicalcontextName", resourceCulture);
            }
        }
        
        internal static string _rejoinclinicalcontextText {
            get {
                return ResourceManager.GetString("_rejoinclinicalcontextText", resourceCulture);
            }
        }
        
        /// <summary>
        /// ActiveSeries precedes All within the _remove...Registration keys because "c" &lt; "l".
        /// </summary>
        internal static string _removeActiveSeriesRegistrationName {
            get {
                return ResourceManager.GetString("_removeActiveSeriesRegistrationName", resourceCulture);
            }
        }
        
        internal static string _removeActiveSeriesRegistrationText {
            get {
                return ResourceManager.GetString("_removeActiveSeriesRegistrationText", resourceCulture);
            }
        }
        
        internal static string _removeAllRegistrationName {
            get {
                return ResourceManager.GetString("_removeAllRegistrationName", resourceCulture);
            }
        }
        
        internal static string _removeAllRegistrationText {
            get {
                return ResourceManager.GetString("_removeAllRegistrationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _removeOffset follows the registration removals because "O" comes after "A".
        /// </summary>
        internal static string _removeOffsetName {
            get {
                return ResourceManager.GetString("_removeOffsetName", resourceCulture);
            }
        }
        
        internal static string _removeOffsetText {
            get {
                return ResourceManager.GetString("_removeOffsetText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _resetAll opens the _reset stem because "A" is the lowest letter among the variants.
        /// </summary>
        internal static string _resetAllName {
            get {
                return ResourceManager.GetString("_resetAllName", resourceCulture);
            }
        }
        
        internal static string _resetAllText {
            get {
                return ResourceManager.GetString("_resetAllText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case "brightnessstate" is placed among the mixed-case _reset keys as if it
        /// were capitalized, since ordering ignores case.
        /// </summary>
        internal static string _resetbrightnessstateName {
            get {
                return ResourceManager.GetString("_resetbrightnessstateName", resourceCulture);
            }
        }
        
        internal static string _resetbrightnessstateText {
            get {
                return ResourceManager.GetString("_resetbrightnessstateText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Mpr" spelling in this key differs in case from the "MPR" of the _originalMPR key.
        /// Each literal must match its own entry as written.
        /// </summary>
        internal static string _resetMprCommandName {
            get {
                return ResourceManager.GetString("_resetMprCommandName", resourceCulture);
            }
        }
        
        internal static string _resetMprCommandText {
            get {
                return ResourceManager.GetString("_resetMprCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _resetPresentation precedes _resetVRPresentation because "P" &lt; "V".
        /// </summary>
        internal static string _resetPresentationName {
            get {
                return ResourceManager.GetString("_resetPresentationName", resourceCulture);
            }
        }
        
        internal static string _resetPresentationText {
            get {
                return ResourceManager.GetString("_resetPresentationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The upper-case "VR" is kept as it stands in the literal.
        /// </summary>
        internal static string _resetVRPresentationName {
            get {
                return ResourceManager.GetString("_resetVRPresentationName", resourceCulture);
            }
        }
        
        internal static string _resetVRPresentationText {
            get {
                return ResourceManager.GetString("_resetVRPresentationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _resetZoomtoFitAnatomy closes the _reset stem because "Z" is the highest letter.
        /// </summary>
        internal static string _resetZoomtoFitAnatomyName {
            get {
                return ResourceManager.GetString("_resetZoomtoFitAnatomyName", resourceCulture);
            }
        }
        
        internal static string _resetZoomtoFitAnatomyText {
            get {
                return ResourceManager.GetString("_resetZoomtoFitAnatomyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _restartpush follows all _reset keys because "t" in "rest" comes after "e" in "rese".
        /// </summary>
        internal static string _restartpushName {
            get {
                return ResourceManager.GetString("_restartpushName", resourceCulture);
            }
        }
        
        internal static string _restartpushText {
            get {
                return ResourceManager.GetString("_restartpushText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Clockwise precedes CounterClockwise since "l" &lt; "o" after the shared "C".
        /// </summary>
        internal static string _rotateClockwiseName {
            get {
                return ResourceManager.GetString("_rotateClockwiseName", resourceCulture);
            }
        }
        
        internal static string _rotateClockwiseText {
            get {
                return ResourceManager.GetString("_rotateClockwiseText", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate entry from the clockwise one. Nothing derives either string from the other.
        /// </summary>
        internal static string _rotateCounterClockwiseName {
            get {
                return ResourceManager.GetString("_rotateCounterClockwiseName", resourceCulture);
            }
        }
        
        internal static string _rotateCounterClockwiseText {
            get {
                return ResourceManager.GetString("_rotateCounterClockwiseText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Row navigation has its own Backward and Forward pairs, independent of the page keys
        /// above.
        /// </summary>
        internal static string _rowBackwardName {
            get {
                return ResourceManager.GetString("_rowBackwardName", resourceCulture);
            }
        }
        
        internal static string _rowBackwardText {
            get {
                return ResourceManager.GetString("_rowBackwardText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Forward follows Backward by "F" &gt; "B", the same as the page keys.
        /// </summary>
        internal static string _rowForwardName {
            get {
                return ResourceManager.GetString("_rowForwardName", resourceCulture);
            }
        }
        
        internal static string _rowForwardText {
            get {
                return ResourceManager.GetString("_rowForwardText", resourceCulture);
            }
        }
        
        /// <summary>
        /// First _saveBookmark variant. "AndStudyPresentation" leads because "An" &lt; "Au".
        /// </summary>
        internal static string _saveBookmarkAndStudyPresentationName {
            get {
                return ResourceManager.GetString("_saveBookmarkAndStudyPresentationName", resourceCulture);
            }
        }
        
        internal static string _saveBookmarkAndStudyPresentationText {
            get {
                return ResourceManager.GetString("_saveBookmarkAndStudyPresentationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// AutoSave follows AndStudyPresentation by the second letter, "u" &gt; "n".
        /// </summary>
        internal static string _saveBookmarkAutoSaveName {
            get {
                return ResourceManager.GetString("_saveBookmarkAutoSaveName", resourceCulture);
            }
        }
        
        internal static string _saveBookmarkAutoSaveText {
            get {
                return ResourceManager.GetString("_saveBookmarkAutoSaveText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cancel is placed after the "A" variants and before the bare _saveBookmarkName.
        /// </summary>
        internal static string _saveBookmarkCancelName {
            get {
                return ResourceManager.GetString("_saveBookmarkCancelName", resourceCulture);
            }
        }
        
        internal static string _saveBookmarkCancelText {
            get {
                return ResourceManager.GetString("_saveBookmarkCancelText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare _saveBookmarkName precedes the Only pair, and _saveBookmarkText follows it,
        /// because "N" &lt; "O" &lt; "T".
        /// </summary>
        internal static string _saveBookmarkName {
            get {
                return ResourceManager.GetString("_saveBookmarkName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Name half of the Only pair, sitting between the bare Name and Text of the _saveBookmark
        /// stem.
        /// </summary>
        internal static string _saveBookmarkOnlyName {
            get {
                return ResourceManager.GetString("_saveBookmarkOnlyName", resourceCulture);
            }
        }
        
        internal static string _saveBookmarkOnlyText {
            get {
                return ResourceManager.GetString("_saveBookmarkOnlyText", resourceCulture);
            }
        }
        
        internal static string _saveBookmarkText {
            get {
                return ResourceManager.GetString("_saveBookmarkText", resourceCulture);
            }
        }
        
        /// <summary>
        /// "_savecurrent" sorts before "_saveDerived" because "c" &lt; "d" when case is ignored.
        /// </summary>
        internal static string _savecurrentDisplayProtocolName {
            get {
                return ResourceManager.GetString("_savecurrentDisplayProtocolName", resourceCulture);
            }
        }
        
        internal static string _savecurrentDisplayProtocolText {
            get {
                return ResourceManager.GetString("_savecurrentDisplayProtocolText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _saveDerivedSeries precedes the _saveDisplayProtocol keys because "e" &lt; "i" after
        /// "_saveD".
        /// </summary>
        internal static string _saveDerivedSeriesName {
            get {
                return ResourceManager.GetString("_saveDerivedSeriesName", resourceCulture);
            }
        }
        
        internal static string _saveDerivedSeriesText {
            get {
                return ResourceManager.GetString("_saveDerivedSeriesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _saveDisplayProtocolAs leads the DisplayProtocol variants because "A" precedes "F".
        /// </summary>
        internal static string _saveDisplayProtocolAsName {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolAsName", resourceCulture);
            }
        }
        
        internal static string _saveDisplayProtocolAsText {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolAsText", resourceCulture);
            }
        }
        
        /// <summary>
        /// FamilyProperties precedes the "for..." keys: "a" &lt; "o" after the shared "F".
        /// </summary>
        internal static string _saveDisplayProtocolFamilyPropertiesName {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolFamilyPropertiesName", resourceCulture);
            }
        }
        
        internal static string _saveDisplayProtocolFamilyPropertiesText {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolFamilyPropertiesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _saveDisplayProtocolforallstages Name sits before its silently pair, and its Text
        /// after it, because "N" &lt; "s" &lt; "T".
        /// </summary>
        internal static string _saveDisplayProtocolforallstagesName {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforallstagesName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The silently variant of allstages is a separate key with its own Name and Text entries.
        /// </summary>
        internal static string _saveDisplayProtocolforallstagessilentlyName {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforallstagessilentlyName", resourceCulture);
            }
        }
        
        internal static string _saveDisplayProtocolforallstagessilentlyText {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforallstagessilentlyText", resourceCulture);
            }
        }
        
        internal static string _saveDisplayProtocolforallstagesText {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforallstagesText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The currentstage keys repeat the allstages layout and come after them because "c"
        /// follows "a".
        /// </summary>
        internal static string _saveDisplayProtocolforcurrentstageName {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforcurrentstageName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Name half of the currentstage silently pair. Its own Text follows directly, and the
        /// plain currentstage Text comes after.
        /// </summary>
        internal static string _saveDisplayProtocolforcurrentstagesilentlyName {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforcurrentstagesilentlyName", resourceCulture);
            }
        }
        
        internal static string _saveDisplayProtocolforcurrentstagesilentlyText {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforcurrentstagesilentlyText", resourceCulture);
            }
        }
        
        internal static string _saveDisplayProtocolforcurrentstageText {
            get {
                return ResourceManager.GetString("_saveDisplayProtocolforcurrentstageText", resourceCulture);
            }
        }
        
        /// <summary>
        /// _saveDPreturn follows every _saveDisplayProtocol key because "P" in "DP" is higher than
        /// "i" in "Di".
        /// </summary>
        internal static string _saveDPreturnName {
            get {
                return ResourceManager.GetString("_saveDPreturnName", resourceCulture);
            }
        }
        
        internal static string _saveDPreturnText {
            get {
                return ResourceManager.GetString("_saveDPreturnText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered _savePresentation keys precede _savePresentationName because digits sort
        /// before letters.
        /// </summary>
        internal static string _savePresentation1Name {
            get {
                return ResourceManager.GetString("_savePresentation1Name", resourceCulture);
            }
        }
        
        internal static string _savePresentation1Text {
            get {
                return ResourceManager.GetString("_savePresentation1Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing computes these keys from a number, so code that picks a presentation by its
        /// number has to choose among the numbered properties itself.
        /// </summary>
        internal static string _savePresentation2Name {
            get {
                return ResourceManager.GetString("_savePresentation2Name", resourceCulture);
            }
        }
        
        internal static string _savePresentation2Text {
            get {
                return ResourceManager.GetString("_savePresentation2Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The third numbered pair, fetched by its fixed literal like the others.
        /// </summary>
        internal static string _savePresentation3Name {
            get {
                return ResourceManager.GetString("_savePresentation3Name", resourceCulture);
            }
        }
        
        internal static string _savePresentation3Text {
            get {
                return ResourceManager.GetString("_savePresentation3Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fourth of the numbered pairs; the digit is part of the key string.
        /// </summary>
        internal static string _savePresentation4Name {
            get {
                return ResourceManager.GetString("_savePresentation4Name", resourceCulture);
            }
        }
        
        internal static string _savePresentation4Text {
            get {
                return ResourceManager.GetString("_savePresentation4Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fifth numbered pair. A key beyond 6 would need a new property and a matching entry.
        /// </summary>
        internal static string _savePresentation5Name {
            get {
                return ResourceManager.GetString("_savePresentation5Name", resourceCulture);
            }
        }
        
        internal static string _savePresentation5Text {
            get {
                return ResourceManager.GetString("_savePresentation5Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last numbered pair before the bare _savePresentation stem.
        /// </summary>
        internal static string _savePresentation6Name {
            get {
                return ResourceManager.GetString("_savePresentation6Name", resourceCulture);
            }
        }
        
        internal static string _savePresentation6Text {
            get {
                return ResourceManager.GetString("_savePresentation6Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare _savePresentation Name comes after all six numbered pairs because "N" is higher
        /// than any digit.
        /// </summary>
        internal static string _savePresentationName {
            get {
                return ResourceManager.GetString("_savePresentationName", resourceCulture);
            }
        }
        
        internal static string _savePresentationText {
            get {
                return ResourceManager.GetString("_savePresentationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _saveSP keys come after _savePresentation because "P" in "SP" is higher than "e" in
        /// "Pre".
        /// </summary>
        internal static string _saveSPallreturnName {
            get {
                return ResourceManager.GetString("_saveSPallreturnName", resourceCulture);
            }
        }
        
        internal static string _saveSPallreturnText {
            get {
                return ResourceManager.GetString("_saveSPallreturnText", resourceCulture);
            }
        }
        
        /// <summary>
        /// "annotation" follows "all" within the _saveSP stem since "l" &lt; "n".
        /// </summary>
        internal static string _saveSPannotationreturnName {
            get {
                return ResourceManager.GetString("_saveSPannotationreturnName", resourceCulture);
            }
        }
        
        internal static string _saveSPannotationreturnText {
            get {
                return ResourceManager.GetString("_saveSPannotationreturnText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal is kept exactly as spelled, "cinfig" included, because it has to match the
        /// entry name. It follows the _saveSP keys since "p" &lt; "u" with case ignored.
        /// </summary>
        internal static string _saveSurveyWindowLayoutcinfigName {
            get {
                return ResourceManager.GetString("_saveSurveyWindowLayoutcinfigName", resourceCulture);
            }
        }
    }
}
