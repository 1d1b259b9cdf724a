using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
	/// <summary>
	/// The anatomy compass in unit size about its pivot (0,0): the three patient axes turned into
	/// the view as the edges, each direction's label at its end. The orientation graphic overlay
	/// scales and places it.
	/// </summary>
	public class DerivedAnatomyCompass : SimpleDerivedStateCache<AnatomyCompass>
	{
		private const double _AxisHalfLength = 0.5;
		private const double _LabelDistance = 0.7;
		private const double _LabelSize = 0.3;
		// Axes that point (nearly) into the view show no labels.
		private const double _MinimumLabelledAxisLength = 0.1;

		private readonly IReadOnlyState<AnatomyCompassLabels> _labels;
		private readonly IReadOnlyState<Matrix44> _patientToView;

		public DerivedAnatomyCompass(IReadOnlyState<AnatomyCompassLabels> labels, IReadOnlyState<Matrix44> patientToView)
		{
			if (labels == null)
				throw new ArgumentNullException("labels");
			if (patientToView == null)
				throw new ArgumentNullException("patientToView");

			_labels = labels;
			_patientToView = patientToView;
			AcceptInput("Labels", _labels);
			AcceptInput("PatientToView", _patientToView);
		}

		protected override AnatomyCompass DoComputation()
		{
			var texts = new Dictionary<PatientOrientation, string>();
			if (_labels.Value.OrientedLabels != null)
				foreach (var pair in _labels.Value.OrientedLabels)
					texts[pair.Key] = pair.Value;

			var axes = new[]
			{
				new { Axis = new Vector3(1, 0, 0), Positive = PatientOrientation.Left, Negative = PatientOrientation.Right },
				new { Axis = new Vector3(0, 1, 0), Positive = PatientOrientation.Posterior, Negative = PatientOrientation.Anterior },
				new { Axis = new Vector3(0, 0, 1), Positive = PatientOrientation.Superior, Negative = PatientOrientation.Inferior }
			};

			// The zoom is taken out: each axis is measured against the longest one turned into the view.
			var inView = new Vector3[axes.Length];
			double scale = 0;
			for (int i = 0; i < axes.Length; i++)
			{
				inView[i] = _patientToView.Value.Transform33(axes[i].Axis);
				scale = Math.Max(scale, inView[i].Magnitude());
			}

			var labels = new List<EquatableKeyValue<Bounds2, string>>();
			var edges = new List<Line2>();
			if (scale <= 0)
				return new AnatomyCompass(labels, edges);

			for (int i = 0; i < axes.Length; i++)
			{
				var direction = new Vector2(inView[i].X / scale, inView[i].Y / scale);
				var end = direction.ScalarMultiply(_AxisHalfLength);
				edges.Add(new Line2(end.Negate(), end));

				if (direction.Magnitude() < _MinimumLabelledAxisLength)
					continue;

				AddLabel(labels, texts, axes[i].Positive, direction.ScalarMultiply(_LabelDistance));
				AddLabel(labels, texts, axes[i].Negative, direction.ScalarMultiply(-_LabelDistance));
			}

			return new AnatomyCompass(labels, edges);
		}

		private static void AddLabel(List<EquatableKeyValue<Bounds2, string>> labels, IDictionary<PatientOrientation, string> texts, PatientOrientation orientation, Vector2 center)
		{
			string text;
			if (texts.TryGetValue(orientation, out text) && !string.IsNullOrEmpty(text))
			{
				var leftTop = new Vector2(center.X - _LabelSize / 2, center.Y - _LabelSize / 2);
				labels.Add(new EquatableKeyValue<Bounds2, string>(new Bounds2(leftTop, new Size2(_LabelSize, _LabelSize)), text));
			}
		}
	}
}
