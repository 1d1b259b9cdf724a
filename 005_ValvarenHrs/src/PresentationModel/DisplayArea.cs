/*
 * Models one display as a serializable child of a Stage. It owns the view contexts hosted on the
 * display, its monitor information and a set of tracked states that are built on first read. Both
 * the constructors and deserialization subscribe to ApplicationSettings, so a desktop change can
 * swap in updated monitor data. Deserialization rebuilds the fields that are not data members,
 * because data contract deserialization does not run constructors. IsVisible, IsPointedAt and
 * Relevance then recompute themselves from the Stage and the view contexts. Most members call
 * VerifyAccess first, so they must be used from the application dispatcher thread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;

using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.LinqTracking;


namespace Valvaren.Hrs.PresentationModel
{
   /// <summary>
   /// The DisplayArea describes a single display.  It also holds the collection of ViewContextBase classes that are currently hosted
   /// upon the display.
   /// </summary>
   [KnownType("GetKnownTypes")]
   [DataContract( Name="DisplayArea",
                  Namespace="http://www.schemas.example/Valvaren.Hrs/2009/08")]
   public class DisplayArea : IChild<Stage>, IExtensibleDataObject, IEquatable<DisplayArea>, IDispatcherObject, IContextRelevance, INotifyPropertyChanged
   {
      /// <summary>
      /// Creates a display area with a fresh identity, no monitor and no stage.
      /// </summary>
      public DisplayArea() : this( Guid.NewGuid(), null ) { }

      /// <summary>
      /// Guards _id so that Id can be read from any thread, since its getter skips the dispatcher
      /// check.
      /// </summary>
      private Object _idLock                  = new Object();
      private WeakPropertyChangedEventListeners _listeners = new WeakPropertyChangedEventListeners();

      public DisplayArea( Guid id, MonitorInformation monitorInfo )
      {
         _id             = id;
         _children       = new ChildrenCollection<IViewContext, DisplayArea>( this );
         _monitorInfo    = new PrimaryState<MonitorInformation>( monitorInfo );
         _handler        = new EventHandler<PropertyChangedEventArgs>( ApplicationSettings_PropertyChanged );
         // Each instance starts listening for settings changes here; the deserialization hook
         // repeats this for restored instances.
         _listeners.AddListener( ApplicationSettings.Instance, _handler );
      }

      /// <summary>
      /// Convenience constuctor so only a single can be passed in
      /// </summary>
      public DisplayArea( MonitorInformation monitorInfo )
      {
         _id = Guid.NewGuid();
         _children = new ChildrenCollection<IViewContext, DisplayArea>( this );
         _monitorInfo = new PrimaryState<MonitorInformation>( monitorInfo );
         _handler = new EventHandler<PropertyChangedEventArgs>( ApplicationSettings_PropertyChanged );
         _listeners.AddListener( ApplicationSettings.Instance, _handler );
      }

      /// <summary>
      /// The stage is assigned after the chained constructor runs, so this overload leaves the
      /// monitor information empty.
      /// </summary>
      public DisplayArea( Stage stage ) : this( Guid.NewGuid(), null )
      {
         _stage = stage;
      }   


      /// <summary>
      /// Returns the observable collection of ViewContextBase classes for this display area.  These are collected together
      /// so that we can save out to session data the state of the display when the application is closing, and load it back
      /// up when we restart the application.
      /// </summary>
      [DataMember( Name="ViewContexts" )]
      ChildrenCollection<IViewContext, DisplayArea> _children;
      public ObservableCollection<IViewContext> ViewContexts
      {
         get
         {
            // VerifyAccess throws InvalidOperationException when called off the dispatcher thread,
            // so the collection is only handed out there.
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            return _children.Children;
         }
      }

      /// <summary>
      /// Returns the stage that we're currently on.
      /// </summary>
      [DataMember( Name="Id" )]
      Guid _id;
      [DataMember( Name="Stage" )]
      Stage _stage;
      public Stage Stage
      {
         get
         {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            return _stage;
         }
      }


      public Guid Id
      {
         get
         {
            // Reading takes only the lock and no dispatcher check, unlike the other properties.
            lock( _idLock )
            {
               return _id;
            }
           
         }
         set
         {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            lock( _idLock )
            {
               _id = value;
            }
         }
      }


      PrimaryState<MonitorInformation>  _monitorInfo;
      /// <summary>
      /// The wrapper object stays the same; only its Value changes when the desktop settings report
      /// a different monitor.
      /// </summary>
      public virtual IPrimaryState<MonitorInformation> MonitorInformation
      {
         get
         {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            return _monitorInfo;
         }
      }

      /// <summary>
      /// Two display areas count as equal when their Ids match.
      /// </summary>
      public bool Equals( Object value )
      {
         var other = value as DisplayArea;
         return Equals( other );
      }

      /// <summary>
      /// Sets the parent Stage.
      /// </summary>
      public Stage Parent
      {
         set
         {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            _stage = value;
            // Raises the notification under "Stage" because that is the public read-only property
            // this setter changes.
            OnPropertyChanged( "Stage" );
         }
      }

      public System.Windows.Threading.Dispatcher Dispatcher
      {
         get
         {
            return System.Windows.Application.Current.Dispatcher;
         }
      }

      public bool Equals( DisplayArea other )
      {
         if ( other == null )
         {
            return false;
         }

         // Identity alone decides equality; the view contexts and monitor data are not compared.
         return _id.Equals( other.Id );
      }

      #region Implementation of IExtensibleDataObject

      /// <summary>
      /// Gets or sets the structure that contains extra data.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
      /// </returns>
      public ExtensionDataObject ExtensionData
      {
         get
         {
            return _extensionDataObject;
         }
         set
         {
            _extensionDataObject = value;
         }
      }

      #endregion

      #region Implementation of INotifyPropertyChanged

      public event PropertyChangedEventHandler PropertyChanged;

      EventHandler<PropertyChangedEventArgs> _handler;
      #endregion
      
      private ExtensionDataObject _extensionDataObject;

      private void ApplicationSettings_PropertyChanged( object sender, PropertyChangedEventArgs e )
      {
         // Reacts only to DesktopInformation changes; other settings are ignored.
         if ( e.PropertyName == "DesktopInformation" )
         {
            MonitorInformation oldMon = _monitorInfo.Value;
            if ( oldMon != null )
            {
               // Looks up the same physical monitor by its Guid in the new desktop layout; if it
               // is gone (null), the old information is kept.
               MonitorInformation newMon = ApplicationSettings.Instance.DesktopInformation.GetMonitorInformationByGuid( oldMon.Guid );
               if ( newMon != null )
               {
                  // A floating monitor is always replaced; otherwise the value is swapped only
                  // when scale, view area, banner height or toolbar height differ, so unchanged
                  // monitors raise no change.
                  if ( newMon.Floating                                ||
                       newMon.PixelsPerMM         != oldMon.PixelsPerMM   ||
                       newMon.ViewContextArea     != oldMon.ViewContextArea ||
                       newMon.PatientBannerHeight != oldMon.PatientBannerHeight ||
                       newMon.ToolbarHeight       != oldMon.ToolbarHeight )
                  {
                     _monitorInfo.Value = newMon;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Named by the KnownType attribute, so the serializer can read and write these concrete view
      /// context types inside ViewContexts.
      /// </summary>
      private static Type[] GetKnownTypes()
      {
         return new Type[] 
                   { 
                     typeof( ViewContextMpr ),
                     typeof( ViewContextSequence )
                   };
      }


      private void OnPropertyChanged( String propertyname )
      {
         EventHelper.RaiseEvent( PropertyChanged, this, new PropertyChangedEventArgs( propertyname ) );
      }

      /// <summary>
      /// Runs after the serializer has filled the data members; the lock, listener set, handler and
      /// monitor wrapper are not data members and would be null without this.
      /// </summary>
      [OnDeserialized]
      [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context" )]
      void OnDeserialized( StreamingContext context )
      {
         // The monitor wrapper is recreated without a value, so a restored display has no monitor
         // until one is assigned.
         _monitorInfo = new PrimaryState<MonitorInformation>();
         _listeners = new WeakPropertyChangedEventListeners();
         _handler = new EventHandler<PropertyChangedEventArgs>( ApplicationSettings_PropertyChanged );
         _listeners.AddListener( ApplicationSettings.Instance, _handler );
         _idLock = new Object();
      }

      IReadOnlyState<Boolean>    _isVisible;
      IReadOnlyState<Boolean>    _isPointedAt;
      public IReadOnlyState<Boolean> IsVisible
      {
         get
         {
            Dispatcher.VerifyAccess();
            // Built once and cached; the tracked state follows the owning Stage's visibility.
            return _isVisible ?? ( _isVisible = StateTracking.Track<DisplayArea, Boolean>( this, da => da.Stage.IsVisible.Value ) );
         }
      }
      public IReadOnlyState<Boolean> IsPointedAt
      {
         get
         {
            Dispatcher.VerifyAccess();
            // True when at least one hosted view context reports IsPointedAt; the tracking query
            // follows changes in the collection as well as in each item.
            return _isPointedAt ?? ( _isPointedAt = TrackingEnumerable.Any<Boolean>( TrackingEnumerable.Select<IViewContext, Boolean>( ViewContexts, vc => vc.IsPointedAt.Value ), item => item == true ) );
         }
      }
      void ComputeRelevance()
      {
         // Without a stage or a stage relevance there is nothing to rank against, so the result is
         // None.
         if ( _relevanceContext.Value == null || Stage == null )
         {
            _relevance.Value = PresentationModel.Relevance.None;
            return;
         }

         // A missing monitor maps to 0, and a monitor with DATabIndex 2 maps to 3, so the first
         // part of the relevance becomes UInt64.MaxValue or UInt64.MaxValue − 3.
         var monIndex = _monitorInfo.Value == null ? 0 : _monitorInfo.Value.DATabIndex + 1;
         // Unchecked, so a negative index wraps to a large unsigned value instead of throwing.
         var elemIndex = unchecked((UInt64)monIndex);
         // The elem index "reverses" the hiearachy. The higher up in the context hierarchy, the more relevant this DisplayArea is. Since the Relevance
         // comparison is looking for a "smaller" relevance with a higher pecendence the hiearachy needs to be reversed.
         _relevance.Value = new Relevance( UInt64.MaxValue - elemIndex, _relevanceContext.Value );
      }
      private void RelevanceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         ComputeRelevance();
      }

      IReadOnlyState<Relevance> _relevanceContext;
      ReadWriteState<Relevance> _relevance;
      public IReadOnlyState<Relevance> Relevance
      {
         get
         {
            Dispatcher.VerifyAccess();
            // The first read builds the state, subscribes to the stage relevance and computes an
            // initial value. Later reads return the same object, which ComputeRelevance keeps
            // updating.
            if ( _relevance == null )
            {
               _relevance = new ReadWriteState<Relevance>( PresentationModel.Relevance.None );
               _relevanceContext = Valvaren.Hrs.LinqTracking.StateTracking.Track( this, stage => stage.Stage.Relevance.Value );
               // Every change of the stage relevance reruns ComputeRelevance, which writes into
               // the shared _relevance state.
               _relevanceContext.PropertyChanged += RelevanceContext_PropertyChanged;
               ComputeRelevance();
            }
            return _relevance;
         }
      }
   }
}
