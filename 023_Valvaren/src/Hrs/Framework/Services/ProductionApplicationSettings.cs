using System;
using System.ComponentModel;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.Framework.Services {
	/// <summary>
	///   A production settings class that wraps the application settings provided by the passed
	///   configuration framework.
	/// </summary>
	public class ProductionApplicationSettings : IApplicationSettings, INotifyPropertyChanged {
		private readonly EventHandler<PropertyChangedEventArgs> _applicationSettingsChangedHandler;
		/// <summary>
		/// The static Instance is read once, so every wrapper built afterwards reads and writes
		/// that same object.
		/// </summary>
		private readonly ApplicationSettings _applicationSettings = ApplicationSettings.Instance;
		private readonly WeakPropertyChangedEventListeners _weakEventListeners = new WeakPropertyChangedEventListeners();

		/// <summary>
		///   Initializes a new instance of the <see cref="ProductionApplicationSettings"/> class.
		/// </summary>
		public ProductionApplicationSettings() {
			// Holding the delegate in a field keeps it alive as long as this instance is.
			_applicationSettingsChangedHandler = this.ApplicationSettingsChanged;
			
			_weakEventListeners.AddListener( _applicationSettings, _applicationSettingsChangedHandler );
		}
		
		/// <summary>
		///   Event raised when properties of the object change.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;


		/// <inheritdoc />
		public Boolean DoNotAskMeAgainApplyRegistration {
			get {
				return _applicationSettings.DoNotAskMeAgainApplyRegistration;
			}
			set {
				// No event is raised here; listeners learn of the change only through
				// ApplicationSettingsChanged.
				_applicationSettings.DoNotAskMeAgainApplyRegistration = value;
			}
		}

		/// <summary>
		///   Called internally when the application settings have changed.
		/// </summary>
		private void ApplicationSettingsChanged( object sender, PropertyChangedEventArgs e ) {
			// Only this setting is forwarded; changes to any other setting are not announced.
			if( e.PropertyName == "DoNotAskMeAgainApplyRegistration" ) {
				this.OnPropertyChanged( e.PropertyName );
			}
		}

		/// <summary>
		///   Called when a property of the instance has changed.
		/// </summary>
		private void OnPropertyChanged( String propertyName ) {
			EventHelper.RaiseEvent( PropertyChanged, this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
