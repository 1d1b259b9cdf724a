/*
 * Static notification point for the 3D window-level panel. Callers invoke the On methods to notify
 * subscribers. The show and hide methods first record panel visibility, then raise their event,
 * and only do so when it has subscribers. Preset changes are passed to EventHelper.
 */
using System;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UILogic
{
    internal static class WL3DEvents
    {
        public static event Action PresetsChanged;
        public static event Action WL3DVisible;
        public static event Action WL3DHidden;
        public static event Action VolumeLoaded;


        public static bool IsWL3DPanelVisible { get; internal set; }

        public static void OnPresetsChanged()
        {
            EventHelper.RaiseEvent(PresetsChanged);
        }

        public static void OnVolumeLoaded()
        {
            if (VolumeLoaded != null)
            {
                VolumeLoaded();
            }
        }

        public static void OnWL3DShowPanel()
        {
            // Set before raising, so a WL3DVisible handler already reads the panel as visible.
            IsWL3DPanelVisible = true;
            if (WL3DVisible != null)
            {
                WL3DVisible();
            }
        }

        public static void OnWL3DHidePanel()
        {
            IsWL3DPanelVisible = false;
            if (WL3DHidden != null)
            {
                WL3DHidden();
            }
        }

    }
}
