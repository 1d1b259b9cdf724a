/*
 * Common base for caches that produce annotation handle positions keyed by handle index. It
 * rejects a null patient-to-view transform and registers it as an input, so derived classes can
 * read it in DoComputation.
 */
using Valvaren.Hrs.Framework.Cache;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Cache
{
	public abstract class AnnotationHandlesBase : SimpleDerivedStateCache<Dictionary<int, Vector3>>
	{
		protected AnnotationHandlesBase(IReadOnlyState<Matrix44> patientToViewTransform)
		{
			if (patientToViewTransform == null)
			{
				throw new ArgumentNullException("patientToViewTransform");
			}

			PatientToViewTransform = patientToViewTransform;
			AcceptInput("PatientToViewTransform", PatientToViewTransform);
		}

		public IReadOnlyState<Matrix44> PatientToViewTransform
		{
			get;
			private set;
		}
	}
}
