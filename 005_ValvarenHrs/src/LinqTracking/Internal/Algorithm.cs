using System;
using System.Collections.Generic;
using System.ComponentModel;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// Algorithm base
    /// </summary>
    internal abstract class Algorithm<T> : IReadOnlyState<T>, INotifyPropertyChanged
    {
        #region User Facing Members

        /// <summary>
        /// Gets the SerialNumber of the instance.
        /// </summary>
        /// <value>The SerialNumber.</value>
        public long SerialNumber
        {
            get { return _serialNumber; }
        }

        /// <summary>
        /// Gets the value of the observed item.
        /// </summary>
        /// <value>The value as of the <see cref="SerialNumber"/></value>
        public T Value 
        {
            get { return _value; }
            protected set
            {
                // The static Equals handles null. When the new value equals the old one, the
                // serial number stays the same and no notification is raised.
                if (!Equals(_value, value))
                {
                    _value = value;
                    // The serial number advances only on a real change, so comparing serial
                    // numbers shows whether the value was updated.
                    _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
                    OnProperyChanged("Value");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }
        private PropertyChangedEventHandler _propertyChanged = null;

        /// <summary>
        /// Raises a <see cref="PropertyChanged"/>
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnProperyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(_propertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}
        #endregion

        #region Private Members

        private T _value;
        /// <summary>
        /// Each instance starts from InstanceHelper.NewSerialNumber.
        /// </summary>
        private long _serialNumber = InstanceHelper.NewSerialNumber;
        #endregion

		#region Construction

		/// <summary>
		/// Default construction. 
		/// </summary>
		protected Algorithm() { }
		    
		#endregion 
    }
}
