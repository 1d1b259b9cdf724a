/*
 * Computes the on-screen drag handles of an angle annotation by mapping its three points from
 * patient space into view space, using the transform held by the base class. Start, vertex and end
 * become keys 0, 1 and 2. The annotation and the transform are both registered as inputs. A null
 * annotation is rejected at construction.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Cache
{
	public class AngleAnnotationHandles : AnnotationHandlesBase
	{
		private IReadOnlyState<Angle> _annotation;

		public AngleAnnotationHandles(IReadOnlyState<Angle> annotation, IReadOnlyState<Matrix44> patientToViewTransform)
			: base(patientToViewTransform)
		{
			if (annotation == null)
			{
				throw new ArgumentNullException("annotation");
			}

			_annotation = annotation;
			AcceptInput("Annotation", _annotation);
		}
		
		protected override Dictionary<int, Vector3> DoComputation()
		{
			var annotation = _annotation.Value;
			var handles = new Dictionary<int, Vector3>();
			handles[0] = PatientToViewTransform.Value.Transform(annotation.Start);
			handles[1] = PatientToViewTransform.Value.Transform(annotation.Vertex);
			handles[2] = PatientToViewTransform.Value.Transform(annotation.End);
			return handles;
		}
	}
}
