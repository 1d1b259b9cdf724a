/*
 * Finds an annotation by id among the annotation dictionaries of a list of volumes, returning the
 * first match in list order, or null. Besides the id and the volume list, each volume's annotation
 * dictionary is registered as an input, so edits inside a volume are noticed too. A change to the
 * volume list only sets a flag from the event handler. The per-volume inputs are rebuilt later,
 * under a lock, when the base class calls ChangeActiveInputSet.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.ComponentModel;

namespace Valvaren.Hrs.Common.Cache
{
	public class AnnotationFromIdAndVolumeList : SimpleDerivedStateCache<Annotation>
	{
		private readonly object _lockObject = new object();
		private IReadOnlyState<Guid> _annotationId;
		private IReadOnlyState<ImmutableCollection<IVolume3d>> _volumes;

		private readonly WeakPropertyChangedEventListeners _eventListeners;
		private readonly EventHandler<PropertyChangedEventArgs> _handler;
		private int _observedVolumes;
		private bool _volumesChanged;

		public AnnotationFromIdAndVolumeList(IReadOnlyState<Guid> annotationId, IReadOnlyState<ImmutableCollection<IVolume3d>> volumes)
		{
			_annotationId = annotationId;
			_volumes = volumes;

			AcceptInput("AnnotationId", _annotationId);
			AcceptInput("VolumeCollection", _volumes);

			// The handler is kept in a field so the delegate lives as long as this cache.
			_handler = (s, e) => { VolumesChanged(); };
			_eventListeners = new WeakPropertyChangedEventListeners();
			_eventListeners.AddListener(_volumes, _handler);
			VolumesChangedHelper();
		}

		protected override Annotation DoComputation()
		{
			var id = _annotationId.Value;

			Annotation annotation = null;
			foreach (var volume in _volumes.Value)
			{
				if (volume.Annotations.TryGetValue(id, out annotation))
				{
					return annotation;
				}
			}
			return null;
		}

		protected override StatusCode ChangeActiveInputSet()
		{
			lock (_lockObject)
			{
				if (_volumesChanged)
				{
					VolumesChangedHelper();
					_volumesChanged = false;
					return StatusCode.Success;
				}
			}
			return StatusCode.SuccessWithNoChange;
		}

		private void VolumesChanged()
		{
			lock (_lockObject)
			{
				_volumesChanged = true;
			}
		}

		private void VolumesChangedHelper()
		{
			// Inputs are named by index, so every old entry is removed and the list is registered
			// again, even when most volumes are unchanged.
			for (int i = 0; i < _observedVolumes; ++i)
			{
				RemoveInput(string.Format("VolumeAnnotations: {0}", i));
			}

			_observedVolumes = 0;

			var volumes = _volumes.Value;
			for (var i = 0; i < volumes.Count; ++i)
			{
				AcceptInput(string.Format("VolumeAnnotations: {0}", i), (IState)volumes[i].Annotations);
				_observedVolumes++;
			}
		}
	}
}
