/*
 * Holds seventeen RoutedHrsCommand instances for linking, registration, offset and scroll actions.
 * Each instance is built once in a static field initializer and exposed through a getter-only
 * static property. Every instance is created with its own Guid literal, CommandCategories.Link, a
 * set of HrsCommandClassTypes flags, an HrsCommandViewType and a text/name pair from Localized.
 * The class has no methods and needs no setup call, because the runtime runs the field
 * initializers before any field is first read. Callers only read the properties.
 */
using System;
using Valvaren.Hrs.Sal;
using Valvaren.Hrs.License;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Routed commands for linking and registering series.
    /// </summary>
    [Unmanaged]
    public static class LinkCommands
    {
        /// <summary>
        /// Link all Series command.
        /// </summary>
        public static RoutedHrsCommand LinkAll
        {
            // Returns the object built in the _linkAll initializer, so every read yields the same
            // instance.
            get { return _linkAll; }
        }

        /// <summary>
        /// Remove All Registration command.
        /// </summary>
        public static RoutedHrsCommand RemoveAllRegistration
        {
            // Hands back the shared _removeAllRegistration instance; nothing is created on read.
            get { return _removeAllRegistration; }
        }

        /// <summary>
        /// Precise Registration command.
        /// </summary>
        public static RoutedHrsCommand PreciseRegistration
        {
            // Reads _preciseRegistration, created once when the class is initialized.
            get { return _preciseRegistration; }
        }

        /// <summary>
        /// Remove Active Series Registration command.
        /// </summary>
        public static RoutedHrsCommand RemoveActiveSeriesRegistration
        {
            // Returns the single _removeActiveSeriesRegistration instance.
            get { return _removeActiveSeriesRegistration; }
        }

        /// <summary>
        /// Link Sequence command.
        /// </summary>
        public static RoutedHrsCommand LinkSequence
        {
            // Exposes _linkSequence without copying or rebuilding it.
            get { return _linkSequence; }
        }

        /// <summary>
        /// Unlink All command.
        /// </summary>
        public static RoutedHrsCommand UnlinkAll
        {
            // Returns the _unlinkAll instance created by its field initializer.
            get { return _unlinkAll; }
        }

        /// <summary>
        /// Spatial offset command.
        /// </summary>
        public static RoutedHrsCommand SpatialOffset
        {
            // Reads _spatialOffset, the one command in this class with ActiveView.
            get { return _spatialOffset; }
        }

        /// <summary>
        /// Remove offset command.
        /// </summary>
        public static RoutedHrsCommand RemoveOffset
        {
            // Returns the shared _removeOffset instance.
            get { return _removeOffset; }
        }

        /// <summary>
        /// Done Precise Registration command.
        /// </summary>
        public static RoutedHrsCommand DonePreciseRegistration
        {
            // Exposes _donePreciseRegistration, one of the ExplicitClass commands.
            get { return _donePreciseRegistration; }
        }

        /// <summary>
        /// Reset All command.
        /// </summary>
        public static RoutedHrsCommand ResetAll
        {
            // Returns the _resetAll instance built once at class initialization.
            get { return _resetAll; }
        }

        /// <summary>
        /// Frame Offset command.
        /// </summary>
        public static RoutedHrsCommand FrameOffset
        {
            // Reads _frameOffset; each call yields the same object.
            get { return _frameOffset; }
        }

        /// <summary>
        /// Interactive Scroll To Point command.
        /// </summary>
        public static RoutedHrsCommand InteractiveScrollToPoint
        {
            // Returns _interactiveScrollToPoint, the only DragAndDropClass command here.
            get { return _interactiveScrollToPoint; }
        }

        /// <summary>
        /// Quick Registration command.
        /// </summary>
        public static RoutedHrsCommand QuickRegistration
        {
            // Exposes the single _quickRegistration instance.
            get { return _quickRegistration; }
        }

        /// <summary>
        /// Scroll To Point command.
        /// </summary>
        public static RoutedHrsCommand ScrollToPoint
        {
            // Backed by the field _scrolltoPoint, whose spelling differs from this property's
            // name.
            get { return _scrolltoPoint; }
        }

        /// <summary>
        /// Cancel PreciseRegistration command.
        /// </summary>
        public static RoutedHrsCommand CancelPreciseRegistration
        {
            // Returns _cancelPreciseRegistration, built with ExplicitClass and view type None.
            get { return _cancelPreciseRegistration; }
        }

        /// <summary>
        /// Unlink Sequence command.
        /// </summary>
        public static RoutedHrsCommand UnlinkSequence
        {
            // Reads the shared _unlinkSequence instance.
            get { return _unlinkSequence; }
        }

        /// <summary>
        /// Define Fiduciary point command.
        /// </summary>
        public static RoutedHrsCommand DefineFiduciaryPoint
        {
            // Returns _defineFiduciaryPoint, the last ExplicitClass command declared.
            get { return _defineFiduciaryPoint; }
        }

        /// <summary>
        /// Combines KeyDownClass and MouseButtonUpClass with a bitwise OR, so this one value
        /// carries both class types. Its view type is HrsCommandViewType.AllViews, which it shares
        /// only with _unlinkAll.
        /// </summary>
        private static RoutedHrsCommand _linkAll = new RoutedHrsCommand(new Guid("FB2FE000-1CC1-4cec-9068-5E543F26A0EB"),
                                                                        CommandCategories.Link,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.AllViews,
                                                                        Localized._linkAllText,
                                                                        Localized._linkAllName);

        /// <summary>
        /// Uses the same key/mouse flag pair as most commands here, but with
        /// HrsCommandViewType.None. That view type is also given to
        /// _removeActiveSeriesRegistration, _quickRegistration and the three ExplicitClass
        /// commands.
        /// </summary>
        private static RoutedHrsCommand _removeAllRegistration = new RoutedHrsCommand(new Guid("4615A41F-D934-435c-8034-BFE583F1AAAE"),
                                                                                      CommandCategories.Link,
                                                                                      HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                                      HrsCommandViewType.None,
                                                                                      Localized._removeAllRegistrationText,
                                                                                      Localized._removeAllRegistrationName);

        /// <summary>
        /// A key/mouse command tied to FocusView. The fields named _donePreciseRegistration and
        /// _cancelPreciseRegistration are built differently, with ExplicitClass and view type None.
        /// </summary>
        private static RoutedHrsCommand _preciseRegistration = new RoutedHrsCommand(new Guid("1D42652A-FBF6-4d30-8F19-FE7A5B181854"),
                                                                                    CommandCategories.Link,
                                                                                    HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                                    HrsCommandViewType.FocusView,
                                                                                    Localized._preciseRegistrationText,
                                                                                    Localized._preciseRegistrationName);

        /// <summary>
        /// Built with the same flags and view type as _removeAllRegistration; the two differ only
        /// in Guid and localized strings.
        /// </summary>
        private static RoutedHrsCommand _removeActiveSeriesRegistration = new RoutedHrsCommand(new Guid("2E587D3E-9D05-4f5d-AC7B-5BADF6C78E1D"),
                                                                                               CommandCategories.Link,
                                                                                               HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                                               HrsCommandViewType.None,
                                                                                               Localized._removeActiveSeriesRegistrationText,
                                                                                               Localized._removeActiveSeriesRegistrationName);

        /// <summary>
        /// A key/mouse command with FocusView, constructed exactly like _unlinkSequence apart from
        /// its Guid and Localized entries.
        /// </summary>
        private static RoutedHrsCommand _linkSequence = new RoutedHrsCommand(new Guid("42806344-76A7-4e70-B74F-AAFE933D8E85"),
                                                                             CommandCategories.Link,
                                                                             HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                             HrsCommandViewType.FocusView,
                                                                             Localized._linkSequenceText,
                                                                             Localized._linkSequenceName);

        /// <summary>
        /// Mirrors _linkAll with key/mouse flags and AllViews, making these two the only AllViews
        /// entries in the class.
        /// </summary>
        private static RoutedHrsCommand _unlinkAll = new RoutedHrsCommand(new Guid("8A1ACB58-9542-42c7-BAD5-EF814EB7828D"),
                                                                          CommandCategories.Link,
                                                                          HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                          HrsCommandViewType.AllViews,
                                                                          Localized._unlinkAllText,
                                                                          Localized._unlinkAllName);

        /// <summary>
        /// The only command here created with HrsCommandViewType.ActiveView. Its lowercase Guid
        /// literal parses the same as an uppercase one, because Guid string parsing ignores
        /// hex-digit case.
        /// </summary>
        private static RoutedHrsCommand _spatialOffset = new RoutedHrsCommand(new Guid("7255ee5c-b154-47c0-a5d3-bfd284ecd26e"),
                                                                              CommandCategories.Link,
                                                                              HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                              HrsCommandViewType.ActiveView,
                                                                              Localized._spatialOffsetText,
                                                                              Localized._spatialOffsetName);

        /// <summary>
        /// Uses key/mouse flags with FocusView, whereas _spatialOffset above uses ActiveView.
        /// </summary>
        private static RoutedHrsCommand _removeOffset = new RoutedHrsCommand(new Guid("6dc47f66-85b5-4ebc-be51-fc5f9dd63c1d"),
                                                                             CommandCategories.Link,
                                                                             HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                             HrsCommandViewType.FocusView,
                                                                             Localized._removeOffsetText,
                                                                             Localized._removeOffsetName);

        /// <summary>
        /// Uses HrsCommandClassTypes.ExplicitClass alone, with neither key nor mouse flags, and
        /// view type None. _cancelPreciseRegistration and _defineFiduciaryPoint are the other two
        /// commands built this way.
        /// </summary>
        private static RoutedHrsCommand _donePreciseRegistration = new RoutedHrsCommand(new Guid("e5380b75-43ea-44ca-a17c-ee91334838d6"),
                                                                                        CommandCategories.Link,
                                                                                        HrsCommandClassTypes.ExplicitClass,
                                                                                        HrsCommandViewType.None,
                                                                                        Localized._donePreciseRegistrationText,
                                                                                        Localized._donePreciseRegistrationName);
        /// <summary>
        /// A key/mouse FocusView command, built the same way as _frameOffset, _removeOffset,
        /// _linkSequence and _unlinkSequence.
        /// </summary>
        private static RoutedHrsCommand _resetAll = new RoutedHrsCommand(new Guid("9EBEA078-7BED-4811-90FC-7C69285B4374"),
                                                                         CommandCategories.Link,
                                                                         HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                         HrsCommandViewType.FocusView,
                                                                         Localized._resetAllText,
                                                                         Localized._resetAllName);

        /// <summary>
        /// Uses key/mouse flags with FocusView; only its Guid and its Localized text and name set
        /// it apart from _resetAll.
        /// </summary>
        private static RoutedHrsCommand _frameOffset = new RoutedHrsCommand(new Guid("731C318B-0B4A-48a3-B14D-C9A7A19B4733"),
                                                                            CommandCategories.Link,
                                                                            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                            HrsCommandViewType.FocusView,
                                                                            Localized._frameOffsetText,
                                                                            Localized._frameOffsetName);
        /// <summary>
        /// The only command given DragAndDropClass, and it has no key or mouse flag. The mixed-case
        /// hex groups in its Guid literal are accepted, because Guid parsing is case-insensitive.
        /// </summary>
        private static RoutedHrsCommand _interactiveScrollToPoint = new RoutedHrsCommand(new Guid("59212FA0-1F6F-4309-bbfd-f9c4a8369943"),
                                                                                         CommandCategories.Link,
                                                                                         HrsCommandClassTypes.DragAndDropClass,
                                                                                         HrsCommandViewType.FocusView,
                                                                                         Localized._interactiveScrollToPointText,
                                                                                         Localized._interactiveScrollToPointName);

        /// <summary>
        /// A key/mouse command with view type None, the same combination as _removeAllRegistration
        /// and _removeActiveSeriesRegistration.
        /// </summary>
        private static RoutedHrsCommand _quickRegistration = new RoutedHrsCommand(new Guid("C40B3FAC-A0E6-4A5A-93D4-C012BBAD2747"),
                                                                                  CommandCategories.Link,
                                                                                  HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                                  HrsCommandViewType.None,
                                                                                  Localized._quickRegistrationText,
                                                                                  Localized._quickRegistrationName);

        /// <summary>
        /// Takes MouseButtonUpClass alone, without KeyDownClass, which sets it apart from the
        /// key/mouse commands. It shares FocusView with _interactiveScrollToPoint, which uses
        /// DragAndDropClass instead. The property that exposes it is ScrollToPoint.
        /// </summary>
        private static RoutedHrsCommand _scrolltoPoint = new RoutedHrsCommand(new Guid("8E96F8BE-CBEF-4e21-A17B-29E29643752E"),
                                                                              CommandCategories.Link,
                                                                              HrsCommandClassTypes.MouseButtonUpClass,
                                                                              HrsCommandViewType.FocusView,
                                                                              Localized._scrolltoPointText,
                                                                              Localized._scrolltoPointName);

        /// <summary>
        /// Constructed like _donePreciseRegistration, with ExplicitClass and view type None; only
        /// its Guid and Localized strings differ.
        /// </summary>
        private static RoutedHrsCommand _cancelPreciseRegistration = new RoutedHrsCommand(new Guid("422eeec8-e58b-4443-b6e9-23fdf9d9a876"),
                                                                                          CommandCategories.Link,
                                                                                          HrsCommandClassTypes.ExplicitClass,
                                                                                          HrsCommandViewType.None,
                                                                                          Localized._cancelPreciseRegistrationText,
                                                                                          Localized._cancelPreciseRegistrationName);

        /// <summary>
        /// A key/mouse FocusView command, the counterpart by flags and view type of _linkSequence.
        /// </summary>
        private static RoutedHrsCommand _unlinkSequence = new RoutedHrsCommand(new Guid("8c4c40cd-0a3a-4355-b3ee-03a069b30c29"),
                                                                                CommandCategories.Link,
                                                                                HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                                HrsCommandViewType.FocusView,
                                                                                Localized._unlinkSequenceText,
                                                                                Localized._unlinkSequenceName);

        /// <summary>
        /// The last of the three ExplicitClass commands with view type None. Like every other Guid
        /// literal in this class, its value is distinct, so no two fields share an identifier.
        /// </summary>
        private static RoutedHrsCommand _defineFiduciaryPoint = new RoutedHrsCommand(new Guid("3e09a3e0-3f4d-4a4c-a565-f9ee59c804d3"),
                                                                                    CommandCategories.Link,
                                                                                    HrsCommandClassTypes.ExplicitClass,
                                                                                    HrsCommandViewType.None,
                                                                                    Localized._defineFiduciaryPointText,
                                                                                    Localized._defineFiduciaryPointName);

    }
}
