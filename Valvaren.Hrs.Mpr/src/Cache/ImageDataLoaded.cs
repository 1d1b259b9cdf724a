/*
 * Tracks whether an image's pixel data can currently be obtained, and exposes the answer as a
 * derived flag. The constructor probes the image once and stores the result in a writable primary
 * state, which is the cache's only input. It also subscribes to the image's property changes, so
 * that an "ImageData" change probes again and writes the new result. Static helpers build states
 * over collections: one instance per image, combined to true only when every image reports loaded.
 * A variant checks just four representative images of a sorted stack.
 */
namespace Valvaren.Hrs.Mpr.Cache
{
    using System;
    using System.Linq;

    using Framework.Cache;
    using Framework.Tools;
    using DomainObjects;

    using Tools.CollectionTools;
    using Tools.Linq;

    public class ImageDataLoaded : SimpleDerivedStateCache<bool>
    {
        /// <summary>
        /// This holds the subscription to the image's property changes made in the constructor.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners;
        private readonly EventHandler<System.ComponentModel.PropertyChangedEventArgs> _imagePropertyChangedHandler;

        private readonly IImage _image;
        private readonly IReadWriteState<bool> _imageDataLoaded; 

        public ImageDataLoaded(IImage image)
        {
            image.CheckNotNull("image");

            _propertyChangedListeners = new WeakPropertyChangedEventListeners();

            _image = image;

            // The state is seeded with a probe at construction, so the first read is right before
            // any change event arrives.
            _imageDataLoaded = new CachedPrimaryState<bool>(new PrimaryState<bool>(HasImageData(_image)));

            _imagePropertyChangedHandler = OnImagePropertyChanged;
            _propertyChangedListeners.AddListener(_image, _imagePropertyChangedHandler);

            // Only this writable state is an input, so changes to the image reach the cache solely
            // through OnImagePropertyChanged writing it.
            AcceptInput("ImageDataLoaded", _imageDataLoaded);
        }

        public static IInvalidatingReadOnlyState<bool> CreateRepresentativeMGImagesDataLoadedState(IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirectionState)
        {
            return CreateAllImageDataLoadedState(CreateRepresentativeMGImagesSubsetState(imagesSortedInViewDirectionState));
        }

        /// <summary>
        /// Picks the images at indices 0, 1, Count/2 and Count-1; with 10 images that is 0, 1, 5
        /// and 9. Collections of fewer than 4 are marked invalid first, which keeps these indices
        /// in range. With exactly 4 images the picks are 0, 1, 2 and 3.
        /// </summary>
        internal static IInvalidatingReadOnlyState<ImmutableCollection<IImage>> CreateRepresentativeMGImagesSubsetState(IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirectionState)
        {
            return
                imagesSortedInViewDirectionState
                .InvalidWhen(o => o.Count < 4)
                .Derived(volumeImageCollection => ImmutableCollection.Create(volumeImageCollection[0],        // near
                                                                              volumeImageCollection[1],
                                                                              volumeImageCollection[volumeImageCollection.Count / 2],    // middle
                                                                              volumeImageCollection[volumeImageCollection.Count - 1]))      // far
                .FirstValidValue();
        }

        /// <summary>
        /// Wraps each image in its own ImageDataLoaded and combines them with an aggregate that is
        /// true only when all values are true. Join then flattens the resulting state of a state
        /// into one state. A fresh set of instances is built whenever the collection changes. An
        /// empty collection gives true, because All is true over no values.
        /// </summary>
        internal static IInvalidatingReadOnlyState<bool> CreateAllImageDataLoadedState(IReadOnlyState<ImmutableCollection<IImage>> volumeImageCollectionState)
        {
            var imageDataLoadedCollection =
                volumeImageCollectionState
                    .Derived(imageCollection => ImmutableCollection.Create(imageCollection.Select(image => (IReadOnlyState<bool>)new ImageDataLoaded(image))));


            var allImageDataLoadedCollection =
                imageDataLoadedCollection
                    .Derived(all => AggregateDerivedState.Create<bool, bool>(all, values => values.All(o => o)));

            return allImageDataLoadedCollection.Join();
        }


        protected override bool DoComputation()
        {
            return _imageDataLoaded.Value;
        }

        private static bool HasImageData(IImage image)
        {
            DomainObjects.IP.IImageData imageData;
            // Only whether the data could be obtained matters, so the data is released at once.
            bool hasImageData = image.TryGetImageDataAndLock(out imageData);
            // When the try fails and imageData is null, the cast also yields null, so nothing is
            // disposed and only the try's result is returned.
            var disposable = imageData as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            return hasImageData;
        }

        private void OnImagePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored. Writing the primary state is what makes the
            // cache recompute.
            if (e.PropertyName == "ImageData")
            {
                _imageDataLoaded.Value = HasImageData(_image);
            }
        }
    }
}
