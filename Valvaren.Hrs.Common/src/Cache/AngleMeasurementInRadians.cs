/*
 * Measures an angle annotation as the angle between the two legs running from its vertex to its
 * start and end points. Both legs are taken relative to the vertex, so the result is the angle at
 * the vertex. NaN is returned when the vector helper reports that the angle cannot be taken.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
	public class AngleMeasurementInRadians : SimpleDerivedStateCache<double>
	{
		private IReadOnlyState<Angle> _annotation;

		public AngleMeasurementInRadians(IReadOnlyState<Angle> annotation)
		{
			_annotation = annotation;
			AcceptInput("Annotation", _annotation);
		}

		protected override double DoComputation()
		{
			var annotation = _annotation.Value;
			var line1Direction = annotation.Start - annotation.Vertex;
			var line2Direction = annotation.End - annotation.Vertex;

			if (line1Direction.AngleInRadiansIsValid(line2Direction))
			{
				var angleInRadians = line1Direction.AngleInRadians(line2Direction);
				return angleInRadians;
			}

			//Could not find the angle.
			return double.NaN;
		}
	}
}
