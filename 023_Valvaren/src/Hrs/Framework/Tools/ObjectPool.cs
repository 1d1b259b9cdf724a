using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Exception thrown when the object pool runs out of memory
    /// </summary>
    [Serializable]
    public class ObjectPoolOutOfMemoryException : Exception 
    {
        public ObjectPoolOutOfMemoryException(string message) : base(message)
        {
        }

        protected ObjectPoolOutOfMemoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public ObjectPoolOutOfMemoryException()
        {
        }

        public ObjectPoolOutOfMemoryException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Represents a pool of type T objects that are made available for reuse
    /// to improve performance.  Objects are acquired from the pool/returned to
    /// the pool using CheckoutInstanceFromPool() and ReturnInstanceToPool()
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObjectPool<T> : IDisposable
    {
        // hold onto the constructor used to create new instances
        private ObjectPoolFactory<T> _factoryMethod;

        // flag indicating whether the object pool has been disposed
        private bool _disposed;

        // a stack containing the objects available for use
        private Stack<T> _availableObjects = 
            new Stack<T>();

        // pre-allocate instance of outofmemoryexception to avoid allocating memory
        // when thrown in constructor
        private static ObjectPoolOutOfMemoryException _ObjectPoolOutOfMemoryException;

        static ObjectPool()
        {
            // Created once per closed type of T, so throwing it on memory shortage needs no new
            // allocation; every pool of the same T throws this one shared instance.
            _ObjectPoolOutOfMemoryException = new ObjectPoolOutOfMemoryException();
        }
        
        /// <summary>
        /// Constructs a new object pool
        /// </summary>
        /// <param name="factoryMethod">Constructor for type T</param>
        /// <param name="initialPoolSize">Size of pool to construct up front</param>
        public ObjectPool(ObjectPoolFactory<T> factoryMethod, uint initialPoolSize)
        {
            // pre-allocate
            try
            {
                // pre-populate the pool with 'initialSize' instances
                for (int i = 0 ; i < initialPoolSize ; i++)
                {
                    _availableObjects.Push(factoryMethod.Invoke());
                }
                // Set only after the whole pre-population succeeds; when the loop throws, the
                // constructor fails and no pool is handed out.
                _factoryMethod = factoryMethod;
            }
            // error occurred, not enough memory to allocate that many objects
            catch (OutOfMemoryException)
            {
                // Disposes the instances already pushed before the failure, so that memory is
                // freed before the error is rethrown; e.g. with initialPoolSize 3 and a failure on
                // the third call, the two created objects are popped and disposed.
                ClearPool();
                // throw pre-allocated exception object
                throw _ObjectPoolOutOfMemoryException;
            }
        }

        /// <summary>
        /// Finalizer for ObjectPool
        /// </summary>
        ~ObjectPool()
        {
            // Passes false so pooled objects are left alone, since during finalization they may
            // already have been finalized themselves.
            Dispose(false);
        }
        
        /// <summary>
        /// Called when the object pool is being disposed
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Pooled objects are already disposed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Retrieves an object from the available pool, creating a new one
        /// if no objects are available
        /// </summary>
        /// <returns>An object from the available pool</returns>
        public T CheckoutInstanceFromPool()
        {
            // attempt to retrieve object from pool
            if (_availableObjects.Count == 0)
            {
                // no objects available, create new
                try
                {
                    // Instances created here are not kept by the pool, so the pool disposes them
                    // only if they come back through ReturnInstanceToPool.
                    return _factoryMethod.Invoke();
                }
                catch (OutOfMemoryException)
                {
                    // out of resources, dump our cache
                    ClearPool();
                    // throw the pre-allocated exception object
                    throw _ObjectPoolOutOfMemoryException;
                }
            }
            else
            {
                // objects available in pool, reuse existing instance
                return _availableObjects.Pop();
            }
        }

        /// <summary>
        /// Returns an object to the available pool
        /// </summary>
        /// <param name="instance">Object to be returned to the pool</param>
        public void ReturnInstanceToPool(T instance)
        {
            // put the instance back in the pool
            _availableObjects.Push(instance);
        }

        /// <summary>
        /// Disposes of any objects in the available pool
        /// </summary>
        /// <param name="disposing">
        /// Value indicating whether we're disposing (true) or being called
        /// by the finalizer (false)
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Guard makes repeated Dispose calls do nothing after the first.
            if (!_disposed)
            {
                if (disposing)
                {
                    ClearPool();
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// Clears out and disposes all objects in the pool
        /// </summary>
        private void ClearPool()
        {
            // is our pool type disposable?
            bool disposable = typeof(IDisposable).IsAssignableFrom(typeof(T));

            // start freeing up memory by disposing of available objects
            while (_availableObjects.Count > 0)
            {
                // Popping every item leaves the stack empty; when T is not IDisposable the
                // instances are simply dropped for the garbage collector.
                T instance = _availableObjects.Pop();
                
                // dispose of instance as necessary
                if (disposable)
                {
                    ((IDisposable)instance).Dispose();
                }
            }
        }
    }
}
