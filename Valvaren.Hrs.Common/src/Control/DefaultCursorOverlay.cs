/*
 * Registers only the default cursor tool, and on each hit test sets the cursor to the default and
 * returns false.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Diagnostics;

namespace Valvaren.Hrs.Common.Control
{
    public class DefaultCursorOverlay : Overlay
    {
        private static readonly Tool[] _Tools = {
            CommonTools.DefaultCursor
        };

        public DefaultCursorOverlay()
            : base(_Tools)
        {
        }

        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            SetCursor("cursor.default");

            return false;
        }
    }
}
