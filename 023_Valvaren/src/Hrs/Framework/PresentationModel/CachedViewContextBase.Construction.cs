namespace Valvaren.Hrs.Framework.PresentationModel {
    using System;
    using System.ComponentModel;
    using System.Windows.Threading;
    using Valvaren.Hrs;
    using Valvaren.Hrs.PresentationModel;

    public abstract partial class CachedViewContextBase<TViewContext> {

        /// <summary>
        /// Called by the generated type's constructor before it caches the state properties:
        /// changes of the wrapped context are re-raised from this object, through a weak listener
        /// so the wrapped context does not keep this one alive.
        /// </summary>
        protected CachedViewContextBase(TViewContext viewContext) {
            if (viewContext == null) {
                throw new ArgumentNullException("viewContext");
            }
            this._viewContext = viewContext;
            this._handler = this.OnPropertyChanged;
            this._propertyChangedListeners = new WeakPropertyChangedEventListeners();
            this._propertyChangedListeners.AddListener(viewContext, this._handler);
            this.CacheNonStateValues();
        }

        /// <summary>Gets the Dispatcher of the wrapped view context.</summary>
        public Dispatcher Dispatcher {
            get {
                return this._viewContext.Dispatcher;
            }
        }

        /// <summary>
        /// A cached view context equals what its wrapped context equals; two cached contexts are
        /// compared by what they wrap.
        /// </summary>
        public bool Equals(IViewContext other) {
            var cached = other as CachedViewContextBase<TViewContext>;
            return this._viewContext.Equals(cached != null ? cached._viewContext : other);
        }
    }
}
