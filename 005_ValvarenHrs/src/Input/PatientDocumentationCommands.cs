/*
 * Builds the patient documentation commands once, as shared RoutedHrsCommand objects held in
 * static fields, and hands them out through read-only properties. Each command is given a fixed
 * Guid, the PatientDocumentation category, its input class flags, HrsCommandViewType.None and a
 * Localized text and name pair. The field initializers run together when the type is first
 * initialized, so the first read of any property creates all of them. Later reads return those
 * same objects.
 */
using System;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// A static class, so it has no instances. All of its state is in the static fields below, and
    /// the shown code assigns them only in their initializers.
    /// </summary>
    [Unmanaged]
    public static class PatientDocumentationCommands
    {
        /// <summary>
        /// The constructor arguments are positional: Guid, category, input class flags, view type,
        /// then the Localized text and the Localized name. The Guid string is parsed when this
        /// field initializes. A malformed string would throw FormatException inside the type
        /// initializer, and the runtime would then throw TypeInitializationException on the first
        /// access to any member of this class, not just this one.
        /// </summary>
        private static RoutedHrsCommand _playVoiceClip = new RoutedHrsCommand(new Guid("{7E167606-F76A-424b-8170-AC6FD4A790D3}"),
                                                                                CommandCategories.PatientDocumentation,
                                                                                HrsCommandClassTypes.KeyDownClass,
                                                                                HrsCommandViewType.None,
                                                                                Localized._playVoiceClipText,
                                                                                Localized._playVoiceClipName);
        /// <summary>
        /// Category, class flag and view type match the command above. Only the Guid and the
        /// Localized pair set the two apart.
        /// </summary>
        private static RoutedHrsCommand _initializetheOAFCSFTool = new RoutedHrsCommand(new Guid("{DFF5BF26-D0C7-4ed5-BAA5-158B602E8758}"),
                                                                                CommandCategories.PatientDocumentation,
                                                                                HrsCommandClassTypes.KeyDownClass,
                                                                                HrsCommandViewType.None,
                                                                                Localized._initializetheOAFCSFToolText,
                                                                                Localized._initializetheOAFCSFToolName);
        private static RoutedHrsCommand _viewReport = new RoutedHrsCommand(new Guid("{977CDE3F-5B96-4392-89FD-65714C986DE6}"),
                                                                                CommandCategories.PatientDocumentation,
                                                                                HrsCommandClassTypes.KeyDownClass,
                                                                                HrsCommandViewType.None,
                                                                                Localized._viewReportText,
                                                                                Localized._viewReportName);

        /// <summary>
        /// These Guid hex digits are lowercase while the ones above are uppercase. Guid parsing
        /// ignores case, so the spelling does not change the parsed value.
        /// </summary>
        private static RoutedHrsCommand _newVoiceClip = new RoutedHrsCommand(new Guid("{2ca43e4f-b0d7-4589-b592-07eb908ce056}"),
                                                                            CommandCategories.PatientDocumentation,
                                                                            HrsCommandClassTypes.KeyDownClass,
                                                                            HrsCommandViewType.None,
                                                                            Localized._newVoiceClipText,
                                                                            Localized._newVoiceClipName);
        private static RoutedHrsCommand _newJotDiagram = new RoutedHrsCommand(new Guid("{e9670458-f117-487a-b14c-b266188e5979}"),
                                                                            CommandCategories.PatientDocumentation,
                                                                            HrsCommandClassTypes.KeyDownClass,
                                                                            HrsCommandViewType.None,
                                                                            Localized._newJotDiagramText,
                                                                            Localized._newJotDiagramName);
        private static RoutedHrsCommand _newReport = new RoutedHrsCommand(new Guid("{3a69d6af-cfc8-45fe-8606-112ae4f6e169}"),
                                                                        CommandCategories.PatientDocumentation,
                                                                        HrsCommandClassTypes.KeyDownClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._newReportText,
                                                                        Localized._newReportName);
        /// <summary>
        /// This is the only command in this class whose class flags combine KeyDownClass with
        /// MouseButtonUpClass through bitwise OR, so the value carries both bits. Its view type
        /// stays None like the rest.
        /// </summary>
        private static RoutedHrsCommand _newAudioReport = new RoutedHrsCommand(new Guid("{39d2fcb4-6456-4512-a0af-578a7c7860ce}"),
                                                                        CommandCategories.PatientDocumentation,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._newAudioReportText,
                                                                        Localized._newAudioReportName);

        /// <summary>
        /// The getter returns the field itself, so every read gets the one instance the initializer
        /// built, and two reads compare equal by reference.
        /// </summary>
        public static RoutedHrsCommand PlayVoiceClip
        {
            get { return _playVoiceClip; }
        }

        public static RoutedHrsCommand InitializetheOAFCSFTool
        {
            get { return _initializetheOAFCSFTool; }
        }
		
        public static RoutedHrsCommand ViewReport
        {
            get { return _viewReport; }
        }
        public static RoutedHrsCommand NewVoiceClip
        {
            get { return _newVoiceClip; }
        }
        public static RoutedHrsCommand NewJotDiagram
        {
            get { return _newJotDiagram; }
        }
        public static RoutedHrsCommand NewReport
        {
            get { return _newReport; }
        }
        /// <summary>
        /// Exposes the command with the combined key-down and mouse-button-up flags. Every other
        /// getter in this class returns a key-down-only command.
        /// </summary>
        public static RoutedHrsCommand NewAudioReport
        {
            get { return _newAudioReport; }
        }
    }
}
