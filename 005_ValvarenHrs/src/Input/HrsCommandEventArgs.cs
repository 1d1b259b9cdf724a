using System;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Class HrsCommandEventArgs.
    /// </summary>
    public class HrsCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Command and param are fixed at construction. The one-argument constructor leaves Param
        /// null.
        /// </summary>
        private RoutedHrsCommand _command;
        private object _param;
        /// <summary>
        /// Result starts null and is the only settable member, so a handler can pass a value back
        /// to the code that raised the event.
        /// </summary>
        private object _result;

        /// <summary>
        /// Initializes a new instance of the <see cref="HrsCommandEventArgs" /> class.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        public HrsCommandEventArgs(RoutedHrsCommand cmd)
            : this(cmd, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HrsCommandEventArgs" /> class.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        /// <param name="param">The param.</param>
        public HrsCommandEventArgs(RoutedHrsCommand cmd, object param)
        {
            _command = cmd;
            _param = param;
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>The command.</value>
        public RoutedHrsCommand Command
        {
            get { return _command; }
        }

        /// <summary>
        /// Gets the param.
        /// </summary>
        /// <value>The param.</value>
        public object Param
        {
            get { return _param; }
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public object Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
