/*
 * Contract for an object that can be told to run its update.
 */
namespace Valvaren.Hrs.WpfViewControls
{
    public interface IUpdateNotification
    {
        void PerformUpdate();
    }
}
