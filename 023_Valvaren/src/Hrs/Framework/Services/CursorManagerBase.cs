using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Keeps the base cursor name, the stack of override cursor names pushed on top of it and
    /// whether the cursor is hidden; a derived manager resolves names to its cursor type and shows
    /// them.
    /// </summary>
    public abstract class CursorManagerBase<TCursor> : ICursorManager where TCursor : class
    {
        private const string DefaultCursorName = "cursor.default";
        private const string HiddenCursorName = "cursor.none";

        private readonly Stack<string> _overrideCursorNames = new Stack<string>();
        private string _cursorName;
        private bool _hidden;

        /// <summary>
        /// A null initial name means the default cursor.
        /// </summary>
        protected CursorManagerBase(string initialCursorName)
        {
            _cursorName = initialCursorName ?? DefaultCursorName;
        }

        public string CurrentCursorName
        {
            get
            {
                if (_hidden)
                    return HiddenCursorName;
                return _overrideCursorNames.Count > 0 ? _overrideCursorNames.Peek() : _cursorName;
            }
        }

        public void SetCursor(string resourceName)
        {
            _cursorName = resourceName ?? DefaultCursorName;
            ApplyCurrentCursor();
        }

        public void PushOverrideCursor(string resourceName)
        {
            _overrideCursorNames.Push(resourceName ?? DefaultCursorName);
            ApplyCurrentCursor();
        }

        public void PopOverrideCursor()
        {
            if (_overrideCursorNames.Count > 0)
                _overrideCursorNames.Pop();
            ApplyCurrentCursor();
        }

        public void HideCursor()
        {
            _hidden = true;
            ApplyCurrentCursor();
        }

        public void ShowCursor()
        {
            _hidden = false;
            ApplyCurrentCursor();
        }

        /// <summary>
        /// Shows the cursor now in effect: a system cursor of that name first, else a resource
        /// cursor; a name neither knows shows the default cursor.
        /// </summary>
        public void ApplyCurrentCursor()
        {
            string name = CurrentCursorName;
            TCursor cursor;
            if (TryGetSystemCursor(name, out cursor) || TryGetResourceCursor(name, out cursor))
                ApplyCursor(cursor);
            else if (TryGetSystemCursor(DefaultCursorName, out cursor))
                ApplyCursor(cursor);
        }

        protected abstract void ApplyCursor(TCursor cursor);

        protected abstract bool TryGetResourceCursor(string resourceName, out TCursor cursor);

        protected abstract bool TryGetSystemCursor(string resourceName, out TCursor cursor);
    }
}
