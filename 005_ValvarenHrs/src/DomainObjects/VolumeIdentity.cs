namespace Valvaren.Hrs.DomainObjects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents volume identity as a list of unique image identities. This implies that
    /// the set does not change based on LUTs or pan/zoom, but is defined in terms of its
    /// component images.
    /// </summary>
    public class VolumeIdentity : INotifyPropertyChanged
    {
        /// <summary>
        /// A strongly typed snapshot of the class on which comparing is performed
        /// </summary>
        [DataContract(Name = "VolumeIdentityState", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
        public class State : IExtensibleDataObject, IEquatable<State>
        {
            /// <summary>
            /// An image set that represents volume identity as a list of unique image identities. 
            /// </summary>
            [DataMember(Name = "ImageSet")]
            private readonly HashSet<ImageId> _imageSet;

            /// <summary>
            /// Holds a hash code generated for this instance.
            /// </summary>
            private int _hashCode;

            /// <summary>
            /// Initializes a new instance of the <see cref="State"/> class 
            /// based on the specified sequence of image identities.
            /// </summary>
            /// <param name="imageSet">Image set to create state with.</param>
            public State(IEnumerable<ImageId> imageSet)
            {
                // This copies the sequence into a new set. Duplicate ids collapse, and later
                // changes to the source do not affect this snapshot. A null sequence throws.
                _imageSet = new HashSet<ImageId>(imageSet);
            }

            /// <summary>
            /// Returns a value indicating whether this object matches the other object.
            /// </summary>
            /// <param name="volumeIdentity">Object being compared.</param>
            /// <returns>A value indicating whether this object matches the other object.</returns>
            public bool Match(VolumeIdentity volumeIdentity)
            {
                // A missing volume identity, or one without an image set, never matches.
                if (volumeIdentity == null || volumeIdentity.ImageSet == null)
                {
                    return false;
                }

                // This is a subset test, not equality. A snapshot of {a, b} matches a volume with
                // {a, b, c}, but not one with {a} only. Reading ImageSet may rebuild the other
                // identity's set from its volume.
                return ImageSet.IsSubsetOf(volumeIdentity.ImageSet);
            }

            /// <summary>
            /// Returns a value indicating whether this object matches the other object.
            /// </summary>
            /// <param name="volumeIdentityState">Volume Identity state object being compared.</param>
            /// <returns>A value indicating whether this object matches the other object.</returns>
            public bool Match(State volumeIdentityState)
            {
                if (volumeIdentityState == null)
                {
                    return false;
                }

                // The test is one-way, so A.Match(B) being true does not imply B.Match(A).
                return ImageSet.IsSubsetOf(volumeIdentityState.ImageSet);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <returns>A 32-bit hash code</returns>
            public override int GetHashCode()
            {
                // The hash is computed once and cached; _imageSet is readonly and never changed
                // here. Zero means "not yet computed", so a state whose hash comes out as zero is
                // recomputed on every call.
                if (_hashCode == 0)
                {
                    _hashCode = _imageSet
                        .Aggregate(0, (rhash, value) => unchecked(rhash + value.GetHashCode()));
                }

                return _hashCode;
            }

            /// <summary>
            /// Returns a value indicating whether the other object is equal to this object.
            /// Note that this comparison is order-insensitive.
            /// </summary>
            /// <param name="obj">Other object being compared</param>
            /// <returns>A value indicating whether the other object is equal to this object.</returns>
            public override bool Equals(object obj)
            {
                // The as cast yields null for null or for any other type, so those compare
                // unequal.
                return Equals(obj as State);
            }

            /// <summary>
            /// Returns a value indicating whether the other object is equal to this object.
            /// </summary>
            /// <param name="other">Other object being compared</param>
            /// <returns>A value indicating whether the other object is equal to this object.</returns>
            public bool Equals(State other)
            {
                if (other == null)
                {
                    return false;
                }

                // Unlike Match, this needs both sets to hold the same ids; order does not matter.
                return _imageSet.SetEquals(other._imageSet);
            }

            /// <summary>
            /// An image set that represents volume identity as a list of unique image identities. 
            /// </summary>
            private HashSet<ImageId> ImageSet
            {
                get { return _imageSet; }
            }

            /// <summary>
            /// Gets or sets the extension data that has been deserialized
            /// but is unrecognized. Enables older code to continue reading and
            /// rewriting data in a forward-compatible way.
            /// </summary>
            public ExtensionDataObject ExtensionData
            {
                get;
                set;
            }
        }

        /// <summary>
        /// 3D volume that an identity is created for.
        /// </summary>
        private readonly IVolume3d _volume;

        /// <summary>
        /// Specifies whether a underlying image set needs to be recreated.
        /// </summary>
        private bool _invalid;

        /// <summary>
        /// An image set that represents volume identity as a list of unique image identities. 
        /// </summary>
        private HashSet<ImageId> _imageSet;

        /// <summary>
        /// WeakPropertyChangedEventListeners that is used to detect property change events,
        /// which could possibly mean change of volume identity too.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _volumePropertyChangeListener =
            new WeakPropertyChangedEventListeners();

        /// <summary>
        /// Event handler for <see cref="_volumePropertyChangeListener"/> to invalidate volume identity
        /// if a volume has changed.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _handler;

        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeIdentity"/> class for a volume.
        /// </summary>
        /// <param name="volume">Volume to generate an identity for.</param>
        public VolumeIdentity(IVolume3d volume)
        {
            _volume = volume;
            // No images are read during construction; the first read of ImageSet builds the set.
            _invalid = true;
            // The same delegate instance is kept for as long as this object exists and is what
            // gets registered with the listener.
            _handler = VolumePropertyChanged;
            _volumePropertyChangeListener.AddListener(_volume, _handler);
        }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        public IVolume3d Volume
        {
            get { return _volume; }
        }

        /// <summary>
        /// Responds to volume PropertyChanged events.
        /// </summary>
        /// <param name="sender">Source of the change event.</param>
        /// <param name="e">Event args naming the changed property.</param>
        private void VolumePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named exactly "Identity" affects the identity; other volume property
            // changes are ignored.
            if (e.PropertyName == @"Identity")
            {
                // The set is invalidated before the event is raised. Handlers that call
                // GetStateSnapshot then see the rebuilt set, not the stale one.
                Invalidate();
                // There is no State property; listeners get the new value by calling
                // GetStateSnapshot.
                OnPropertyChanged(@"State");
            }
        }

        /// <summary>
        /// Gets state snapshot for the volume identity.
        /// </summary>
        public State GetStateSnapshot()
        {
            // Each call returns a separate copy. Later invalidation or rebuilding does not alter a
            // snapshot already handed out.
            return new State(ImageSet);
        }

        /// <summary>
        /// Invalidates underlying image set, so it will be regenerated next time a volume identity property
        /// is accessed.
        /// </summary>
        public void Invalidate()
        {
            // This only marks the set stale and raises no event; the rebuild happens on the next
            // read of ImageSet.
            _invalid = true;
        }

        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        private void OnPropertyChanged(string what)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(what));
        }

        /// <summary>
        /// Event property used for INotifyPropertyChanged implementation.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An image set that represents volume identity as a list of unique image identities. 
        /// </summary>
        private HashSet<ImageId> ImageSet
        {
            get
            {
                if (_invalid)
                {
                    // The set is rebuilt from the volume's current images, and images that share
                    // an id count once.
                    _imageSet = new HashSet<ImageId>(_volume.Images.Select(image => image.Id));
                    // The flag is cleared only after the set is built. If reading the images
                    // throws, the identity stays invalid and the next access retries.
                    _invalid = false;
                }

                return _imageSet;
            }
        }
    }
}
