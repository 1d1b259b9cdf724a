/*
 * Declares the window/level commands and a lazily built list of ten numbered source commands.
 * Every GUID here comes from Guid.NewGuid, so each command gets a new identity each time the
 * process starts and cannot be matched by GUID against anything saved by an earlier run. Most
 * single commands use the ExplicitClass class type with no view type. The numbered list uses
 * ActiveView, and RefreshTheUI uses None for both. The list is built on first use; the single
 * commands are built when the type is initialized.
 */
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Input
{
    public static class ManagedWindowLevelCommands
    {
        /// <summary>
        /// Stays null until the first read of ApplyDicomLutCmds, then holds the list that every
        /// later read returns.
        /// </summary>
        private static List<RoutedHrsCommand> _applyDicomLutCmds = null;

        /// <summary>
        /// Callers get the stored list itself, not a copy. Adding, removing or replacing entries
        /// changes what every later caller sees.
        /// </summary>
        public static List<RoutedHrsCommand> ApplyDicomLutCmds { get { return GetApplyDicomLutCmds(); } }
        /// <summary>
        /// Fixes the size of the numbered list, because GetApplyDicomLutCmds loops exactly this
        /// many times. Changing the value only affects a list that has not been built yet.
        /// </summary>
        public static int NbrOfDicomLutCmds { get { return 10; } }
        public static RoutedHrsCommand RefreshTheUI { get { return _refreshTheUI; } }
        public static RoutedHrsCommand ChangeWindowValue { get { return _changeWindowValue; } }
        public static RoutedHrsCommand ChangeLevelValue { get { return _changeLevelValue; } }
        public static RoutedHrsCommand ChangeAirBackgroundSupression { get { return _changeAirBackgroundSupression; } }
        public static RoutedHrsCommand ChangeToInteractive { get { return _changeToInteractive; } }
        public static RoutedHrsCommand ApplyDicomLut { get { return _applyDicomLut; } }
        public static RoutedHrsCommand ChangeShape { get { return _changeShape; } }
        public static RoutedHrsCommand ChangeShapeFunctionParam { get { return _changeShapeFunctionParam; } }
        public static RoutedHrsCommand ToolActivated { get { return _toolActivated; } }
        public static RoutedHrsCommand ApplyDefaultLutToViewContexts { get { return _applyDefaultLutToViewContexts; } }

        /// <summary>
        /// Builds the numbered commands once and caches them. After the first call the null check
        /// fails, so the same list comes back without any new GUIDs.
        /// </summary>
        private static List<RoutedHrsCommand> GetApplyDicomLutCmds()
        {
            if (_applyDicomLutCmds == null)
            {
                _applyDicomLutCmds = new List<RoutedHrsCommand>();
                // With NbrOfDicomLutCmds at 10, i runs from 0 to 9 and the list ends up with
                // exactly ten commands.
                for (int i = 0; i < NbrOfDicomLutCmds; i++)
                {
                    // The label is 1-based: i = 0 gives "Source 1" and i = 9 gives "Source 10".
                    string Label = string.Format("Source {0}", i + 1);
                    // The label is passed as both strings. Unlike the other window/level commands,
                    // these use ActiveView and the None class type.
                    _applyDicomLutCmds.Add(new RoutedHrsCommand(Guid.NewGuid(),
                                    CommandCategories.WindowLevel,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    Label, Label));
                }
            }
            return _applyDicomLutCmds;
        }

        /// <summary>
        /// The only command in this class with None for both class type and view type.
        /// </summary>
        private static RoutedHrsCommand _refreshTheUI =
           new RoutedHrsCommand(Guid.NewGuid(),
               CommandCategories.WindowLevel,
               HrsCommandClassTypes.None,
               HrsCommandViewType.None,
               "RefreshTheUI",
               "RefreshTheUI");

        /// <summary>
        /// ToolActivated and the value and shape commands below all share the WindowLevel category,
        /// ExplicitClass and no view type. Only their strings and run-time GUIDs separate them.
        /// </summary>
        private static RoutedHrsCommand _toolActivated =
           new RoutedHrsCommand(Guid.NewGuid(),
               CommandCategories.WindowLevel,
               HrsCommandClassTypes.ExplicitClass,
               HrsCommandViewType.None,
               "ToolActivated",
               "ToolActivated");

        private static RoutedHrsCommand _changeWindowValue =
            new RoutedHrsCommand(Guid.NewGuid(),
                                    CommandCategories.WindowLevel,
                                    HrsCommandClassTypes.ExplicitClass,
                                    HrsCommandViewType.None,
                                    "ChangeWindowValue",
                                    "ChangeWindowValue");

        private static RoutedHrsCommand _changeLevelValue =
            new RoutedHrsCommand(Guid.NewGuid(),
                                    CommandCategories.WindowLevel,
                                    HrsCommandClassTypes.ExplicitClass,
                                    HrsCommandViewType.None,
                                    "ChangeLevelValue",
                                    "ChangeLevelValue");

        private static RoutedHrsCommand _changeAirBackgroundSupression =
            new RoutedHrsCommand(Guid.NewGuid(),
                                    CommandCategories.WindowLevel,
                                    HrsCommandClassTypes.ExplicitClass,
                                    HrsCommandViewType.None,
                                    "ChangeAirBackgroundSupression",
                                    "ChangeAirBackgroundSupression");

        private static RoutedHrsCommand _changeToInteractive =
            new RoutedHrsCommand(Guid.NewGuid(),
                                    CommandCategories.WindowLevel,
                                    HrsCommandClassTypes.ExplicitClass,
                                    HrsCommandViewType.None,
                                    "ChangeToInteractive",
                                    "ChangeToInteractive");

        private static RoutedHrsCommand _applyDicomLut =
           new RoutedHrsCommand(Guid.NewGuid(),
               CommandCategories.WindowLevel,
               HrsCommandClassTypes.ExplicitClass,
               HrsCommandViewType.None,
               "ApplyDicomLut",
               "ApplyDicomLut");

        private static RoutedHrsCommand _changeShape =
          new RoutedHrsCommand(Guid.NewGuid(),
              CommandCategories.WindowLevel,
              HrsCommandClassTypes.ExplicitClass,
              HrsCommandViewType.None,
              "ChangeShape",
              "ChangeShape");


        private static RoutedHrsCommand _changeShapeFunctionParam =
          new RoutedHrsCommand(Guid.NewGuid(),
              CommandCategories.WindowLevel,
              HrsCommandClassTypes.ExplicitClass,
              HrsCommandViewType.None,
              "ChangeShapeFunctionParam",
              "ChangeShapeFunctionParam");

        /// <summary>
        /// The strings here are "ApplyDefaultLut", not the property name
        /// ApplyDefaultLutToViewContexts. A lookup by string has to use "ApplyDefaultLut".
        /// </summary>
        private static RoutedHrsCommand _applyDefaultLutToViewContexts =
           new RoutedHrsCommand(Guid.NewGuid(),
               CommandCategories.WindowLevel,
               HrsCommandClassTypes.ExplicitClass,
               HrsCommandViewType.None,
               "ApplyDefaultLut",
               "ApplyDefaultLut");
    }
}
