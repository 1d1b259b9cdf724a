/*
 * Holds the per-view state for one sequence: the sequence state, a description, a linked flag and
 * an optional pair of image-index bounds. Accessors for the description, linked flag and sequence
 * first call Dispatcher.VerifyAccess, and the two setters then raise property-change
 * notifications. The Start and End setters swap values so that start never exceeds end once both
 * are known. When only one bound is set, the getters fill in the other. Feature and user queries
 * go straight to the application singleton.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.PresentationModel
{
    [DataContract(Name = "ViewContextSequence", Namespace = "http://www.schemas.example/Valvaren.Hrs/2009/08")]
    public class ViewContextSequence : ViewContext, IViewContextSequence
    {
        /// <summary>
        /// Carries data members unknown to this contract, so they survive a deserialize and
        /// re-serialize round trip through ExtensionData.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
        /// <summary>
        /// The initializer does not run on deserialization, so OnDeserialized creates this again.
        /// </summary>
        private PrimaryState<ISequence> _sequence = new PrimaryState<ISequence>();
        private string _sequenceDescription;
        private bool _isLinked;
        /// <summary>
        /// Null means the bound is unset; the range counts as set as soon as either bound has a
        /// value.
        /// </summary>
        private int? _startMprRangeIndex;
        private int? _endMprRangeIndex;

        public ViewContextSequence()
        { }

        /// <summary>
        /// constructor that accepts an existing guid id;
        /// used when we need to share an id between two 
        /// related view contexts
        /// </summary>
        /// <param name="id"></param>
        public ViewContextSequence(Guid id): base(id)
        {
        }

        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// NOTE: Nothing has the ViewLink at this time, so for now it is not implemented in this class
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.NotImplementedException.#ctor(System.String)")]
        public ViewLinkId ViewLinkId
        {
            get { throw new NotImplementedException("The method or operation is not implemented."); }
            set { throw new NotImplementedException("The method or operation is not implemented."); }
        }

        public IPrimaryState<ISequence> Sequence
        {
            get
            {
                // The dispatcher access check comes before any state is read or written, and each
                // accessor of these three properties repeats it.
                Dispatcher.VerifyAccess();
                return _sequence;
            }
        }

        public string SequenceDescription
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _sequenceDescription;
            }

            set
            {
                Dispatcher.VerifyAccess();
                _sequenceDescription = value;
                // The field is stored first so that listeners reading the property in the handler
                // see the new value.
                OnPropertyChanged("SequenceDescription");
            }
        }

        public bool IsLinked
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _isLinked;
            }

            set
            {
                Dispatcher.VerifyAccess();
                _isLinked = value;
                OnPropertyChanged("IsLinked");
            }
        }

        public bool Equals(IViewContext other)
        {
            if (other == null)
            {
                return false;
            }
            // Equality depends on Id alone, so two contexts sharing an id through the Guid
            // constructor compare equal.
            return Id.Equals(other.Id);
        }

        #region De-serialization

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context")]
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // DataContractSerializer builds objects without running constructors or field
            // initializers, so without this line _sequence would be null after deserialization.
            _sequence = new PrimaryState<ISequence>();
        }
        #endregion De-serialization

        #region Context application

        public IUser CurrentUser
        {
            get
            {
                // The answer comes from ContextApplication.Instance, not from this view context's
                // own state.
                return ContextApplication.Instance.CurrentUser;
            }
        }

        public bool IsFeatureAvailable(AvailableFeatures feature)
        {
            return ContextApplication.Instance.IsFeatureAvailable(feature);
        }

        public bool IsFeatureAvailableEx(AvailableFeatures feature, out FeatureAvailabilityFailureReason reason)
        {
            return ContextApplication.Instance.IsFeatureAvailableEx(feature, out reason);
        }
        #endregion

        #region MprRange

        #region Properties
        public int? Start 
        { 
            get 
            {
                if (RangeIsSet)
                {
                    // With start null and end 5, Start returns 0.
                    return _startMprRangeIndex ?? 0;     // An empty start is treated as zero.

                }
                return _startMprRangeIndex; 
            }
            set
            {
                // The HasValue checks make the swap happen only when both values exist. With end
                // 3, setting Start to 7 leaves start 3 and end 7.
                if (_endMprRangeIndex < value && (_endMprRangeIndex.HasValue && value.HasValue))
                {
                    _startMprRangeIndex = _endMprRangeIndex;
                    _endMprRangeIndex = value;
                }
                else
                {
                    _startMprRangeIndex = value;
                }
            } 
        }
        public int? End 
        {
            get 
            {
                if (RangeIsSet)
                {
                    // This needs _sequence.Value to be set. With start 2, end null and 10 images,
                    // End returns 9.
                    return _endMprRangeIndex ?? _sequence.Value.Images.Count - 1;       // An empty end is treated as the last image index.
                }
                return _endMprRangeIndex;
            }
            set
            {
                // With start 8, setting End to 4 leaves start 4 and end 8. A null value is stored
                // directly without a swap.
                if (_startMprRangeIndex > value && (_startMprRangeIndex.HasValue && value.HasValue))
                {
                    _endMprRangeIndex = _startMprRangeIndex;
                    _startMprRangeIndex = value;
                }
                else
                {
                    _endMprRangeIndex = value;
                }
            }
        }

        public bool RangeIsSet { get { return _startMprRangeIndex.HasValue || _endMprRangeIndex.HasValue; } }
        #endregion Properties

        /// <summary>
        /// Once both bounds are null, RangeIsSet is false and both getters return null.
        /// </summary>
        public void ClearRange()
        {
            _startMprRangeIndex = null;
            _endMprRangeIndex = null;
        }
        #endregion
    }
}
