/*
 * Wraps a view context of type TViewContext and passes its property-change notifications on to its
 * own PropertyChanged subscribers. Serialization is refused by throwing from ExtensionData.
 * Subclasses reach the wrapped context only through the protected ViewContext property.
 */
namespace Valvaren.Hrs.Framework.PresentationModel {
    using System.Runtime.Serialization;
    using System;
    using System.ComponentModel;
    using Valvaren.Hrs;
    using Valvaren.Hrs.PresentationModel;
    
    
    /// <summary>CachedViewContextBase.</summary>
    /// <typeparam name="TViewContext">TViewContext.</typeparam>
    public abstract partial class CachedViewContextBase<TViewContext> : IExtensibleDataObject, INotifyPropertyChanged, IEquatable<IViewContext>, IDispatcherObject where TViewContext : class, IViewContext {
        
        /// <summary>
        /// Readonly, so the wrapped context cannot be swapped once the object is constructed.
        /// </summary>
        private readonly TViewContext _viewContext;
        
        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners;
        
        private readonly EventHandler<PropertyChangedEventArgs> _handler;
        
        /// <summary>
        /// Does nothing in the base class, so a subclass that needs extra values cached must
        /// override it.
        /// </summary>
        protected virtual void CacheNonStateValues() {
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>Gets or sets the ExtensionData.</summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            // Both accessors throw InvalidOperationException, so any serializer that touches
            // extension data fails.
            get {
                throw new System.InvalidOperationException("Cannot serialize cached view context.");
            }
            set {
                throw new System.InvalidOperationException("Cannot serialize cached view context.");
            }
        }
        
        /// <summary>Gets the view context.</summary>
        /// <value>ViewContext.</value>
        protected TViewContext ViewContext {
            get {
                return this._viewContext;
            }
        }
        
        /// <summary>
        /// Re-raises with this object as sender and passes the arguments through unchanged.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args) {
            EventHelper.RaiseEvent(this.PropertyChanged, this, args);
        }
    }
}
