/*
 * Computes the two drag handles of an arrow annotation, with start as key 0 and end as key 1, by
 * mapping both points through the patient-to-view transform held by the base class.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Cache
{
	public class ArrowAnnotationHandles : AnnotationHandlesBase
	{
		private IReadOnlyState<Arrow> _annotation;

		/// <summary>
		/// This overload takes the annotation's points as they are, through an identity transform.
		/// </summary>
		public ArrowAnnotationHandles(IReadOnlyState<Arrow> annotation)
			: this(annotation, ConstantState.Create(Matrix44.Identity))
		{

		}

		/// <summary>
		/// The base class null-checks the transform; the annotation is registered as given.
		/// </summary>
		public ArrowAnnotationHandles(IReadOnlyState<Arrow> annotation, IReadOnlyState<Matrix44> patientToViewTransform)
			: base(patientToViewTransform)
		{
			_annotation = annotation;
			AcceptInput("Annotation", _annotation);
		}

		protected override Dictionary<int, Vector3> DoComputation()
		{
			var annotation = _annotation.Value;
			var handles = new Dictionary<int, Vector3>();
			handles[0] = PatientToViewTransform.Value.Transform(annotation.Start);
			handles[1] = PatientToViewTransform.Value.Transform(annotation.End);
			return handles;
		}
	}
}
