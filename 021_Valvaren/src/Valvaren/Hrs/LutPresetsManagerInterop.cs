/*
 * Sealed class with a single private constructor, so no outside code can create it.
 */
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs;
using System.Windows.Forms;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs
{
    public sealed class LutPresetsManagerInterop
    {
        private LutPresetsManagerInterop()
        {
        }
    }
}
