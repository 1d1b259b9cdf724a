using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
	/// <summary>
	/// The anatomy compass's label for each patient direction, read from the labels provider's
	/// standard labels of an axial plane (right, left, anterior, posterior) and of a coronal plane
	/// (superior, inferior).
	/// </summary>
	public class DerivedAnatomyCompassLabels : SimpleDerivedStateCache<AnatomyCompassLabels>
	{
		private readonly IPatientOrientationLabelsProvider _labelsProvider;

		public DerivedAnatomyCompassLabels(IPatientOrientationLabelsProvider labelsProvider)
		{
			if (labelsProvider == null)
				throw new ArgumentNullException("labelsProvider");

			_labelsProvider = labelsProvider;
		}

		protected override AnatomyCompassLabels DoComputation()
		{
			var orientedLabels = new Dictionary<PatientOrientation, string>();
			var size = new Size2(1, 1);
			var origin = new Vector3(0, 0, 0);
			// Patient space: +X to the left, +Y to the posterior, +Z to the superior.
			AddLabels(orientedLabels, _labelsProvider.GetStandardLabels(new AnnotationPlane(new Vector3(1, 0, 0), new Vector3(0, 1, 0), origin, size)));
			AddLabels(orientedLabels, _labelsProvider.GetStandardLabels(new AnnotationPlane(new Vector3(1, 0, 0), new Vector3(0, 0, -1), origin, size)));

			var pairs = new List<EquatableKeyValue<PatientOrientation, string>>();
			foreach (var pair in orientedLabels)
				pairs.Add(new EquatableKeyValue<PatientOrientation, string>(pair.Key, pair.Value));
			return new AnatomyCompassLabels(pairs);
		}

		private static void AddLabels(IDictionary<PatientOrientation, string> orientedLabels, PatientOrientationLabels labels)
		{
			foreach (var label in new[] { labels.Left, labels.Top, labels.Right, labels.Bottom })
			{
				// A label along one patient axis names one direction; others name none.
				if (label != null && label.Orientation.Count == 1 && label.Orientation[0] != PatientOrientation.Unknown)
					orientedLabels[label.Orientation[0]] = label.Label;
			}
		}
	}
}
