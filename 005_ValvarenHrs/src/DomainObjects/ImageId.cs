using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// An identifier for a specific image in a potential cine image.
    /// </summary>
    [DataContract(Name = "ImageId", Namespace = DomainNamespace.Namespace)]
    public sealed class ImageId : IExtensibleDataObject, IComparable<ImageId>
    {
        /// <summary>
        /// The number of the image in a cine.
        /// </summary>
        /// <remarks>
        /// This will be zero for a still image.
        /// </remarks>
        [DataMember(IsRequired = true, Name = "FrameNumber")]
        private int _frameNumber;

        /// <summary>
        /// The SOP instance UID of the image.
        /// </summary>
        [DataMember(IsRequired = true, Name = "SopInstanceUid")]
        private string _sopInstanceUid;

        /// <summary>
        /// The cached hash code. If zero then the hash code has not been calculated.
        /// </summary>
        private int _hashCode;

        /// <summary>
        /// The _extension data.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// This interface and data member are required by data contract attributes for serialization
        /// Gets or sets the _extension data.
        /// </summary>
        /// <value>The _extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members the contract does not know, so a round trip through the data contract
            // serializer keeps them.
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        /// <summary>
        /// Initializes a new instance of the ImageId class.
        /// </summary>
        public ImageId(int frameNumber, String sopInstanceUid)
        {
            // Both fields are assigned only here and by deserialization, which is what lets
            // GetHashCode cache its result. Deserialization does not run this constructor, and
            // _hashCode is not a data member, so a deserialized instance starts with no cached
            // hash.
            _frameNumber = frameNumber;
            _sopInstanceUid = sopInstanceUid;
        }

        /// <summary>
        /// Override the original object equality method to test equality by value instead of by reference
        /// </summary>
        /// <param name="obj">the other object to compare against</param>
        /// <returns>true if the other object equals the given one, false otherwise</returns>
        public override bool Equals(object obj)
        {
            ImageId imageId = obj as ImageId;
            if (imageId == null)
            {
                return false;
            }

            return Equals(imageId);
        }

        /// <summary>
        /// Determines whether the specified ImageId is equal to the current ImageId.
        /// </summary>
        /// <param name="id">The ImageId to compare with the current ImageId.</param>
        /// <returns>true if the specified ImageId is equal to the current
        /// ImageId; otherwise, false.</returns>
        public bool Equals(ImageId id)
        {
            // The cast to object compares references, so this test does not call back into the
            // overloaded == operator.
            if ((object)id == null)
            {
                return false;
            }

            // string.Equals here is ordinal and case-sensitive.
            return FrameNumber.Equals(id.FrameNumber) && string.Equals(SopInstanceUid, id.SopInstanceUid);
        }

        /// <summary>
        /// Override the original hash code method to hash the object value instead of its identity
        /// </summary>
        /// <returns>a hash code based on the object value</returns>
        public override int GetHashCode()
        {
            // Zero means "not yet computed". If the sum itself comes out as zero, the work is
            // redone on each call and gives the same value each time.
            if (_hashCode == default(int))
            {
                _hashCode = 11;

                // A null UID adds nothing. Example: frame 2 with a null UID hashes to 11 + 17 * 2
                // = 45, since Int32.GetHashCode returns the value itself.
                if (this._sopInstanceUid != null)
                {
                    _hashCode += (13) * this._sopInstanceUid.GetHashCode();
                }

                _hashCode += (17) * this._frameNumber.GetHashCode();
            }

            return _hashCode;
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="ImageId"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents the current <see cref="ImageId"/>.
        /// </returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every machine. The UID comes before the
            // frame here, the reverse of the sort order.
            return string.Format(
                CultureInfo.InvariantCulture,
                "ImageId({0}, {1})",
                _sopInstanceUid,
                _frameNumber);
        }

        /// <summary>
        /// Compares the image id with another one, implements IComparable interface
        /// The ordering priority of an ImageId is <see cref="FrameNumber"/>, <see cref="SopInstanceUid"/>.
        /// </summary>
        /// <param name="other">another image id to compare with</param>
        /// <returns>negative value if the current is before the passed one in the comparison order, zero if they are the same one,
        /// positive value if the current is after the passed one in the comparison order</returns>
        public int CompareTo(ImageId other)
        {
            // Goes through the overloaded ==, which handles a null argument without recursion.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // The frame number decides first, so (1, "b") sorts before (2, "a"). With ordinal
            // comparison a null UID sorts before any non-null one.
            if (this.FrameNumber == other.FrameNumber)
            {
                // Same frame number, so sort by SopInstanceUid.
                return string.Compare(SopInstanceUid, other.SopInstanceUid, StringComparison.Ordinal);
            }
            else
            {
                return this.FrameNumber - other.FrameNumber;
            }
        }

        /// <summary>
        /// Checks if one ImageId instance equals another
        /// </summary>
        /// <param name="first">first ImageId instance to be compared</param>
        /// <param name="second">second ImageId instance to be compared</param>
        /// <returns>true if the instances have the same attributes values</returns>
        public static bool operator ==(ImageId first, ImageId second)
        {
            // Covers both sides null as well as the same instance. After this, at most one side is
            // null, and Equals handles a null second argument.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if ((object)first == null)
            {
                return false;
            }

            return first.Equals(second);
        }

        /// <summary>
        /// Checks if one ImageId instance does not equal another
        /// </summary>
        /// <param name="first">first ImageId instance to be compared</param>
        /// <param name="second">second ImageId instance to be compared</param>
        /// <returns>true if the instances do not have the same attributes values</returns>
        public static bool operator !=(ImageId first, ImageId second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Tests whether the first image id is the one before than the second one.
        /// </summary>
        /// <param name="first">first image id to test against</param>
        /// <param name="second">second image id to test with</param>
        /// <returns>true if the first image id is the one before than the second one, false otherwise</returns>
        public static bool operator <(ImageId first, ImageId second)
        {
            // A null first operand throws NullReferenceException here. A null second operand
            // throws ArgumentNullException from CompareTo.
            return first.CompareTo(second) < 0;
        }

        /// <summary>
        /// Tests whether the first image id is the one after than the second one.
        /// </summary>
        /// <param name="first">first image id to test against</param>
        /// <param name="second">second image id to test with</param>
        /// <returns>true if the first image id is the one after than the second one, false otherwise</returns>
        public static bool operator >(ImageId first, ImageId second)
        {
            // Same null behaviour as operator <.
            return first.CompareTo(second) > 0;
        }

        /// <summary>
        /// Gets the property FrameNumber.
        /// The number of the frame in a cine of images.
        /// </summary>
        public int FrameNumber
        {
            get
            {
                return _frameNumber;
            }
        }

        /// <summary>
        /// Gets the property SopInstanceUid.
        /// </summary>
        public String SopInstanceUid
        {
            get
            {
                return _sopInstanceUid;
            }
        }
    }
}
