using System;
using System.ComponentModel;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Platform;
using Valvaren.Hrs.Platform.Controls.Helpers;
using JetBrains.Annotations;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// A proxy to conditionally modify an annotation without concern for the changes reaching the source
    /// </summary>
    public class AnnotationTransactionProxy<TAnnotation> : IReadWriteState<TAnnotation>, IAnnotationTransaction
        where TAnnotation : Annotation
    {
        /// <summary>
        /// Listeners are held weakly so subscribing to the source annotation does not keep this
        /// proxy alive.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _weakPropertyChangedListeners =
            new WeakPropertyChangedEventListeners();

        public event PropertyChangedEventHandler PropertyChanged;

        private readonly EventHandler<PropertyChangedEventArgs> _handler;
        private readonly EventHandler<PropertyChangedEventArgs> _modificationHandler;

        private long _serialNumber;
        private IReadWriteState<TAnnotation> _annotation;
        private bool _editingAnnotation;
        private bool _annotationChangedSinceStartTransaction;
        private readonly IPrimaryState<TAnnotation> _annotationUnderModification = new PrimaryState<TAnnotation>();

        /// <summary>
        /// Constructor
        /// </summary>
        public AnnotationTransactionProxy(IReadWriteState<TAnnotation> annotation)
        {
            // The serial number is bumped on every change notification so consumers can detect a
            // new value.
            _serialNumber = InstanceHelper.NewSerialNumber;
            _annotation = annotation;
            _handler = AnnotationPropertyChange;
            _modificationHandler = ModificationAnnotationPropertyChange;

            _weakPropertyChangedListeners.AddListener(_annotation, _handler);
            _weakPropertyChangedListeners.AddListener(_annotationUnderModification, _modificationHandler);
        }

        /// <summary>
        /// When a transaction completes, subclasses can call this method to configure 
        /// how the annotation should be saved outside of the transaction
        /// </summary>
        /// <param name="annotationChangedThisTransaction">
        /// Whether the annotation was changed at some point during the transaction.
        /// </param>
        public virtual void OnCompleteTransaction(bool annotationChangedThisTransaction)
        {
        }

        /// <summary>
        /// Start the transaction
        /// </summary>
        public void StartTransaction()
        {
            // Calling again while already editing is ignored and does not reset the changed flag
            // or the working copy.
            if (!_editingAnnotation)
            {
                // The working copy starts as the source value; edits go only to it until the
                // transaction ends.
                _annotationUnderModification.Value = _annotation.Value;
                _editingAnnotation = true;
                _annotationChangedSinceStartTransaction = false;   
            }
        }

        public void CompleteTransaction()
        {
            // The working copy becomes the source annotation; an unchanged one leaves the source
            // as it is.
            if (_editingAnnotation)
            {
                bool annotationChanged = _annotationChangedSinceStartTransaction;
                OnCompleteTransaction(annotationChanged);
                TAnnotation completedAnnotation = _annotationUnderModification.Value;
                CancelTransactionNoNotify();
                if (annotationChanged)
                {
                    _annotation.Value = completedAnnotation;
                }
            }
        }

        /// <summary>
        /// Cancel the transaction
        /// </summary>
        public void CancelTransaction()
        {
            if (_editingAnnotation)
            {
                CancelTransactionNoNotify();
                // Listeners are told the value reverted to the source annotation.
                AnnotationPropertyChange(this, new PropertyChangedEventArgs("Value"));
            }
        }

        /// <summary>
        /// Determine if we are currently in a transaction
        /// </summary>
        public bool InTransaction
        {
            get { return _editingAnnotation; }
        }


        /// <summary>
        /// Retrieve the annotation
        /// </summary>
        [CanBeNull]
        public TAnnotation Value
        {
            get
            {
                // During a transaction readers see the working copy, otherwise the source
                // annotation.
                return _editingAnnotation ? _annotationUnderModification.Value : _annotation.Value;
            }

            set
            {
                // Writes outside a transaction go straight through to the source.
                if (_editingAnnotation)
                {
                    _annotationUnderModification.Value = value;
                }
                else
                {
                    _annotation.Value = value;
                }
            }
        }

        public long SerialNumber
        {
            get { return _serialNumber; }
        }

        /// <summary>
        /// Process property changes on the annotations
        /// </summary>
        private void AnnotationPropertyChange(object source, PropertyChangedEventArgs e)
        {
            // A change to the source annotation discards any transaction in progress, so stale
            // edits can never overwrite it.
            if (_editingAnnotation)
            {
                CancelTransactionNoNotify();
            }

            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            EventHelper.RaiseEvent(PropertyChanged, this, e);
        }

        /// <summary>
        /// Process property changes on the modification annotation
        /// </summary>
        private void ModificationAnnotationPropertyChange(object source, PropertyChangedEventArgs e)
        {
            // Clearing the working copy on cancel also raises a change here; this guard stops it
            // counting as an edit.
            if (!_editingAnnotation)
            {
                return;
            }
            _annotationChangedSinceStartTransaction = true;
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            EventHelper.RaiseEvent(PropertyChanged, this, e);
        }

        /// <summary>
        /// Cancel the transaction
        /// </summary>
        private void CancelTransactionNoNotify()
        {
            _editingAnnotation = false;
            // Nulled so the working copy holds nothing while no transaction is open.
            _annotationUnderModification.Value = null;
        }
    }
}
