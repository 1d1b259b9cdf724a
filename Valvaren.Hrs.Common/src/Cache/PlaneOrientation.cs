/*
 * Maps a patient orientation to a fixed plane orientation matrix and keeps it as derived state of
 * the registered orientation input. GetPlaneOrientation accepts only axial, coronal and sagittal;
 * any other value throws ArgumentException. The remaining matrices are available only through
 * their public fields.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
	public class PlaneOrientation : SimpleDerivedStateCache<Matrix44>
	{
		/// <summary>
		/// Inferior is also the identity, so axial and inferior give the same matrix.
		/// </summary>
		public static readonly Matrix44 AxialOrientation = Matrix44.Identity;

		public static readonly Matrix44 CoronalOrientation = Matrix44.LinearCombination(
		    new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, -1, 0));

		public static readonly Matrix44 SagittalOrientation = Matrix44.LinearCombination(
		    new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(0, -1, 0));

		public static readonly Matrix44 SuperiorOrientation = Matrix44.LinearCombination(
		    new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, -1));

		public static readonly Matrix44 InferiorOrientation = Matrix44.Identity;

		/// <summary>
		/// Built from the same three vectors as coronal; likewise, left matches sagittal.
		/// </summary>
		public static readonly Matrix44 AnteriorOrientation = Matrix44.LinearCombination(
		    new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, -1, 0));

		public static readonly Matrix44 PosteriorOrientation = Matrix44.LinearCombination(
		    new Vector3(-1, 0, 0), new Vector3(0, 0, -1), new Vector3(0, -1, 0));

		public static readonly Matrix44 LeftOrientation = Matrix44.LinearCombination(
		    new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(0, -1, 0));

		public static readonly Matrix44 RightOrientation = Matrix44.LinearCombination(
		    new Vector3(0, 0, 1), new Vector3(-1, 0, 0), new Vector3(0, -1, 0));

		private IReadOnlyState<Orientation> _orientation;

		public PlaneOrientation(IReadOnlyState<Orientation> orientation)
		{
			_orientation = orientation;
			AcceptInput("Orientation", _orientation);
		}

		public static Matrix44 GetPlaneOrientation(Orientation orientation)
		{
			switch (orientation)
			{
				case Orientation.Axial:
					return AxialOrientation;
				case Orientation.Coronal:
					return CoronalOrientation;
				case Orientation.Sagittal:
					return SagittalOrientation;
				default:
					// Any orientation other than the three above throws, and the exception is
					// raised from DoComputation.
					throw new ArgumentException("Unsupported orientation: " + orientation);
			}
		}

		protected override Matrix44 DoComputation()
		{
			return GetPlaneOrientation(_orientation.Value);
		}
	}
}
