/*
 * Keeps a set of KeyView objects in step with the annotations of one volume, and lets callers flag
 * views and mark annotations deleted or undeleted. The constructor subscribes to the volume's
 * annotation collection. Each change event is routed by its custom action to a clear, add, remove
 * or replace handler, which finds the affected key views by annotation Id. After an add, remove or
 * replace, the study is forced dirty. Key views for the current view are found through the
 * clinical application whose socket shows that view context: a current-session key view is reused
 * if it can be, otherwise a new one is created. Dispose detaches the listener and disposes every
 * key view.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Sal;
using System.Globalization;

namespace Valvaren.Hrs.UILogic.KeyViewController
{
	/// <summary>
	/// Listens to one volume and produces KeyViews
	/// </summary>
	internal class VolumeListener : IDisposable
	{
		#region Constructors

		/// <summary>
		/// Constructs a VolumeListener
		/// </summary>
		/// <param name="volume">The volume to listen to</param>
		/// <param name="studyContext">A study context</param>
		public VolumeListener(IVolume3d volume, StudyContext studyContext)
		{
			// all key view classes have to be in the same thread as ui  
			Application.Current.Dispatcher.VerifyAccess();

			Volume = volume;
			// The subscription keeps this listener reachable from the volume's collection until
			// Dispose removes it.
			Volume.Annotations.CollectionChanged += Annotations_CollectionChanged;
			_keyViews = new Collection<KeyView>();
			_studyContext = studyContext;
		}

		/// <summary>
		/// The destructor of VolumeListener.
		/// </summary>
		~VolumeListener()
		{
			// The finalizer passes false so that the event handler and key views, which may
			// already be finalized, are not touched.
			Dispose(false);
		}

		/// <summary>
		/// Dispose resources
		/// </summary>
		/// <param name="disposing">Dispose managed resources</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// all key view classes have to be in the same thread as ui  
				Application.Current.Dispatcher.VerifyAccess();

				// Detaching comes before disposing the key views so that no later event reaches a
				// disposed key view.
				Volume.Annotations.CollectionChanged -= Annotations_CollectionChanged;
				foreach (KeyView keyView in _keyViews)
				{
					keyView.Dispose();
				}
				_keyViews.Clear();
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose, the finalizer has nothing left to do.
			GC.SuppressFinalize(this);
		}

		#endregion

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the Volume
		/// </summary>
		/// <value>The volume.</value>
		public IVolume3d Volume { get; private set; }

		/// <summary>
		/// Gets the key views
		/// </summary>
		/// <value>The key views.</value>
		public Collection<KeyView> KeyViews
		{
			get { return _keyViews; }
		}

		#endregion

		#region Methods

        /// <summary>
        /// Flag the specified viewContext.
        /// </summary>
        /// <param name="viewContext">The view context.</param>
        public void Flag(IViewContext viewContext)
        {
            Application.Current.Dispatcher.VerifyAccess();

            // Flag resolves the state from the given view context, not from the current selection.
            // If no clinical application owns a socket with that context, or its state is null,
            // nothing is flagged.
            IKeyViewState state = null;

            if (TryGetKeyViewState(viewContext, out state))
            {
                // GetKeyView may create and store a new key view here.
                KeyView keyView = GetKeyView(state);
                keyView.Flag(viewContext);
            }
        }

		internal void AddKeyView(IKeyViewState keyViewState, IImage image)
		{
			// Adds a key view with an image directly, without the reuse check that GetKeyView
			// applies.
			_keyViews.Add(new KeyView(keyViewState, Volume, image));
		}

		private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			bool forceAdd = false, forceModify = false, forceDelete = false;

			// The handler relies on the arguments being the custom event type, and it switches on
			// CustomAction rather than e.Action.
			var customEvt = e as CustomNotifyCollectionChangedEventArgs;

			switch (customEvt.CustomAction)
			{
				case CustomNotifyCollectionChangedAction.Clear:
					OnClearAnnotations();
					break;
				case CustomNotifyCollectionChangedAction.Add:
					foreach (Annotation annotation in e.NewItems)
					{
						// Temporary annotations are still passed to the key views, but they do not
						// force the add. For example, adding one temporary and one permanent
						// annotation still sets forceAdd.
						if (!annotation.Temporary)
						{
							forceAdd = true;
						}
						OnAddAnnotation(annotation);
					}
					break;
				case CustomNotifyCollectionChangedAction.Remove:
					foreach (Annotation annotation in e.OldItems)
					{
						if (!annotation.Temporary)
						{
							forceDelete = true;
						}
						OnRemoveAnnotation(annotation);
					}
					break;
				case CustomNotifyCollectionChangedAction.Replace:
					// A replace must swap exactly one annotation for one with the same Id.
					// Otherwise it is logged and skipped, and the dirty call below then gets all
					// flags false.
					if (e.OldItems.Count != 1 || e.NewItems.Count != 1 || !(e.OldItems[0] as Annotation).Id.Equals((e.NewItems[0] as Annotation).Id))
					{
						_Log.ErrorFormat(CultureInfo.InvariantCulture, "Bad arguments for replace annotation");
						break;
					}
					// same Id, different measures
					if ((e.OldItems[0] as Annotation).IsMarkedForDeletion == (e.NewItems[0] as Annotation).IsMarkedForDeletion)
					{
						// This is reached only when both versions carry the same deletion mark, so
						// a change of the mark alone is not passed to the key views. Modify is
						// forced if either version is permanent.
						if (!(e.OldItems[0] as Annotation).Temporary || !(e.NewItems[0] as Annotation).Temporary)
						{
							forceModify = true;
						}

						OnReplaceAnnotation(e.OldItems[0] as Annotation, e.NewItems[0] as Annotation);
					}
					break;
				default:
					break;
			}

			// Clear and any other action leave the study untouched. A skipped replace still calls
			// ForceWSDirty(false, false, false).
			ResetHistoricalAnnnotations(customEvt.CustomAction, forceAdd, forceModify, forceDelete);
		}

		private void ResetHistoricalAnnnotations(CustomNotifyCollectionChangedAction action, bool forceAdd, bool forceModify, bool forceDelete)
		{
			if (action == CustomNotifyCollectionChangedAction.Remove ||
				action == CustomNotifyCollectionChangedAction.Add ||
				action == CustomNotifyCollectionChangedAction.Replace)
			{
				Volume.Sequence.Study.ForceWSDirty(forceAdd, forceModify, forceDelete);
			}
		}

		private void OnClearAnnotations()
		{
			// The pairs are copied into a list first, so that removals made by the key views
			// cannot disturb the enumeration of their annotation collections.
			var pairs = _keyViews.SelectMany(keyView => keyView.Annotations, (keyView, an) => new { KeyView = keyView, Annotation = an }).ToList();
			foreach (var pair in pairs)
			{
				pair.KeyView.OnRemoveAnnotation(pair.Annotation);
			}
		}

		private void OnRemoveAnnotation(Annotation annotation)
		{
			// check if this annotation exists
			var pairs = _keyViews.SelectMany(keyView => keyView.Annotations, (keyView, an) => new { KeyView = keyView, Annotation = an }).Where(c => c.Annotation.Id.Equals(annotation.Id)).Select(c => new {c.KeyView, c.Annotation}).ToList();
			foreach (var pair in pairs)
			{
				pair.KeyView.OnRemoveAnnotation(pair.Annotation);
			}

		}

		private void OnAddAnnotation(Annotation annotation)
		{
			IKeyViewState newState = null;
			IViewContext viewContext = null;

			// An add depends on the current selection. If that is not a single view context on
			// this volume, the annotation joins no key view and only an error is logged.
			if (TryGetKeyViewState(out newState, out viewContext))
			{
				KeyView keyView = GetKeyView(newState);

				keyView.OnAddAnnotation(annotation, viewContext);
			}
		}

		/// <summary>
		/// Marks as annotation as deleted in the current key object set. All the other annotations are not touched
		/// The annotation will remain in the volumes Annotations/deleteList but will not be displayed.
		/// The client should call AnnotationDeleted on the presentation model to get a confirmation when the marked for deletion is rendered
		/// </summary>
		/// <param name="id"> The annotation to mark as deleted </param>
		public bool MarkAnnotationAsDeleted(Guid id)
		{
			// Deletion is refused when any key view holding this annotation is not itself marked
			// for deletion. If no key view holds it, the check passes.
			var pairs = _keyViews.SelectMany(keyView => keyView.Annotations, (keyView, an) => new { KeyView = keyView, Annotation = an }).Where(c => c.Annotation.Id.Equals(id)).Select(c => new { c.KeyView, c.Annotation }).ToList();
			if (pairs != null && pairs.Count > 0)
			{
				foreach (var pair in pairs)
				{
					if (!pair.KeyView.MarkedForDeletion)
					{
						return false;
					}
				}
			}

			if (Volume.Annotations.ContainsKey(id))
			{
				MarkAnnotationForDeletion(id, true);

				// Only the delete flag is forced dirty.
				Volume.Sequence.Study.ForceWSDirty(false, false, true);
				return true;
			}
			return false;
		}

		public bool MarkAnnotationAsUndeleted(Guid id, int frameId, string imageFrameIdentity)
		{
			// SingleOrDefault throws if more than one key view matches both the frame number and
			// the SOP instance UID.
			var keyView = _keyViews.Where(keyView => 
				frameId == keyView.ImageId.FrameNumber &&
				imageFrameIdentity == keyView.ImageId.SopInstanceUid).SingleOrDefault();

			// Undeleting happens only when the matching key view is not marked itself. It unmarks
			// the given Id and every annotation in that view, and returns true even if no mark
			// changed.
			if (keyView != null && !keyView.MarkedForDeletion)
			{
				MarkAnnotationForDeletion(id, false);

				foreach (var annotation in keyView.Annotations)
				{
					MarkAnnotationForDeletion(annotation.Id, false);
				}

				return true;
			}

			return false;
		}

		public bool MarkAnnotationForDeletion(Guid id, bool delete)
		{
			if (Volume.Annotations.ContainsKey(id))
			{
				// The entry is only replaced when the mark differs. The method returns false for
				// an unknown Id or an unchanged mark.
				if (Volume.Annotations[id].IsMarkedForDeletion != delete)
				{
					// The stored entry is swapped for a new instance returned by
					// Annotation.MarkAnnotationForDeletion.
					Volume.Annotations[id] = Annotation.MarkAnnotationForDeletion(Volume.Annotations[id], delete);
					return true;
				}
			}
			return false;
		}

		private void OnReplaceAnnotation(Annotation oldAnnotation, Annotation newAnnotation)
		{
			// Equal old and new versions need no work.
			if (oldAnnotation.Equals(newAnnotation))
			{
				return;
			}
			var pairs = _keyViews.SelectMany(keyView => keyView.Annotations, (keyView, an) => new { KeyView = keyView, Annotation = an })
				.Where(c => c.Annotation.Id.Equals(oldAnnotation.Id)).Select(c => new { c.KeyView, OldAnnotation = c.Annotation }).ToList();
				
			foreach (var pair in pairs)
			{
				pair.KeyView.OnReplaceAnnotation(pair.OldAnnotation, newAnnotation);
			}

			//now re-add annotation to appropriate key view
			IKeyViewState newState = null;
			IViewContext viewContext = null;
			if (TryGetKeyViewState(out newState, out viewContext))
			{
				KeyView keyView = GetKeyView(newState);
				// A key view that held the old version was already updated above, so adding again
				// would duplicate it. Otherwise the new version is also added to the key view of
				// the selected view.
				if (!(pairs.Any(pair => pair.KeyView == keyView)))
				{
					keyView.OnAddAnnotation(newAnnotation, viewContext);
				}
			}				
		}

        private KeyView GetKeyView(IKeyViewState currentState)
        {
            KeyView keyView;

            if (!TryFindKeyView(currentState, out keyView))
            {
                keyView = new KeyView(currentState, Volume);
                _keyViews.Add(keyView);
            }

            return keyView;
        }

        private bool TryGetKeyViewState(out IKeyViewState currentState, out IViewContext viewContext)
		{
            currentState = null;
            viewContext = null;

            // The selection must be exactly one item, and that item must be a view context.
            ReadOnlyObservableCollection<Selectable> selected = _studyContext.DisplayProtocol.ActiveStage.Selection.SelectedItems;

			if (selected.Count != 1 || !(selected[0] is IViewContext))
			{
				_Log.Error("Active view context is not available");
				return false;
			}

			viewContext = selected[0] as IViewContext;

			var contextCommon = viewContext as IContextCommon;

			// The volume is compared by reference. A context on another volume is logged with both
			// Ids and rejected.
			if (contextCommon == null || contextCommon.Volume3d.Value != Volume)
			{
				var wrongVolumeId = "";
				if (contextCommon != null)
				{
					wrongVolumeId = contextCommon.Volume3d.Value.Id;
				}
				_Log.ErrorFormat("Tried to change annotation on wrong volume. Change on volume {0}, active view volume {1}",
					 Volume.Id, wrongVolumeId);
				return false;
			}

			var activeViewContext = viewContext;

			// This finds the first clinical application that has a socket showing the active view
			// context.
			var ctxs =
				from app in _studyContext.DisplayProtocol.ClinicalApplications
				from socketgroup in app.SocketGroups
				from socket in socketgroup.Sockets
				where socket.ViewContext == activeViewContext
				select new
				{
					app,
				};

			IClinicalLogic activeApp = ctxs.Select(c => c.app).FirstOrDefault();

			if (activeApp == null)
			{
				_Log.Error("Active view context did not have clinical logic");
				return false;
			}
			currentState = activeApp.GetKeyViewState(viewContext);

			// A null state from the application also counts as failure.
			return currentState != null;
		}

		private bool TryGetKeyViewState(IViewContext viewContext, out IKeyViewState currentState)
		{
			currentState = null;

			// This is the same lookup as above, but without the selection and volume checks,
			// because the caller supplies the context.
			var ctxs =
				from app in _studyContext.DisplayProtocol.ClinicalApplications
				from socketgroup in app.SocketGroups
				from socket in socketgroup.Sockets
				where socket.ViewContext == viewContext
				select new
				{
					app,
				};

			IClinicalLogic activeApp = ctxs.Select(c => c.app).FirstOrDefault();

			if (activeApp == null)
			{
				_Log.Error("Active view context did not have clinical logic");
				return false;
			}

			currentState = activeApp.GetKeyViewState(viewContext);
			return currentState != null;
		}

        private bool TryFindKeyView(IKeyViewState currentState, out KeyView keyView)
        {
            // Only current-session key views are candidates, and the new state decides reuse. The
            // first match in insertion order wins.
            var keyViews = from oldKeyView in _keyViews
                           where oldKeyView.CurrentSession && currentState.CanReuse(oldKeyView.KeyViewState)
                           select oldKeyView;
            keyView = keyViews.FirstOrDefault();
            return keyView != null;
        }

		#endregion

		#region Private Data

		private StudyContext _studyContext;
		/// <summary>
		/// These key views are owned by this listener and are disposed in Dispose.
		/// </summary>
		private Collection<KeyView> _keyViews;
		private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(typeof(VolumeListener));

		#endregion
	}
}
