using System.Windows;

using MTI=ComMarshaledTypes.Integrity;
using PMSpace=Valvaren.Hrs.PresentationModel.Space;
using OVR=Valvaren.Hrs.PresentationModel.Viewports.Rotation;
using PM=Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// Private constructor and no members, so this type is never instantiated.
    /// </summary>
    internal sealed class PersistentSequenceViewportManager
    {
        private PersistentSequenceViewportManager()
        {
        }
    }
}
