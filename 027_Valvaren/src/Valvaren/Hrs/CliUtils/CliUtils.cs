using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Valvaren.Hrs.CliUtils
{
    unsafe class GuidUtil
    {
        private GuidUtil()
        {
        }
        /// <summary>
        /// The pointer is dereferenced without a check, so it must point to a valid _GUID.
        /// </summary>
        public static Guid FromGUID(_GUID* guid)
        {
            Guid managedGuid = new Guid((UInt32)guid->Data1, guid->Data2, guid->Data3,
                guid->Data4[0], guid->Data4[1], guid->Data4[2], guid->Data4[3],
                guid->Data4[4], guid->Data4[5], guid->Data4[6], guid->Data4[7]);
            return managedGuid;
        }
    }
    class BstrUtil
    {
        private BstrUtil()
        {
        }
    }
    /// <summary>
    /// Use this to execute code that may only be invoked in a MTA thread.  Please try NOT to use this typeget Somethe application shoud work on the STA thread.  At least do not call the Execute method in synchronous mode.
    /// </summary>
    partial class MtaThread
    {
        private MtaThread()
        {
        }
        public static void Execute(Boolean synchronous, WaitCallback callback, Object state)
        {  
            // On an MTA thread the callback runs inline and synchronously, whatever the
            // synchronous flag says.
            if (System.Threading.Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
                callback(state);    
            else
            {
                // In asynchronous mode Run returns once the work is queued, so the callback may
                // still be running after the runner is disposed.
                using (Runner runner = new Runner(callback, synchronous))
                    runner.Run(state);
            }
        }
        public static void Execute(WaitCallback callback, Object state)
        {  
            if (System.Threading.Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
                callback(state);    
            else
            {
                using (Runner runner = new Runner(callback))
                    runner.Run(state);
            }
        }
        /// <summary>
        /// Execute callback on MTA thread.  This overload doesn't do synchronous execution as the state isn't passed by the user and 
        /// cannot be referenced by the caller.  In this case we invoke the callback asynchronously.
        /// </summary>
        /// <param name="callback"></param>
        public static void Execute(WaitCallback callback)
        {
            Execute(callback, null);
        }

        private partial class Runner : IDisposable
        {
            System.Exception _exception; 
            WaitCallback _callback;
            readonly EventWaitHandle _done;
            Boolean _synchronous;

            public void Run(Object state)
            {
                // The wrapper lets this thread wait on _done and rethrow whatever the pool thread
                // left in _exception.
                if (_synchronous) //We could've called ThreadPool.QueueUserWorkItem(_callback, state), but we hide the callback with anothe callback for sync  execution to make sure it gets invoked in MTA.
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackMethod), state);
                    // This blocks the caller until _done is signalled, so a callback that waits on
                    // the calling thread never completes.
                    _done.WaitOne();
                    // The exception is rethrown on the calling thread, and its stack trace
                    // restarts here.
                    if (_exception != null)
                        throw _exception;
                }
                else
                    ThreadPool.QueueUserWorkItem(_callback, state);
            }
            public void Dispose()
            {
                _done.Dispose();
            }
        }
    }

    /// <summary>
    /// Helper class to detect reentrance. 
    /// </summary>
    internal class ReentranceGuard
    {
        public ReentranceGuard()
        {
        }
        /// <summary>
        /// The field is returned by reference so that Interlocked can update it in place.
        /// </summary>
        public ref int Token
        {
            get
            {
                return ref _token;
            }
        }
        private int _token;
    }

    /// <summary>
    /// Helper class for ReentranceGuard
    /// </summary>
    internal class ReentranceCheck : IDisposable
    {
        private ReentranceGuard _guard;
        private int _guardValue;
        private int _lastCheck;

        public ReentranceCheck(ReentranceGuard guard)
        {
            _guard = guard;
            // Increment returns the new count, so subtracting one gives the depth before entry.
            // The outermost check gets 0, and a nested check made while it is alive gets 1.
            _guardValue = _lastCheck = Interlocked.Increment(ref _guard.Token) - 1;
        }

        public void Dispose()
        {
            // Only the outermost check resets the token. After it is disposed, the next check
            // starts at 0 again.
            if(_guardValue ==0 )
                Interlocked.Exchange(ref _guard.Token, 0);
        }
        public bool Reentering
        {
            get
            {
                return _guardValue !=0;
            }
        }
        /// <summary>
        /// True means reentering, so "if (check)" reads as a reentrance test.
        /// </summary>
        public static implicit operator bool(ReentranceCheck self)
        {
            return self._guardValue !=0;
        }
        public void VerifyAccess()
        {
            if(_guardValue != 0)
                throw new InvalidOperationException("Reentrance detected." +
                    "This method does not support reentrance.");
        }
    }


    /// <summary>
    /// Class to update an existing ObservablCollection with an array of ItemType.  
    /// When a Binding updates a collection with an array we get the infamous System.NotSupportedException                 
    /// at System.Collections.Specialized.NotifyCollectionChangedEventArgs..ctor ...
    /// Example usage - Expanding a TreeView
    /// 
    ///     class MyClass
    ///     {
    ///         ObservableCollection&lt;String&gt; _collectionOfRoot;
    ///         ObservableCollection&lt;String&gt; CollectionOfRoot
    ///         {
    ///             get{return _collectionOfRoot;}
    ///         }
    ///     }
    ///     void ExpandTreeView(MyClass current)
    ///     {
    ///         Configuration config = this.NextChild; 
    ///         if(config != null) //lazy evaluate children
    ///             CollectionSynchronizer&lt;Configuration&gt;.Synchronize(current.CollectionOfRoot, config.GetChildren());
    ///     }
    /// 
    /// </summary>
    /// <seealso cref="System.Collections.ObjectModel.ObservableCollection{T}"/>
    internal class CollectionSynchronizer<ItemType>
    {
        private CollectionSynchronizer() { }

        /// <summary>
        /// This brings collection into source order with Add, Move, Insert and RemoveAt, so
        /// bindings get item-level notifications. An empty source clears the collection instead.
        /// </summary>
        public static void Synchronize(System.Collections.ObjectModel.ObservableCollection<ItemType> collection, 
            ItemType[] source)
        {
            int srcLen = source.Length;
            if(srcLen != 0) 
            {
                for(int i=0;i<source.Length;++i)
                {
                    if(collection.Count <= i)
                        collection.Add(source[i]);
                    else
                    {
                        ItemType current = collection[i];
                        // Items already in the collection must be non-null, because Equals is
                        // called on them.
                        if(!current.Equals((Object)source[i]))
                        {
                            // An item found elsewhere is moved; otherwise a new one is inserted
                            // and the tail loop trims the surplus. Example: [A,B,C] with source
                            // [B,C] becomes [B,A,C], then [B,C,A], then [B,C].
                            int index = collection.IndexOf(source[i]);
                            if(index >= 0) 
                                collection.Move(index, i);
                            else
                                collection.Insert(i, source[i]);
                        }
                    }
                }
                // Removing from the end keeps the indexes of the remaining items stable.
                for(int i=collection.Count-1;i>=srcLen;--i)
                    collection.RemoveAt(i);
            }
            else
                collection.Clear();
        }
    }
}
