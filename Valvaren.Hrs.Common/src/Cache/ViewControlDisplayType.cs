/*
 * Names the eight display states a view control can be in, one at a time.
 */
namespace Valvaren.Hrs.Common.Cache
{
    public enum ViewControlDisplayType
    {
        NoSequence,
        PleaseWait,
        NoVolumes,
        VolumeSelector,
        SelectedVolume,
        ErrorMessage,
        ModalityNotSupported,
        TiltError
    }
}
