/*
 * Declares the commands for saving and loading presentations and bookmarks as RoutedHrsCommand
 * objects created once in static field initializers, each tagged CommandCategories.LoadSaveSpBk
 * and exposed through a get-only static property that returns the stored instance. Most use
 * ExplicitClass with HrsCommandViewType.None; only SavePresentation, SaveBookmark, LoadBookmark,
 * LoadPresentation and ResetPresentation carry a KeyDownClass flag, and of these only three set a
 * view type other than None. A malformed Guid literal or an exception in any constructor call
 * fails the whole type initializer, so every property here would then throw.
 */
using System;
using System.ServiceModel;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// This class contains the identifiers for LoadSaveSpBk commands.
    /// </summary>
    [Unmanaged]
    public static class LoadSaveSpBkCommands
    {
        /// <summary>
        /// SavePresentation and LoadPresentation are the only commands in this class with
        /// KeyDownClass and HrsCommandViewType.AllViews; SaveBookmark and LoadBookmark also take
        /// KeyDownClass but with view type None.
        /// </summary>
        private static RoutedHrsCommand _savePresentation
            = new RoutedHrsCommand(new Guid("92adaf00-9721-46f5-acd2-d805bf49cca8"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.AllViews,
                                   Localized._savePresentationText, Localized._savePresentationName);

        /// <summary>
        /// Key-down bookmark command with view type None; its AutoSave, Only, Cancel and
        /// AndStudyPresentation relatives are separate explicit commands.
        /// </summary>
        private static RoutedHrsCommand _saveBookmark
            = new RoutedHrsCommand(new Guid("bf97411f-d9ad-47d2-b054-a85ef2ac654c"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None,
                                   Localized._saveBookmarkText, Localized._saveBookmarkName);

        /// <summary>
        /// The LoadBookmark sub-commands (OkApply, Load, Cancel, NoBookmarkError) are separate
        /// ExplicitClass objects with their own Guids, distinct from the key-down LoadBookmark
        /// command; nothing here links them beyond the shared category.
        /// </summary>
        private static RoutedHrsCommand _loadBookmarkOkApply
            = new RoutedHrsCommand(new Guid("6e8d8323-c801-4ca2-9b8f-fa4a3effe732"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._loadBookmarkOkApplyText, Localized._loadBookmarkOkApplyName);

        /// <summary>
        /// SavePresentation1 through SavePresentation5 are five explicit commands, each with its
        /// own Guid and Localized pair; only the unnumbered SavePresentation has a key-down flag
        /// and AllViews.
        /// </summary>
        private static RoutedHrsCommand _savePresentation1 = new RoutedHrsCommand(
            new Guid("dbfeda29-5a3c-40f6-b156-a447af788231"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._savePresentation1Text,
            Localized._savePresentation1Name);

        /// <summary>
        /// Explicit bookmark variant with view type None, unlike the key-down SaveBookmark.
        /// </summary>
        private static RoutedHrsCommand _saveBookmarkAutoSave
            = new RoutedHrsCommand(new Guid("59f4472a-af37-46ef-bbea-419eb7846d5a"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._saveBookmarkAutoSaveText, Localized._saveBookmarkAutoSaveName);

        private static RoutedHrsCommand _saveBookmarkOnly
            = new RoutedHrsCommand(new Guid("2837c836-7c8d-40c7-9106-4e9f1c9eca6e"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._saveBookmarkOnlyText, Localized._saveBookmarkOnlyName);

        /// <summary>
        /// Explicit sub-command of the bookmark load group; it has the same flags as the other
        /// LoadBookmark sub-commands.
        /// </summary>
        private static RoutedHrsCommand _loadBookmarkNoBookmarkError = new RoutedHrsCommand(
            new Guid("1fdbf038-a9e9-49a2-93fa-af022239119c"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._loadBookmarkNoBookmarkErrorText,
            Localized._loadBookmarkNoBookmarkErrorName);

        private static RoutedHrsCommand _loadBookmarkLoad
            = new RoutedHrsCommand(new Guid("7600d83b-1d26-4190-a3b2-e69dcb2fd36a"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._loadBookmarkLoadText, Localized._loadBookmarkLoadName);

        private static RoutedHrsCommand _loadBookmarkCancel =
            new RoutedHrsCommand(new Guid("2d36ee4d-1e0c-412e-bbcc-29932ab9b249"), CommandCategories.LoadSaveSpBk,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._loadBookmarkCancelText, Localized._loadBookmarkCancelName);

        /// <summary>
        /// The key-down entry of the bookmark load group, with view type None, as opposed to the
        /// explicit sub-commands around it.
        /// </summary>
        private static RoutedHrsCommand _loadBookmark = new RoutedHrsCommand(new Guid("f170505b-f5bf-4f41-b4cd-55436a0f71be"), CommandCategories.LoadSaveSpBk,
                                                                             HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None,
                                                                             Localized._loadBookmarkText, Localized._loadBookmarkName);

        /// <summary>
        /// Plain explicit command in this category with view type None.
        /// </summary>
        private static RoutedHrsCommand _discardAnnotationthenLoadBookmark = new RoutedHrsCommand(
            new Guid("2c27df5e-7529-435b-8394-f757ac903c21"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._discardAnnotationthenLoadBookmarkText, Localized._discardAnnotationthenLoadBookmarkName);

        /// <summary>
        /// CancelLoadStudyPresentation and PerformLoadStudyPresentation share the explicit profile;
        /// they are two separate commands, not one command with a flag.
        /// </summary>
        private static RoutedHrsCommand _cancelLoadStudyPresentation = new RoutedHrsCommand(
            new Guid("f782db7f-167f-48fa-9a20-af9af5eabbb2"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._cancelLoadStudyPresentationText,
            Localized._cancelLoadStudyPresentationName);

        private static RoutedHrsCommand _savePresentation2
            = new RoutedHrsCommand(new Guid("5beee38c-2208-490a-a292-621e3b4cea77"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._savePresentation2Text, Localized._savePresentation2Name);

        private static RoutedHrsCommand _savePresentation3 = new RoutedHrsCommand(
            new Guid("ab611e8f-6772-44d2-9f8e-5bddc505a0d5"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._savePresentation3Text,
            Localized._savePresentation3Name);

        /// <summary>
        /// The only command in this class with HrsCommandViewType.ActiveView and the only one
        /// combining KeyDownClass with MouseButtonUpClass.
        /// </summary>
        private static RoutedHrsCommand _resetPresentation
            = new RoutedHrsCommand(new Guid("56f1f291-1dbf-4c57-90da-3444d95823cd"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                   HrsCommandViewType.ActiveView, Localized._resetPresentationText,
                                   Localized._resetPresentationName);

        private static RoutedHrsCommand _performLoadStudyPresentation = new RoutedHrsCommand(
            new Guid("3a3e639c-2247-4d96-86c4-1e044beae681"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._performLoadStudyPresentationText,
            Localized._performLoadStudyPresentationName);

        /// <summary>
        /// Explicit bookmark variant; separate from LoadBookmarkCancel despite the similar role in
        /// its name.
        /// </summary>
        private static RoutedHrsCommand _saveBookmarkCancel
            = new RoutedHrsCommand(new Guid("1c6de5ab-9fe3-4ea0-b0bf-f38e506041d8"), CommandCategories.LoadSaveSpBk,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._saveBookmarkCancelText, Localized._saveBookmarkCancelName);

        /// <summary>
        /// Key-down AllViews command, the load counterpart of SavePresentation.
        /// </summary>
        private static RoutedHrsCommand _loadPresentation = new RoutedHrsCommand(
            new Guid("9c314eb3-ce3f-4a73-bd52-0c8cef92db82"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.AllViews, Localized._loadPresentationText,
            Localized._loadPresentationName);

        private static RoutedHrsCommand _savePresentation4 = new RoutedHrsCommand(
            new Guid("295f01c6-1a65-46ea-ac45-770286560129"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._savePresentation4Text,
            Localized._savePresentation4Name);

        /// <summary>
        /// Explicit command with view type None; one object of its own, not a combination of
        /// SaveBookmark and SavePresentation.
        /// </summary>
        private static RoutedHrsCommand _saveBookmarkAndStudyPresentation = new RoutedHrsCommand(
            new Guid("a92194d3-f46a-4700-bbe7-186c465e89ed"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._saveBookmarkAndStudyPresentationText, Localized._saveBookmarkAndStudyPresentationName);

        /// <summary>
        /// Last field initializer; all 21 commands exist before any property returns.
        /// </summary>
        private static RoutedHrsCommand _savePresentation5 = new RoutedHrsCommand(
            new Guid("880accf9-f57d-4df5-ac81-b2974cecbb62"), CommandCategories.LoadSaveSpBk,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._savePresentation5Text,
            Localized._savePresentation5Name);

        /// <summary>
        /// Gets the SavePresentation command.
        /// </summary>
        public static RoutedHrsCommand SavePresentation
        {
            // Each getter returns its field unchanged, so every read yields the same
            // RoutedHrsCommand instance; there are no setters.
            get { return _savePresentation; }
        }

        /// <summary>
        /// Gets the SaveBookmark command.
        /// </summary>
        public static RoutedHrsCommand SaveBookmark
        {
            get { return _saveBookmark; }
        }

        /// <summary>
        /// Gets the LoadBookmarkOkApply command.
        /// </summary>
        public static RoutedHrsCommand LoadBookmarkOkApply
        {
            get { return _loadBookmarkOkApply; }
        }

        /// <summary>
        /// Gets the SavePresentation1 command.
        /// </summary>
        public static RoutedHrsCommand SavePresentation1
        {
            get { return _savePresentation1; }
        }

        /// <summary>
        /// Gets the SaveBookmarkAutoSave command.
        /// </summary>
        public static RoutedHrsCommand SaveBookmarkAutoSave
        {
            get { return _saveBookmarkAutoSave; }
        }

        /// <summary>
        /// Gets the SaveBookmarkOnly command.
        /// </summary>
        public static RoutedHrsCommand SaveBookmarkOnly
        {
            get { return _saveBookmarkOnly; }
        }

        /// <summary>
        /// Gets the LoadBookmarkNoBookmarkError command.
        /// </summary>
        public static RoutedHrsCommand LoadBookmarkNoBookmarkError
        {
            get { return _loadBookmarkNoBookmarkError; }
        }

        /// <summary>
        /// Gets the LoadBookmarkLoad command.
        /// </summary>
        public static RoutedHrsCommand LoadBookmarkLoad
        {
            get { return _loadBookmarkLoad; }
        }

        /// <summary>
        /// Gets the LoadBookmarkCancel command.
        /// </summary>
        public static RoutedHrsCommand LoadBookmarkCancel
        {
            get { return _loadBookmarkCancel; }
        }

        /// <summary>
        /// Gets the LoadBookmark command.
        /// </summary>
        public static RoutedHrsCommand LoadBookmark
        {
            // Returns the key-down bookmark load command, not any of its explicit sub-commands.
            get { return _loadBookmark; }
        }

        /// <summary>
        /// Gets the DiscardAnnotationthenLoadBookmark command.
        /// </summary>
        public static RoutedHrsCommand DiscardAnnotationthenLoadBookmark
        {
            get { return _discardAnnotationthenLoadBookmark; }
        }

        /// <summary>
        /// Gets the CancelLoadStudyPresentation command.
        /// </summary>
        public static RoutedHrsCommand CancelLoadStudyPresentation
        {
            get { return _cancelLoadStudyPresentation; }
        }

        /// <summary>
        /// Gets the SavePresentation2 command.
        /// </summary>
        public static RoutedHrsCommand SavePresentation2
        {
            get { return _savePresentation2; }
        }

        /// <summary>
        /// Gets the SavePresentation3 command.
        /// </summary>
        public static RoutedHrsCommand SavePresentation3
        {
            get { return _savePresentation3; }
        }

        /// <summary>
        /// Gets the ResetPresentation command.
        /// </summary>
        public static RoutedHrsCommand ResetPresentation
        {
            // Returns the only ActiveView command of this category.
            get { return _resetPresentation; }
        }

        /// <summary>
        /// Gets the PerformLoadStudyPresentation command.
        /// </summary>
        public static RoutedHrsCommand PerformLoadStudyPresentation
        {
            get { return _performLoadStudyPresentation; }
        }

        /// <summary>
        /// Gets the SaveBookmarkCancel command.
        /// </summary>
        public static RoutedHrsCommand SaveBookmarkCancel
        {
            get { return _saveBookmarkCancel; }
        }

        /// <summary>
        /// Gets the LoadPresentation command.
        /// </summary>
        public static RoutedHrsCommand LoadPresentation
        {
            get { return _loadPresentation; }
        }

        /// <summary>
        /// Gets the SavePresentation4 command.
        /// </summary>
        public static RoutedHrsCommand SavePresentation4
        {
            get { return _savePresentation4; }
        }

        /// <summary>
        /// Gets the SaveBookmarkAndStudyPresentation command.
        /// </summary>
        public static RoutedHrsCommand SaveBookmarkAndStudyPresentation
        {
            get { return _saveBookmarkAndStudyPresentation; }
        }

        /// <summary>
        /// Gets the SavePresentation5 command.
        /// </summary>
        public static RoutedHrsCommand SavePresentation5
        {
            // Last getter; returns the fifth numbered SavePresentation variant, which has its own
            // Guid.
            get { return _savePresentation5; }
        }
    }
}
