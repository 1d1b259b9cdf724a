/*
 * Cursor control by resource name: set a base cursor, push and pop overrides, hide and show it,
 * and read the current name.
 */
namespace Valvaren.Hrs
{
    public interface ICursorManager
    {
        void SetCursor(string resourceName);

        void ApplyCurrentCursor();

        void PushOverrideCursor(string resourceName);

        void PopOverrideCursor();

        void HideCursor();

        void ShowCursor();

        string CurrentCursorName { get; }
    }
}
