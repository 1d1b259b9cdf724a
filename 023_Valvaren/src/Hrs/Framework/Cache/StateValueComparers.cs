using System;
using System.Collections;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.Cache
{

    /// <summary>
    /// Shared singleton comparer for checking equality of frames of reference by ID.
    /// </summary>
    public class FrameOfReferenceStateEqualityComparer : StateValueEqualityComparerBase<IFrameOfReference>
    {
        #region private variables
        /// <summary>
        /// the static singleton instance
        /// </summary>
        private static FrameOfReferenceStateEqualityComparer _instance;
        #endregion
        #region public methods/properties
        /// <summary>
        /// function for checking if a Frame Of Reference is equal to another by ID
        /// </summary>
        public override bool Equals(IFrameOfReference x, IFrameOfReference y)
        {
            // A null on either side never matches, not even null to null. Only the ID is compared,
            // so two distinct objects with the same ID count as equal.
            return (x != null && y != null && x.ID == y.ID);
        }

        /// <summary>
        /// function for checking the hash code of the frame of reference by ID
        /// </summary>
        public override int GetHashCode(IFrameOfReference obj)
        {
            // obj and its ID must both be non-null, or this throws.
            return obj.ID.GetHashCode();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static FrameOfReferenceStateEqualityComparer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FrameOfReferenceStateEqualityComparer();
                }
                return _instance;
            }
        }
        #endregion
        #region private
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameOfReferenceStateEqualityComparer"/> class.
        /// </summary>
        private FrameOfReferenceStateEqualityComparer()
        {
        }
        #endregion
    }

    /// <summary>
    /// Shared singleton comparer for checking equality of display areas by their Id.
    /// </summary>
    public class DisplayStateAreaGuidComparer : StateValueEqualityComparerBase<DisplayArea>
    {
        #region private variables

        /// <summary>
        /// the static singleton instance
        /// </summary>
        private static DisplayStateAreaGuidComparer _instance;
        #endregion
        #region public methods/properties

        /// <summary>
        /// function for checking if display area is equal to another by ID
        /// </summary>
        public override bool Equals(DisplayArea x, DisplayArea y)
        {
            // Same rule as for frames of reference: null never matches, and only Id is compared.
            return (x != null && y != null && x.Id == y.Id);
        }

        /// <summary>
        /// function for checking the hash code of the display area by ID
        /// </summary>        
        public override int GetHashCode(DisplayArea obj)
        {
            // obj must be non-null, or this throws.
            return obj.Id.GetHashCode();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static DisplayStateAreaGuidComparer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DisplayStateAreaGuidComparer();
                }
                return _instance;
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayStateAreaGuidComparer"/> class.
        /// </summary>
        private DisplayStateAreaGuidComparer()
        {
        }
        #endregion
    }

    /// <summary>
    /// Shared singleton comparer for checking equality on the Frame of Reference ID.
    /// </summary>
    public class FrameOfReferenceComparer : IEqualityComparer<IFrameOfReference>, IEqualityComparer, IComparer<IFrameOfReference>
    {
        #region private variables

        /// <summary>
        /// the static singleton instance
        /// </summary>
        private static FrameOfReferenceComparer _instance;

        #endregion

        #region IEqualityComparer Interface

        /// <summary>
        /// Checks if an object is equal
        /// </summary>
        bool IEqualityComparer.Equals(Object x, Object y)
        {
            // Anything that is not an IFrameOfReference, including null, compares unequal rather
            // than failing a cast.
            var left = x as IFrameOfReference;
            var right = y as IFrameOfReference;
            return left != null && right != null && left.ID.Equals(right.ID);
        }

        #endregion

        #region IEqualityComparer<IFrameOfReference> Interface

        /// <summary>
        /// Compares the ID to see if they are equal.
        /// </summary>
        public bool Equals(IFrameOfReference x, IFrameOfReference y)
        {
            // Unlike the non-generic overload, this needs x, y and x.ID to be non-null. Only the
            // IDs are compared.
            return x.ID.Equals(y.ID);
        }

        /// <summary>
        /// Gets the HashCode of the IFrameOfReference object.
        /// </summary>
        int IEqualityComparer.GetHashCode(Object obj)
        {
            var input = obj as IFrameOfReference;
            // Objects that are not frames of reference fall back to their own hash code. A null
            // obj throws.
            return input != null ? input.ID.GetHashCode() : obj.GetHashCode();
        }

        /// <summary>
        /// Gets the HashCode of the IFrameOfReference object.
        /// </summary>
        /// <param name="obj">the IFrameOfReference</param>
        /// <returns>the HashCode as an int.</returns>
        public int GetHashCode(IFrameOfReference obj)
        {
            return obj.ID.GetHashCode();
        }

        #endregion

        #region Comparer<IFrameOfReference> Interface
        /// <summary>
        /// Compares two IFrameOfReference for "less than" or "greater than". Needed for bsearch.
        /// </summary>
        public int Compare(IFrameOfReference x, IFrameOfReference y)
        {
            // Ordinal order matches the string equality used above, so a result of 0 means equal
            // IDs, which binary search relies on. Uppercase sorts before lowercase, e.g. "Z"
            // before "a", and a null ID sorts before any string. Both arguments must be non-null.
            return String.Compare(x.ID, y.ID, StringComparison.Ordinal);
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static FrameOfReferenceComparer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FrameOfReferenceComparer();
                }
                return _instance;
            }
        }
        #endregion

        #region private constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameOfReferenceComparer"/> class.
        /// </summary>
        private FrameOfReferenceComparer()
        {
        }
        #endregion
    }

    /// <summary>
    /// Shared singleton comparer for checking equality of collections of IKeyViews.
    /// </summary>
    public class KeyViewCollectionEqualityComparer : IEqualityComparer<ImmutableCollection<IKeyView>>
    {
        private static KeyViewCollectionEqualityComparer _instance;

        private IEqualityComparer<IKeyView> _keyViewComparer;

        #region Constructors

        private KeyViewCollectionEqualityComparer()
        {
            // Each pair of elements is checked by the shared key view comparer, so its rules and
            // preconditions apply per element.
            _keyViewComparer = KeyViewEqualityComparer.Instance;
        }

        #endregion

        #region IEqualityComparer<IKeyView> Interface

        bool IEqualityComparer<ImmutableCollection<IKeyView>>.Equals(ImmutableCollection<IKeyView> xKeyView,
            ImmutableCollection<IKeyView> yKeyView)
        {
            // The null check comes before the reference check, so two null collections are
            // unequal.
            if (ReferenceEquals(xKeyView, null) || ReferenceEquals(yKeyView, null)) return false;
            if (ReferenceEquals(xKeyView, yKeyView)) return true;

            int myCount = xKeyView.Count;

            if (myCount != yKeyView.Count) return false;

            // Elements are matched by position, so order matters: [A, B] does not equal [B, A].
            for (int i = 0; i < myCount; i++)
            {
                if (!_keyViewComparer.Equals(xKeyView[i], yKeyView[i])) return false;
            }

            return true;
        }

        int IEqualityComparer<ImmutableCollection<IKeyView>>.GetHashCode(ImmutableCollection<IKeyView> obj)
        {
            return obj.GetHashCode();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static KeyViewCollectionEqualityComparer Instance
        {
            get { return _instance ?? (_instance = new KeyViewCollectionEqualityComparer()); }
        }

        #endregion
    }

    /// <summary>
    /// Shared singleton comparer for checking equality of IKeyViews.
    /// </summary>
    public class KeyViewEqualityComparer : IEqualityComparer<IKeyView>
    {
        #region Variables

        /// <summary>
        /// Specifies the comparer's instance.
        /// </summary>
        private static KeyViewEqualityComparer _instance;

        #endregion

        #region Constructors

        private KeyViewEqualityComparer()
        {
        }

        #endregion

        #region IEqualityComparer<IKeyView> Interface

        bool IEqualityComparer<IKeyView>.Equals(IKeyView xKeyView, IKeyView yKeyView)
        {
            // Only y is tested for null. A null y never matches, even when x is also null, so x
            // must be non-null whenever y is.
            if (ReferenceEquals(yKeyView, null)) return false;
            // Past this point the two differ by reference and are compared on Id, Flagged,
            // Description and KeyViewState. x.Description must be non-null, while KeyViewState may
            // be null on either side because static object.Equals handles nulls.
            if (ReferenceEquals(xKeyView, yKeyView)) return true;

            //Check whether the key views' properties are equal.
            if (xKeyView.Id != yKeyView.Id || xKeyView.Flagged != yKeyView.Flagged ||
                !xKeyView.Description.Equals(yKeyView.Description) ||
                !Equals(xKeyView.KeyViewState, yKeyView.KeyViewState))
                return false;

            return true;
        }

        int IEqualityComparer<IKeyView>.GetHashCode(IKeyView obj)
        {
            return obj.GetHashCode();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static KeyViewEqualityComparer Instance => _instance ?? (_instance = new KeyViewEqualityComparer());

        #endregion
    }
}
