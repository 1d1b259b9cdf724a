/*
 * Follows a native sequence identifier and writes its description into the current
 * IContextSequence on the application thread. Initialize starts the listener only when
 * _sequenceIdentifier holds an object. CompareSequenceDescription remembers the last description
 * under _syncLock. SequenceDescriptionChangedHandler copies a description into the context
 * sequence unless the shutdown handler has set _disposed. Dispose queues that handler
 * asynchronously, then disposes the base, the identifier pointer and the listener in nested
 * finally blocks.
 */
using System;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed partial class SequenceIdentifierSynchronizer : AddonSynchronizerBase, ISequenceIdentifierEvents
    {
        private readonly SequenceIdentifierEventListener _eventListener;
        private IContextSequence _contextSequence;
        private readonly SequenceIdentifierPtr _sequenceIdentifier;
        private string _description;

        private void ShutdownAdddonSynchronizerEvent()
        {
            ApplicationThread.FunctionInvoke iFuncShutdown =
                        new ApplicationThread.FunctionInvoke(ShutdownAdddonSynchronizerHandler);

            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous,
                            System.Windows.Threading.DispatcherPriority.Normal,
                            iFuncShutdown,
                            null);
        }

        /// <summary>
        /// Only sets _disposed, after which later description updates are skipped.
        /// </summary>
        protected sealed override void ShutdownAdddonSynchronizerHandler(object[] args)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        /// <summary>
        /// args[0] must hold the description string. Copying the field to a local lets the null
        /// check and the assignment use one reference.
        /// </summary>
        private void SequenceDescriptionChangedHandler(object[] args)
        {
            if (!_disposed)
            {
                string sequenceDescription = (string)args[0];
                IContextSequence iCtrlSequence = _contextSequence;
                if (iCtrlSequence != null)
                {
                    iCtrlSequence.SequenceDescription = sequenceDescription;
                }
            }
        }

        /// <summary>
        /// Returns true when the two descriptions are equal ignoring case under the current
        /// culture; otherwise it stores the new value and returns false. With "Head" stored, an
        /// incoming "HEAD" gives true, while an incoming "Neck" is stored and gives false. Two
        /// nulls compare equal.
        /// </summary>
        private bool CompareSequenceDescription(string description)
        {
            lock (_syncLock)
            {
                if (string.Compare(_description, description, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    _description = description;
                    return false;
                }

                return true;
            }
        }

        private void Initialize(object state)
        {
            if (_sequenceIdentifier)
            {
                _eventListener.StartListening(this, _sequenceIdentifier);
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ShutdownAdddonSynchronizerEvent();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            _sequenceIdentifier.Dispose();
                        }
                        finally
                        {
                            _eventListener.Dispose();
                        }
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
