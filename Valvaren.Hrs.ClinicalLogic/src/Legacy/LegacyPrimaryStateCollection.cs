using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// Collection of primary states.
    /// </summary>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    [DataContract(Name = "PrimaryStateCollection", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    [KnownType("GetKnownTypes")]
    public class LegacyPrimaryStateCollection<TValue> : ICollection<IPrimaryState<TValue>>, IExtensibleDataObject
    {
        /// <summary>
        /// The array is filled only by deserialization and nothing here assigns it, so Count,
        /// Contains and enumeration throw if the stored data had no states.
        /// </summary>
        [DataMember(Name = "PrimaryStates")]
        private IPrimaryState<TValue>[] _primaryStates;

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        public int Count
        {
            // Count is the array length, so a null entry in the stored array still counts as an
            // element.
            get { return _primaryStates.Length; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
        {
            // The collection always reports read-only because every mutating member below throws.
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <exception cref="T:System.InvalidOperationException">
        /// The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        ///   </exception>
        public void Add(IPrimaryState<TValue> item)
        {
            // Add, Remove and Clear always throw; the contents come only from stored data.
            throw new InvalidOperationException("Collection is read-only.");
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>
        /// Never returns; the collection is read-only.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">
        /// The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        ///   </exception>
        public bool Remove(IPrimaryState<TValue> item)
        {
            throw new InvalidOperationException("Collection is read-only.");
        }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">
        /// The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        ///   </exception>
        public void Clear()
        {
            throw new InvalidOperationException("Collection is read-only.");
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>
        /// true if <paramref name="item"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
        /// </returns>
        public bool Contains(IPrimaryState<TValue> item)
        {
            // The states are scanned in order and the first match wins, so a duplicate state does
            // not change the result.
            foreach (IPrimaryState<TValue> state in _primaryStates)
            {
                // The call is made on the argument, so a null item throws instead of returning
                // false.
                if (item.Equals(state))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(IPrimaryState<TValue>[] array, int arrayIndex)
        {
            // Copying stops at whichever runs out first, the free space after arrayIndex or the
            // stored states, so a short target array is filled only partly and no exception is
            // raised. For example, with 5 stored states, an array of length 4 and arrayIndex 1,
            // only 3 states are copied, into slots 1 to 3.
            for (int index = 0; index < array.Length - arrayIndex && index < _primaryStates.Length; index++)
            {
                array[index + arrayIndex] = _primaryStates[index];
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IPrimaryState<TValue>> GetEnumerator()
        {
            // The array itself implements the generic enumerable interface, so this cast hands out
            // the array's own enumerator.
            return ((IEnumerable<IPrimaryState<TValue>>) _primaryStates).GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _primaryStates.GetEnumerator();
        }

        /// <summary>
        /// This is called by the known-type attribute. The value type and the concrete state type
        /// must be listed because stored states are declared only through the interface.
        /// </summary>
        private static System.Type[] GetKnownTypes()
        {
            return new[]
                {
                    typeof(TValue),
                    typeof (PrimaryState<TValue>)
                };
        }
    }
}
