/*
 * Spine label kinds Vertebra and Disk; Vertebra is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum SpineLabelType
    {
        Vertebra,
        Disk
    }
}
