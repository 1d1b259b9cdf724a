/*
 * Gives ITool a base where every handler does nothing: the three activity callbacks are empty, and
 * the key, character and imperative handlers all return false, so a derived tool overrides only
 * the events it reacts to. The message source factory given to the constructor is kept in a
 * settable property.
 */
using System;
using System.Windows.Input;
using Valvaren.Hrs.Framework.Message;
using Ok.Control;
using Ok.Rendering.Runtime;

namespace Valvaren.Hrs.Framework.Control
{
    public abstract class ToolBase : ITool
    {
        protected ToolBase(Func<MessageSource> messageSourceCreator)
        {
            // The factory is stored as given, with no null check, and the public setter can
            // replace it later.
            this.MessageSourceCreator = messageSourceCreator;
        }

        public Func<MessageSource> MessageSourceCreator { get; set; }

        public virtual void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
        }

        public virtual void OnActive(InputEvent inputEvent, Tool tool)
        {
        }

        public virtual void OnEndActive(InputEvent inputEvent, Tool tool)
        {
        }

        public virtual bool OnKeyDown(InputEvent inputEvent, Key key)
        {
            return false;
        }

        public virtual bool OnChar(InputEvent inputEvent, char key)
        {
            return false;
        }

        public virtual bool OnKeyUp(InputEvent inputEvent, Key key)
        {
            return false;
        }

        public virtual bool OnImperativeEvent(Tool tool)
        {
            return false;
        }

        public virtual bool OnTestImperativeEvent(Tool tool)
        {
            return false;
        }
    }
}
