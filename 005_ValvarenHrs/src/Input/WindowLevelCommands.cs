/*
 * Publishes the window/level commands as static read-only properties. Each property returns a
 * private static RoutedHrsCommand that is built once, when the class is first touched. Every field
 * initializer pairs a hard-coded Guid with the WindowLevel category, one or more input class
 * flags, a target view type and a localized text and name, so the getters only hand out prebuilt
 * objects. Static field initializers run in declaration order inside the type initializer, so
 * every command exists before any getter returns. Nothing in the class reassigns a field, so
 * reading a property twice yields the same instance. If a Guid string failed to parse, the
 * FormatException would surface as a TypeInitializationException on first access to any member,
 * leaving the whole class unusable.
 */
using System;

namespace Valvaren.Hrs.Input
{
	/// <summary>
	/// WindowLevel commands & their meta data.
	/// </summary>
	[Unmanaged]
	public static class WindowLevelCommands
	{
		#region Properties
		
		/// <summary>
		/// The getter does no lookup or allocation and only returns the field set up during type
		/// initialization, so the value it returns can be compared by reference with a command
		/// received elsewhere.
		/// </summary>
		public static RoutedHrsCommand ChangeLevelAbsolute
		{
			get { return _changeLevelAbsolute; }
		}
		public static RoutedHrsCommand ShowWindowLevelPanel
		{
			// The backing command carries HrsCommandViewType.None rather than a focus or active
			// view type, as do the other panel and dialog display commands in this class.
			get { return _showWindowLevelPanel; }
		}
		public static RoutedHrsCommand ApplySource
		{
			get { return _applySource; }
		}
		/// <summary>
		/// ChangeFunctionCoefficient and ChangeFunctionType are configured identically, with
		/// ExplicitClass input and view type None, so only their Guids and localized strings tell
		/// them apart.
		/// </summary>
		public static RoutedHrsCommand ChangeFunctionCoefficient
		{
			get { return _changeFunctionCoefficient; }
		}
		public static RoutedHrsCommand ActiveImagechanged
		{
			get { return _activeImagechanged; }
		}
		public static RoutedHrsCommand DisplayAllPresetsDialog
		{
			get { return _displayAllPresetsDialog; }
		}
		/// <summary>
		/// ApplyEstimate, ApplyEstimate1 and ApplyEstimate2 are three distinct command objects,
		/// each with its own Guid, so code that matches on one of them does not match the other
		/// two.
		/// </summary>
		public static RoutedHrsCommand ApplyEstimate
		{
			get { return _applyEstimate; }
		}
		public static RoutedHrsCommand ApplyAbsoluteToMG
		{
			get { return _applyAbsoluteToMG; }
		}
		/// <summary>
		/// Unlike the explicit commands, Estimate is built with KeyDownClass and FocusView, the
		/// same pairing used by Default and Source.
		/// </summary>
		public static RoutedHrsCommand Estimate
		{
			get { return _estimate; }
		}
		public static RoutedHrsCommand ApplyWLToScope
		{
			get { return _applyWLToScope; }
		}
		public static RoutedHrsCommand UpdatethemapofthePresetNameswhensavingapreset
		{
			get { return _updatethemapofthePresetNameswhensavingapreset; }
		}
		/// <summary>
		/// The backing field combines KeyDownClass and MouseButtonUpClass with a bitwise OR, so
		/// HrsCommandClassTypes is used as a flag set here and this single command carries both
		/// input classes.
		/// </summary>
		public static RoutedHrsCommand ActivateWindowLevelTool
		{
			get { return _activateWindowLevelTool; }
		}
		public static RoutedHrsCommand ApplyEstimate1
		{
			get { return _applyEstimate1; }
		}
		public static RoutedHrsCommand DisplayApplyToDialog
		{
			get { return _displayApplyToDialog; }
		}
		public static RoutedHrsCommand DisplaySavePresetDialog
		{
			get { return _displaySavePresetDialog; }
		}
		public static RoutedHrsCommand ApplyEstimate2
		{
			get { return _applyEstimate2; }
		}
		/// <summary>
		/// Default shares KeyDownClass and FocusView with Estimate and Source; it differs from them
		/// only in its Guid and its localized text and name.
		/// </summary>
		public static RoutedHrsCommand Default
		{
			get { return _default; }
		}
		/// <summary>
		/// ApplyExternalLUT is the only command in this class built with
		/// HrsCommandViewType.FocusOrActiveView; the others use None, ActiveView or FocusView.
		/// </summary>
		public static RoutedHrsCommand ApplyExternalLUT
		{
			get { return _applyExternalLUT; }
		}
		public static RoutedHrsCommand DisplaySavePresetDialog1
		{
			get { return _displaySavePresetDialog1; }
		}
		public static RoutedHrsCommand DisplayUpdatePresetDialog
		{
			get { return _displayUpdatePresetDialog; }
		}
		/// <summary>
		/// ChangeWindowLevelRelative is the only command here whose input class is
		/// DragAndDropClass, and it pairs that class with view type None.
		/// </summary>
		public static RoutedHrsCommand ChangeWindowLevelRelative
		{
			get { return _changeWindowLevelRelative; }
		}
		public static RoutedHrsCommand UpdatethemapofthePresetNameswhendeletingPresets
		{
			get { return _updatethemapofthePresetNameswhendeletingPresets; }
		}
		public static RoutedHrsCommand ApplyPreset
		{
			get { return _applyPreset; }
		}
		public static RoutedHrsCommand ChangeFunctionType
		{
			get { return _changeFunctionType; }
		}
		public static RoutedHrsCommand Source
		{
			get { return _source; }
		}
		/// <summary>
		/// ChangeWindowAbsolute uses the same KeyDownClass | MouseButtonUpClass flags as
		/// ActivateWindowLevelTool, but with view type None instead of FocusView.
		/// </summary>
		public static RoutedHrsCommand ChangeWindowAbsolute
		{
			get { return _changeWindowAbsolute; }
		}
		public static RoutedHrsCommand DisplayDeletePresetsDialog
		{
			// The properties and the fields are listed in different orders. Because each getter
			// names its field directly and no initializer reads another field, reordering either
			// region changes only the order in which the commands are constructed.
			get { return _displayDeletePresetsDialog; }
		}

		#endregion Properties

		#region Private Fields

		/// <summary>
		/// Change the image window/level to an absolute value.
		/// </summary>
		private static RoutedHrsCommand _changeLevelAbsolute = new RoutedHrsCommand(new Guid("b927b20a-b835-4df2-9220-d67af201e198"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeLevelAbsoluteText, Localized._changeLevelAbsoluteName);
		/// <summary>
		/// Show the Window/Level Panel.
		/// </summary>
		private static RoutedHrsCommand _showWindowLevelPanel = new RoutedHrsCommand(new Guid("ab0c5011-c75b-4109-b20e-3c3caaf26409"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showWindowLevelPanelText, Localized._showWindowLevelPanelName);
		/// <summary>
		/// Apply the selected source to the image windowing.
		/// </summary>
		private static RoutedHrsCommand _applySource = new RoutedHrsCommand(new Guid("9ede1a17-6232-4618-aab4-6f97dfaf971a"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applySourceText, Localized._applySourceName);
		/// <summary>
		/// Message of type [FunctionParameterCategory].
		/// </summary>
		private static RoutedHrsCommand _changeFunctionCoefficient = new RoutedHrsCommand(new Guid("fbe43c1c-03ac-4f02-b39f-53927f921164"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeFunctionCoefficientText, Localized._changeFunctionCoefficientName);
		/// <summary>
		/// This field has no summary. It is configured with ExplicitClass and view type None, like
		/// the dialog commands, so its Guid and its Localized text and name are all that
		/// distinguish it.
		/// </summary>
		private static RoutedHrsCommand _activeImagechanged = new RoutedHrsCommand(new Guid("2ba3c327-0073-40e5-849e-94ce26f7a6cd"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._activeImagechangedText, Localized._activeImagechangedName);
		/// <summary>
		/// Display the "Window/Level Presets Management" Dialog.
		/// </summary>
		private static RoutedHrsCommand _displayAllPresetsDialog = new RoutedHrsCommand(new Guid("fe012d3b-e0c5-49c3-830e-929e4e4d6784"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayAllPresetsDialogText, Localized._displayAllPresetsDialogName);
		/// <summary>
		/// Apply the estimated window level value to this view's image
		/// </summary>
		private static RoutedHrsCommand _applyEstimate = new RoutedHrsCommand(new Guid("5c64f94e-c820-4e61-b9ed-77b899bfaa38"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.ActiveView, Localized._applyEstimateText, Localized._applyEstimateName);
		/// <summary>
		/// This command also uses ExplicitClass with view type None. Its identity rests on its Guid
		/// and the paired _applyAbsoluteToMGText and _applyAbsoluteToMGName members.
		/// </summary>
		private static RoutedHrsCommand _applyAbsoluteToMG = new RoutedHrsCommand(new Guid("bed42b59-942e-4a58-a0c7-64ced017a82d"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyAbsoluteToMGText, Localized._applyAbsoluteToMGName);
		/// <summary>
		/// Starts automatic windowing on the active image.
		/// </summary>
		private static RoutedHrsCommand _estimate = new RoutedHrsCommand(new Guid("905b0a5e-c158-4db7-9639-a8eab0100f2b"), CommandCategories.WindowLevel, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._estimateText, Localized._estimateName);
		/// <summary>
		/// Apply WindowLevel to all visible Views/Tabs
		/// </summary>
		private static RoutedHrsCommand _applyWLToScope = new RoutedHrsCommand(new Guid("f1a9fa60-51e1-48d3-a1f3-9289a6b080e4"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyWLToScopeText, Localized._applyWLToScopeName);
		/// <summary>
		/// Update the map of the Preset Names when saving a preset
		/// </summary>
		private static RoutedHrsCommand _updatethemapofthePresetNameswhensavingapreset = new RoutedHrsCommand(new Guid("07f4b074-549d-4a9d-9ac9-7283e914a932"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._updatethemapofthePresetNameswhensavingapresetText, Localized._updatethemapofthePresetNameswhensavingapresetName);
		/// <summary>
		/// Activate the Window/Level tool for dragging and dropping support.
		/// </summary>
		private static RoutedHrsCommand _activateWindowLevelTool = new RoutedHrsCommand(new Guid("413e6676-1f26-4c73-b4bc-9912ce1baf39"), CommandCategories.WindowLevel, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.FocusView, Localized._activateWindowLevelToolText, Localized._activateWindowLevelToolName);
		/// <summary>
		/// This field copies _applyEstimate's configuration of ExplicitClass and ActiveView, but it
		/// has a separate Guid and its own localized strings, so the two remain separate commands.
		/// </summary>
		private static RoutedHrsCommand _applyEstimate1 = new RoutedHrsCommand(new Guid("146dd779-b891-4dc8-860e-1945101eafde"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.ActiveView, Localized._applyEstimate1Text, Localized._applyEstimate1Name);
		/// <summary>
		/// Display Apply To Dialog
		/// </summary>
		private static RoutedHrsCommand _displayApplyToDialog = new RoutedHrsCommand(new Guid("5072a87a-3c60-43ce-9db4-c2431ed98573"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayApplyToDialogText, Localized._displayApplyToDialogName);
		/// <summary>
		/// Display the "Add or Update Preset" Dialog
		/// </summary>
		private static RoutedHrsCommand _displaySavePresetDialog = new RoutedHrsCommand(new Guid("2ee98d9d-2396-470c-9727-3575b58065e3"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displaySavePresetDialogText, Localized._displaySavePresetDialogName);
		/// <summary>
		/// This field differs from _applyEstimate and _applyEstimate1 in its view type: it uses
		/// None where they use ActiveView, alongside the same ExplicitClass flag.
		/// </summary>
		private static RoutedHrsCommand _applyEstimate2 = new RoutedHrsCommand(new Guid("240ee2ab-27dc-46eb-98e8-7c2a092aa5a0"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyEstimate2Text, Localized._applyEstimate2Name);
		/// <summary>
		/// Restore the image to its original window/level.
		/// </summary>
		private static RoutedHrsCommand _default = new RoutedHrsCommand(new Guid("9ff146b4-30cf-4971-9970-dab8fdb82345"), CommandCategories.WindowLevel, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._defaultText, Localized._defaultName);
		/// <summary>
		/// Applies a user-defined windowing LUT on the displayed image
		/// </summary>
		private static RoutedHrsCommand _applyExternalLUT = new RoutedHrsCommand(new Guid("b8b759c1-3479-487d-ad02-f411f456a5be"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.FocusOrActiveView, Localized._applyExternalLUTText, Localized._applyExternalLUTName);
		/// <summary>
		/// This field mirrors _displaySavePresetDialog, with ExplicitClass and view type None, but
		/// has its own Guid and its own localized text and name, so it is a separate command
		/// object.
		/// </summary>
		private static RoutedHrsCommand _displaySavePresetDialog1 = new RoutedHrsCommand(new Guid("5fa5d6ca-3c80-40e6-9cda-b597e96b095c"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displaySavePresetDialog1Text, Localized._displaySavePresetDialog1Name);
		/// <summary>
		/// Display the "Window/Level Presets Update" Dialog.
		/// </summary>
		private static RoutedHrsCommand _displayUpdatePresetDialog = new RoutedHrsCommand(new Guid("fbb2f5cd-a10e-40cd-8c3a-a2f4358e1dc4"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayUpdatePresetDialogText, Localized._displayUpdatePresetDialogName);
		/// <summary>
		/// Change window level relative to the last mosue press.
		/// </summary>
		private static RoutedHrsCommand _changeWindowLevelRelative = new RoutedHrsCommand(new Guid("6f6d9cd4-8777-48e7-9297-ffe7c5278ba4"), CommandCategories.WindowLevel, HrsCommandClassTypes.DragAndDropClass, HrsCommandViewType.None, Localized._changeWindowLevelRelativeText, Localized._changeWindowLevelRelativeName);
		/// <summary>
		/// Update the map of the Preset Names when deleting Presets
		/// </summary>
		private static RoutedHrsCommand _updatethemapofthePresetNameswhendeletingPresets = new RoutedHrsCommand(new Guid("69ba38db-7d11-4e73-aa70-9f7b443a333b"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._updatethemapofthePresetNameswhendeletingPresetsText, Localized._updatethemapofthePresetNameswhendeletingPresetsName);
		/// <summary>
		/// Apply the given preset to the view/image.
		/// </summary>
		private static RoutedHrsCommand _applyPreset = new RoutedHrsCommand(new Guid("f08a4fdb-6bb0-4821-9ae0-b867dfa0740d"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyPresetText, Localized._applyPresetName);
		/// <summary>
		/// Message of type [FunctionParameterType].
		/// </summary>
		private static RoutedHrsCommand _changeFunctionType = new RoutedHrsCommand(new Guid("bd4b46e6-0f9a-4368-816b-63330e04b145"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeFunctionTypeText, Localized._changeFunctionTypeName);
		/// <summary>
		/// Executes some action of the source state by pressing a certain key
		/// </summary>
		private static RoutedHrsCommand _source = new RoutedHrsCommand(new Guid("7e7b49ec-2fcb-4b53-9e68-df045e5eb896"), CommandCategories.WindowLevel, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._sourceText, Localized._sourceName);
		/// <summary>
		/// Change window/level of the active image to the absolute location in the image view.
		/// </summary>
		private static RoutedHrsCommand _changeWindowAbsolute = new RoutedHrsCommand(new Guid("c0b16ff4-8ae5-44bc-b61b-27ba702aef59"), CommandCategories.WindowLevel, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None, Localized._changeWindowAbsoluteText, Localized._changeWindowAbsoluteName);
		/// <summary>
		/// Display the "Window/Level Preset Deletion" Dialog
		/// </summary>
		private static RoutedHrsCommand _displayDeletePresetsDialog = new RoutedHrsCommand(new Guid("674911f8-4ab3-46cd-81e1-d669e6ebd554"), CommandCategories.WindowLevel, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayDeletePresetsDialogText, Localized._displayDeletePresetsDialogName);

		#endregion Private Fields
	}
}
