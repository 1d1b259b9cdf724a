using System.Collections.Generic;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>Texts of the 3D preset confirmation dialog and the user's answer.</summary>
    public class Preset3DConfirmationData
    {
        public Preset3DConfirmationData(string caption, WarningMessageType icon, string text, string okText, string cancelText)
        {
            Caption = caption;
            Icon = icon;
            Text = text;
            OkText = okText;
            CancelText = cancelText;
        }

        public string Caption { get; private set; }
        public WarningMessageType Icon { get; private set; }
        public string Text { get; private set; }
        public string OkText { get; private set; }
        public string CancelText { get; private set; }

        /// <summary>Set by the dialog: true when the user confirmed.</summary>
        public bool Confirm { get; set; }
    }

    /// <summary>Texts of the 3D preset "save as" dialog and the name the user entered.</summary>
    public class Preset3DSaveAsData
    {
        public Preset3DSaveAsData(string caption, WarningMessageType icon, string warning, string text, string presetLabel, string okText, string cancelText)
        {
            Caption = caption;
            Icon = icon;
            Warning = warning;
            Text = text;
            PresetLabel = presetLabel;
            OkText = okText;
            CancelText = cancelText;
        }

        public string Caption { get; private set; }
        public WarningMessageType Icon { get; private set; }
        public string Warning { get; private set; }
        public string Text { get; private set; }
        public string PresetLabel { get; private set; }
        public string OkText { get; private set; }
        public string CancelText { get; private set; }

        /// <summary>Set by the dialog: the entered name, empty when canceled.</summary>
        public string PresetName { get; set; }
    }

    /// <summary>The list of 3D presets the "show all" dialog offers and the one the user picked.</summary>
    public class Preset3DShowAllData
    {
        public Preset3DShowAllData(string caption, string text, IEnumerable<string> presetsCollection, string okText, string cancelText)
        {
            Caption = caption;
            Text = text;
            PresetsCollection = presetsCollection;
            OkText = okText;
            CancelText = cancelText;
        }

        public string Caption { get; private set; }
        public string Text { get; private set; }
        public IEnumerable<string> PresetsCollection { get; private set; }
        public string OkText { get; private set; }
        public string CancelText { get; private set; }

        /// <summary>Set by the dialog: the picked preset, empty when canceled.</summary>
        public string SelectedPreset { get; set; }
    }
}
