/*
 * Keeps one StudyListener per study in a StudyContext and sends key-view requests to the volume
 * listener that owns the volume or annotation involved. The constructor builds listeners for the
 * studies already present. It then follows the Studies collection, adding listeners for new
 * studies and disposing those for removed ones. FlagImage and the two single-annotation methods
 * search across every study's volume listeners, while MarkAllAnnotationsForDeletion works on one
 * study picked by id. Public entry points first check that they run on the WPF application
 * dispatcher thread.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.PresentationModel;
using log4net;

namespace Valvaren.Hrs.UILogic.KeyViewController
{
    /// <summary>
    /// Tracks a <see cref="StudyContext"/>'s studies' volume's keyViews
    /// </summary>
    public class StudyContextKeyViewListener : IDisposable
    {
   
        /// <summary>
        /// Dispose(false) does nothing in this class, so finalization releases no subscriptions or
        /// listeners; only an explicit Dispose call does.
        /// </summary>
        ~StudyContextKeyViewListener()
        {
            Dispose(false);
        }

        public StudyContextKeyViewListener(StudyContext studyContext)
        {
             // VerifyAccess throws InvalidOperationException off the dispatcher thread, so the
             // listener has to be built on the UI thread.
             System.Windows.Application.Current.Dispatcher.VerifyAccess();
            StudyContext = studyContext;
            _studyListeners = new Collection<StudyListener>();
            foreach (var study in StudyContext.Studies)
            {
                _studyListeners.Add(new StudyListener(study, studyContext));
            }

            // Studies present now are covered by the loop above; later changes arrive only through
            // StudiesCollectionChanged.
            StudyContext.Studies.CollectionChanged += StudiesCollectionChanged;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                System.Windows.Application.Current.Dispatcher.VerifyAccess();
                StudyContext.Studies.CollectionChanged -= StudiesCollectionChanged;
                foreach (var listener in _studyListeners)
                {
                    listener.Dispose();
                }

                _studyListeners.Clear();
                StudyContext = null;
            }
        }

        /// <summary>
        /// Flags the image used for this view context
        /// </summary>
        /// <param name="viewContext">
        /// View context that was the caller
        /// </param>
        public void FlagImage(IViewContext viewContext)
        {
             System.Windows.Application.Current.Dispatcher.VerifyAccess();
            // The cast throws InvalidCastException if the view context does not implement
            // IContextCommon.
            var volume = ((IContextCommon)viewContext).Volume3d.Value;
            // Flattens every study's volume listeners and keeps the one whose Volume equals the
            // view's volume. SingleOrDefault gives null when none match, which is logged below,
            // and throws if two listeners hold that volume.
            var volumeListener = _studyListeners.SelectMany(sl => sl.VolumeListeners,
                    (sl, vl) => new { sl, vl })
                .Where(c => c.vl.Volume == volume)
                .Select(c => c.vl).SingleOrDefault();
            if (volumeListener == null)
            {
                _Log.Error("Could not find volume for view context");
                return;
            }
            volumeListener.Flag(viewContext);
        }

        /// <summary>
        /// Indicates if the annotation was successfully marked for deletion
        /// </summary>
        /// <param name="annotationId"> id of the annotation to be deleted</param>
        /// <returns></returns>
        public bool MarkAnnotationAsDeleted(Guid annotationId)
        {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            // The owning volume is the one whose Annotations dictionary contains the id. With
            // none, the method logs and returns false.
            var volumeListener = _studyListeners.SelectMany(sl => sl.VolumeListeners,
                    (sl, vl) => new { sl, vl })
                .Where(c => c.vl.Volume.Annotations.ContainsKey(annotationId))
                .Select(c => c.vl).SingleOrDefault();
            if (volumeListener == null)
            {
                _Log.Error("Could not find volume for DeleteAnnotation");
                return false;
            }
            return volumeListener.MarkAnnotationAsDeleted(annotationId);
        }

        public bool MarkAnnotationAsUndeleted(Guid annotationId, int frameId, String imageFrameIdentity)
        {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            // Uses the same lookup as MarkAnnotationAsDeleted, so the annotation must still be in
            // some volume's Annotations to be restored.
            var volumeListener = _studyListeners.SelectMany(sl => sl.VolumeListeners,
                    (sl, vl) => new { sl, vl })
                .Where(c => c.vl.Volume.Annotations.ContainsKey(annotationId))
                .Select(c => c.vl).SingleOrDefault();
            if (volumeListener == null)
            {
                _Log.Error("Could not find volume for DeleteAnnotation");
                return false;
            }
            return volumeListener.MarkAnnotationAsUndeleted(annotationId,frameId, imageFrameIdentity);
        }

        public void MarkAllAnnotationsForDeletion(long studyId, bool isDelete)
        {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            // An unknown study id makes the method do nothing.
            var studyListener = _studyListeners
                .Where(sl => sl.Study.Id == studyId).SingleOrDefault();
            // Set once any call reports wasTempAnnotation and that annotation is no longer
            // Temporary afterwards; once true, later annotations are not checked.
            bool needsSynched = false;
            if (studyListener != null)
            {
                foreach (var volumeListener in studyListener.VolumeListeners)
                {
                    // The keys are copied so the loop walks a fixed list even if marking changes
                    // the Annotations dictionary, whose live key enumerator would then throw.
                    var annotationIds = volumeListener.Volume.Annotations.Keys.ToList();
                    foreach (var annId in annotationIds)
                    {
                        bool wasTempAnnotation = volumeListener.MarkAnnotationForDeletion(annId, isDelete);

                        if (!needsSynched)
                        {
                            if (wasTempAnnotation && !volumeListener.Volume.Annotations[annId].Temporary)
                                needsSynched = true;
                        }
                    }
                }

                // ForceWSDirty runs at most once, after all volumes, and only when deleting. For
                // example, deleting a study whose single annotation returns true and is then not
                // Temporary calls it once; the same with isDelete false never calls it.
                if (isDelete)
                {
                    if (needsSynched)
                    {
                        studyListener.Study.ForceWSDirty(false, false, true);
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public StudyContext StudyContext {get; private set;}

        private void StudiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A reset carries no old items, so listeners for studies no longer present go here.
                foreach (var staleListener in _studyListeners
                    .Where(sl => !StudyContext.Studies.Any(s => s == sl.Study)).ToList())
                {
                    // The stale listeners were copied with ToList, because removing from
                    // _studyListeners while the query still enumerates it would throw.
                    _studyListeners.Remove(staleListener);
                    staleListener.Dispose();
                }
            }
            // NewItems or OldItems is null for actions that carry none, such as Remove having no
            // NewItems. _EmptyList turns those into empty loops. Null entries and studies already
            // tracked are skipped.
            foreach (IStudy study in e.NewItems ?? _EmptyList)
            {
                if (study != null && !_studyListeners.Any(sl => sl.Study == study))
                    _studyListeners.Add(new StudyListener(study, StudyContext));
            }
            foreach (IStudy study in e.OldItems ?? _EmptyList)
            {
                var studyListeners = _studyListeners.Where(sl => sl.Study == study).ToList();
                if (studyListeners.Count != 1)
                {
                    _Log.WarnFormat("Expected 1 study listener corresponding to study {0}. Found {1}, removing all",
                                    study.Id,
                                    studyListeners.Count);
                }

                // Every listener found for the removed study is disposed, even when the count is
                // not exactly one.
                foreach (var studyListener in studyListeners)
                {
                    _studyListeners.Remove(studyListener);
                    studyListener.Dispose();
                }
            }
        }
        private Collection<StudyListener> _studyListeners;

        private static readonly System.Collections.IList _EmptyList = new System.Collections.Generic.List<object>();
        private static readonly ILog _Log = LogManager.GetLogger(typeof(StudyContextKeyViewListener));
    }
}
