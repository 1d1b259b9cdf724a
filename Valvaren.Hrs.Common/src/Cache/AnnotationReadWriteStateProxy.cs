/*
 * Exposes one annotation, identified by id, as read-write state, whether it is stored in a shared
 * annotation dictionary or is still the annotation under construction. Reads and writes go to
 * whichever of the two currently holds that id. The proxy keeps its own serial number. It bumps
 * that number and raises PropertyChanged when the under-construction state changes, or when a
 * dictionary change adds, removes or replaces an annotation with this id.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Valvaren.Hrs.Common.Cache
{
	public class AnnotationReadWriteStateProxy<TAnnotation> : ReadWriteStateBase<TAnnotation>
		where TAnnotation : Annotation
	{
		private readonly WeakPropertyChangedEventListeners _propertyChangedListeners = new WeakPropertyChangedEventListeners();
		private readonly WeakCollectionChangedEventListeners _collectionChangedListeners = new WeakCollectionChangedEventListeners();
		private readonly EventHandler<NotifyCollectionChangedEventArgs> _collectionChangedHandler;
		private readonly EventHandler<PropertyChangedEventArgs> _propertyChangedHandler;
		private readonly Guid _guid;
		private readonly IObservableDictionary<Guid, Annotation> _annotations;
		private readonly IReadWriteState<Annotation> _annotationUnderConstruction;
		private long _serialNumber;

		public AnnotationReadWriteStateProxy(Guid annotationId, IObservableDictionary<Guid, Annotation> annotations, IReadWriteState<Annotation> annotationUnderConstruction)
		{
			_serialNumber = InstanceHelper.NewSerialNumber;
			_guid = annotationId;
			_annotations = annotations;
			_annotationUnderConstruction = annotationUnderConstruction;

			// Both handlers are stored in fields so the delegates live as long as the proxy.
			_collectionChangedHandler = NoticeCollectionChange;
			_collectionChangedListeners.AddListener(_annotations, _collectionChangedHandler);

			_propertyChangedHandler = NoticePropertyChange;
			_propertyChangedListeners.AddListener(_annotationUnderConstruction, _propertyChangedHandler);
		}

		public override event PropertyChangedEventHandler PropertyChanged;

		public override long SerialNumber
		{
			get
			{
				return _serialNumber;
			}
		}

		public override TAnnotation Value
		{
			get
			{
				Annotation annotation;
				// The dictionary is checked first, so a stored annotation wins over one under
				// construction with the same id. The cast throws if the stored annotation is not a
				// TAnnotation.
				if (_annotations.TryGetValue(_guid, out annotation))
				{
					return (TAnnotation)annotation;
				}
				else if (_annotationUnderConstruction.Value != null && _annotationUnderConstruction.Value.Id == _guid)
				{
					return (TAnnotation)_annotationUnderConstruction.Value;
				}

				return default(TAnnotation);
			}

			set
			{
				if (value.Id != _guid)
				{
					throw new ArgumentException("Annotation IDs do not match");
				}

				// A write never adds the id to the dictionary; it only replaces an existing entry.
				// If the id is in neither place the value is dropped, and if it is in both, both
				// are updated.
				if (_annotations.ContainsKey(_guid))
				{
					_annotations[_guid] = value;
				}

				if (_annotationUnderConstruction.Value != null && _annotationUnderConstruction.Value.Id == _guid)
				{
					_annotationUnderConstruction.Value = value;
				}
			}
		}

		private void NoticePropertyChange(Object source, PropertyChangedEventArgs e)
		{
			// Raised for every property change of the under-construction state, even when that
			// state holds a different annotation.
			_serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
			EventHelper.RaiseEvent(PropertyChanged, this, e);
		}

		private void NoticeCollectionChange(Object source, NotifyCollectionChangedEventArgs e)
		{
			// Only Annotation items in the old or new item lists are matched. Events that carry no
			// items at all raise nothing.
			if (!ContainsAnnotationId(e))
				return;

			_serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
			EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("Value"));
		}

		private bool ContainsAnnotationId(NotifyCollectionChangedEventArgs e)
		{
			return (e.OldItems != null && e.OldItems.OfType<Annotation>().Any(a => a.Id == _guid)) ||
					(e.NewItems != null && e.NewItems.OfType<Annotation>().Any(a => a.Id == _guid));
		}
	}
}
