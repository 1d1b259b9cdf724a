/*
 * Two helpers. CollectionSynchronizer edits an ObservableCollection in place so that it matches an
 * array, using Add, Move, Insert and RemoveAt so that observers see each step.
 * FrameOfReferenceEventsListener keeps one native event sink, set up by StartListening, and hands
 * it to ReleaseEventHandler on Dispose or finalization.
 */
using System;
using System.Collections.ObjectModel;
using msclr.com;

//=======================================================================
namespace Valvaren.Hrs.CliUtils
{
    //=======================================================================
    internal class CollectionSynchronizer<ItemType>
    {
        /// <summary>
        /// Example: collection [A,B,C] and source [C,A]. At i=0, A differs from C and C is found at
        /// 2, so Move(2,0) gives [C,A,B]. At i=1, A already matches. The final loop then removes B.
        /// </summary>
        public static void Synchronize(ObservableCollection<ItemType> collection, ItemType[] source)
        {
            // An empty source clears the collection with one Clear call instead of removing items
            // one by one.
            if (source.Length == 0)
            {
                collection.Clear();
                return;
            }

            for (int i = 0; i < source.Length; i++)
            {
                if (collection.Count <= i)
                {
                    collection.Add(source[i]);
                }
                else if (!collection[i].Equals(source[i]))
                {
                    // An item already present is moved rather than inserted, which keeps the same
                    // instance in the collection.
                    int index = collection.IndexOf(source[i]);
                    if (index >= 0)
                    {
                        collection.Move(index, i);
                    }
                    else
                    {
                        collection.Insert(i, source[i]);
                    }
                }
            }

            // The first source.Length slots now match the source, so anything past them is left
            // over. It is removed from the end so that the lower indexes do not shift.
            for (int i = collection.Count - 1; i >= source.Length; i--)
            {
                collection.RemoveAt(i);
            }
        }

        private CollectionSynchronizer()
        {
        }
    }

    //=======================================================================
    internal partial class FrameOfReferenceEventsListener : IDisposable
    {
        /// <summary>
        /// A non-null value means StartListening has already set up a sink.
        /// </summary>
        private unsafe Valvaren.Hrs.DomainObjects.CDOFrameOfReferenceEventsSink* _eventHandler;
        private readonly object _lock = new object();

        public FrameOfReferenceEventsListener()
        {
        }

        /// <summary>
        /// Releases the sink when Dispose was never called.
        /// </summary>
        ~FrameOfReferenceEventsListener()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            ReleaseEventHandler();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public unsafe void StartListening(Valvaren.Hrs.DomainObjects.FrameOfReference target, FrameOfReferenceComPtr source)
        {
            // The lock makes the null check and the assignment one step, so two concurrent calls
            // cannot both create a sink.
            lock (_lock)
            {
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }
                Valvaren.Hrs.DomainObjects.CDOFrameOfReferenceEventsSink* handler = DomainObjects.Module1.apu();
                _eventHandler = handler;
                DomainObjects.Module1.apv((EventSinkNative2*)handler, target, source);
            }
        }
    }
}
