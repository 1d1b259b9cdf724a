/*
 * Holds no state or members, and its private constructor stops outside code from creating
 * instances.
 */
using System.Windows;

using PM=Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed class PersistentSequenceViewportManager
    {
        private PersistentSequenceViewportManager()
        {
        }
    }
}
