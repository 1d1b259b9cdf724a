/*
 * Watches every volume in one study's sequences, keeping a VolumeListener per volume, and rebuilds
 * key views from the study's derived images. Each derived image is matched to an existing key view
 * by image id, or treated as an orphan and marked for deletion. Failing both, its stored volume
 * identity is deserialized and compared with each volume's identity. An image whose identity
 * matches no volume yet is parked and retried when a volume is added or a volume identity's State
 * changes. Dispose removes the event subscriptions and disposes the volume listeners.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.PresentationModel;
using log4net;

namespace Valvaren.Hrs.UILogic.KeyViewController
{
    /// <summary>
    /// Listens to all the volumes in a study, and creates <see cref="VolumeListener"/> for each of them
    /// </summary>
    internal class StudyListener : IDisposable
    {
        ~StudyListener()
        {
            Dispose(false);
        }

        public StudyListener(IStudy study, StudyContext studyContext)
        {
            System.Windows.Application.Current.Dispatcher.VerifyAccess();
            StudyContext = studyContext;
            Study = study;

            // The cast to INotifyCollectionChanged below throws InvalidCastException unless the
            // sequence returned here implements that interface.
            _volumes = GetVolumeCollection();            
            _volumeListeners = new Dictionary<IVolume3d, VolumeListener>();
            foreach (var volume in _volumes)
            {
                _volumeListeners.Add(volume, new VolumeListener(volume, StudyContext));
                // Each identity is watched so that a later State change can match parked derived
                // images to this volume.
                volume.VolumeIdentity.PropertyChanged += VolumeIdentityPropertyChanged;
            }

            ((INotifyCollectionChanged)_volumes).CollectionChanged += VolumesCollectionChanged;

            Study.PropertyChanged += Study_PropertyChanged;

            // The parked list must exist before ProcessDerivedImages runs, since that may add to
            // it.
            _unmatchedDerivedViews = new Collection<DerivedView>();

            if (Study.DerivedSequence != null)
            {
                // Images already in the derived sequence are handled now; Study_PropertyChanged
                // covers a sequence assigned later.
                ProcessDerivedImages(Study.DerivedSequence.Images);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                System.Windows.Application.Current.Dispatcher.VerifyAccess();
                ((INotifyCollectionChanged) _volumes).CollectionChanged -= VolumesCollectionChanged;
                _volumes = null;
                Study.PropertyChanged -= Study_PropertyChanged;
                if (Study.DerivedSequence != null)
                {
                    Study.DerivedSequence.Images.CollectionChanged -= ImagesCollectionChanged;
                }

                // The dictionary keys hold every volume subscribed to, in the constructor or in
                // VolumesCollectionChanged, so each subscription is removed here.
                foreach (var pair in _volumeListeners)
                {
                    pair.Key.VolumeIdentity.PropertyChanged -= VolumeIdentityPropertyChanged;
                    pair.Value.Dispose();
                }

                _volumeListeners.Clear();
                Study = null;
                StudyContext = null;
                _unmatchedDerivedViews.Clear();
            }
        }

        internal IEnumerable<VolumeListener> VolumeListeners
        {
            get
            {
                return _volumeListeners.Values;
            }
        }

        private void ProcessDerivedImages(ObservableCollection<IImage> images)
        {
            foreach (var image in images)
            {
                ProcessDerivedImage(image);
            }
            // Existing images are processed once above; only later additions come through
            // ImagesCollectionChanged.
            images.CollectionChanged += ImagesCollectionChanged;
        }

        private void ProcessDerivedImage(IImage image)
        {
            // First case: a key view already refers to this image. If that key view is marked for
            // deletion the image is marked too. A failed mark is only logged, and the key view
            // still receives the image.
            var retVal = KeyViews.FirstOrDefault(kv => kv.ImageId.Equals(image.Id));
            if (retVal != null)
            {
                if (retVal.MarkedForDeletion && !image.MarkImageForDeletion(true))
                {
                    _Log.ErrorFormat("Failed to mark deleted image {0} for deletion", image.Id);
                }
                retVal.OnDerivedImageAvailable(image);
                return;
            }

            //If we did not find a keyview, we need to check if we have an orphan. this could be the case if
            //the kv metadata was lost on derived image creation

            if (KeyViews.Any(kv => kv.OrphanIds.Contains(image.Id)))
            {
                // Second case: the id is among some key view's OrphanIds. The image is marked for
                // deletion and its id is removed from every key view's OrphanIds, so later passes
                // no longer see it as an orphan.
                if (!image.MarkImageForDeletion(true))
                {
                    _Log.ErrorFormat("Failed to mark orphaned image {0} for deletion", image.Id);
                }

                foreach (var kv in KeyViews.Where(kv => kv.OrphanIds.Contains(image.Id)))
                {
                    kv.OrphanIds.Remove(image.Id);
                }
                return;
            }

            byte[] data;
            // Third case: with no key view linked, the image must carry a serialized
            // VolumeIdentity.State; without that attribute it is dropped after logging.
            if (!image.TryGetDicomAttribute(DicomAttributeType.VolumeImageIds, out data))
            {
                _Log.ErrorFormat("Expected Dicom attribute VolumeImageIds on derived image {0}; not found", image.Id);
                return;
            }

            var serializer = new DataContractSerializer(typeof(VolumeIdentity.State));
            var ms = new MemoryStream(data);
            VolumeIdentity.State volumeIdentityState = null;

            try
            {
                // A payload that cannot be read as VolumeIdentity.State is logged with its
                // exception, and the image is skipped rather than parked.
                volumeIdentityState = (VolumeIdentity.State) serializer.ReadObject(ms);
            }
            catch (Exception e)
            {
                _Log.ErrorFormat("Failed to load volume identity for image {0}", image.Id);
                _Log.Error(e);
                return;
            }

            bool isfound = false;
            // Only the first volume whose identity matches gets the key view; the break stops
            // further matches.
            foreach (var pair in _volumeListeners)
            {
                if (volumeIdentityState.Match(pair.Key.VolumeIdentity))
                {
                    CreateDerivedKeyView(image, pair.Value);
                    isfound = true;
                    break;
                }
            }

            if (!isfound)
            {
                // The decoded state is kept with the image, so MatchDerivedViews can compare it
                // without reading the attribute again.
                _unmatchedDerivedViews.Add(new DerivedView{Image = image, VolumeIdentityState = volumeIdentityState});
            }

        }

        public StudyContext StudyContext {get; private set;}

        public IStudy Study { get; private set; }

        internal IEnumerable<KeyView> KeyViews
        {
            get
            {
                // The query is re-evaluated on each enumeration, so callers see key views added
                // since the previous call.
                return _volumeListeners.Values.SelectMany(vl => vl.KeyViews);
            }
        }

        private void VolumesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (IVolume3d volume in e.NewItems ?? _EmptyList)
            {
                // A volume already in the dictionary is skipped so its identity is not subscribed
                // twice. A new volume is tried at once against the parked derived images.
                if (volume != null && !_volumeListeners.ContainsKey(volume))
                {
                    var vl = new VolumeListener(volume, StudyContext);
                    _volumeListeners.Add(volume, vl);
                    volume.VolumeIdentity.PropertyChanged += VolumeIdentityPropertyChanged;
                    MatchDerivedViews(volume, vl);
                }
            }
        }

        private void VolumeIdentityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var id = sender as VolumeIdentity;
            // Only a change to State triggers matching; other identity property changes are
            // ignored.
            if (e.PropertyName == "State")
            {
                var volume = id.Volume;
                MatchDerivedViews(volume, _volumeListeners[volume]);
            }
        }

        private void MatchDerivedViews(IVolume3d volume, VolumeListener volumeListener)
        {
            // ToList takes the matches first, because removing from _unmatchedDerivedViews while
            // the Where still enumerates it would throw.
            var matched = _unmatchedDerivedViews.Where(view => view.VolumeIdentityState.Match(volume.VolumeIdentity)).ToList();
            foreach (var view in matched)
            {
                _unmatchedDerivedViews.Remove(view);
                CreateDerivedKeyView(view.Image, volumeListener);
            }
        }

        private void ImagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (IImage derivedImage in e.NewItems ?? _EmptyList)
            {
                ProcessDerivedImage(derivedImage);
            }
        }

        void Study_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A newly assigned derived sequence has its current images processed and its later
            // additions followed.
            if (e.PropertyName == "DerivedSequence" && Study.DerivedSequence != null)
            {
                ProcessDerivedImages(Study.DerivedSequence.Images);
            }
        }

        private static void CreateDerivedKeyView(IImage image, VolumeListener volumeListener)
        {
            byte[] keyViewState;
            // A missing KeyViewState attribute is logged. A failed TryDeserialize adds nothing and
            // logs nothing here.
            if (!image.TryGetDicomAttribute(DicomAttributeType.KeyViewState, out keyViewState))
            {
                _Log.ErrorFormat("Expected Dicom attribute KeyViewState on derived image {0}; not found", image.Id);
                return;
            }
            var serializer = new KeyViewSerializer();
            IKeyViewState kvs;
            if (serializer.TryDeserialize(keyViewState, image.Id, out kvs))
            {
                volumeListener.AddKeyView(kvs, image);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private IEnumerable<IVolume3d> _volumes;

        Dictionary<IVolume3d, VolumeListener> _volumeListeners; 

        Collection<DerivedView> _unmatchedDerivedViews;

        private class DerivedView
        {
            public IImage Image { get; set; }
            public VolumeIdentity.State VolumeIdentityState { get; set; }
        }

        private static readonly IList _EmptyList = new List<object>();
        private static readonly ILog _Log = LogManager.GetLogger(typeof(StudyListener));

        private IEnumerable<IVolume3d> GetVolumeCollection()
        {
            // Flattens each sequence's Volumes into one sequence of every volume in the study.
            var query = from volume in
                            from sequence in Study.Sequences
                            from volume in sequence.Volumes
                            select volume
                        select volume;
            return query;
        }
    }
}
