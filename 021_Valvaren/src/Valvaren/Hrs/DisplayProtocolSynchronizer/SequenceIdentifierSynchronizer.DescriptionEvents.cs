using System;
using System.Windows.Threading;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// SequenceIdentifierSynchronizer: a view's sequence identifier add-on, whose
    /// description changes become the view's sequence description.
    /// </summary>
    internal sealed partial class SequenceIdentifierSynchronizer
    {
        internal SequenceIdentifierSynchronizer(SequenceIdentifierPtr sequenceIdentifier, IContextSequence contextSequence)
        {
            _sequenceIdentifier = sequenceIdentifier;
            _contextSequence = contextSequence;
            _eventListener = new SequenceIdentifierEventListener();
            MtaThread.Execute(false, Initialize, null);
        }

        /// <summary>Only a description other than the last one goes to the view (on the application thread).</summary>
        unsafe void ISequenceIdentifierEvents.SequenceDescriptionChanged(ATL.CComBSTR* description)
        {
            string text = description->ToString();
            if (!CompareSequenceDescription(text))
            {
                ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal,
                    new ApplicationThread.FunctionInvoke(SequenceDescriptionChangedHandler), new object[] { text });
            }
        }
    }
}
