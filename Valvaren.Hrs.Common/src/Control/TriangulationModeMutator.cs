/*
 * Writes the triangulation mode flag together with a matching crosshair length request into two
 * shared states.
 */
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
	{
	/// <summary>
	/// The <see cref="TriangulationModeMutator"/> class handles the writing of the triangulation mode property
	/// </summary>
	public class TriangulationModeMutator : ITriangulationModeMutator
		{
		private IReadWriteState<bool> _triangulationMode;
		private IReadWriteState<CrosshairLength?> _modeRequestedCrosshairLength;

		public TriangulationModeMutator(IReadWriteState<bool> triangulationMode, IReadWriteState<CrosshairLength?> modeRequestedCrosshairLength)
			{
			if (triangulationMode == null) throw new System.ArgumentNullException("triangulationMode");
			if (modeRequestedCrosshairLength == null) throw new System.ArgumentNullException("modeRequestedCrosshairLength");

			_triangulationMode = triangulationMode;
			_modeRequestedCrosshairLength = modeRequestedCrosshairLength;
			}

		/// <summary>
		/// Turning the mode on always writes both states and requests a Long crosshair. Turning it
		/// off clears the request before lowering the flag, and only does so when the flag is
		/// currently true. When the mode is already off, nothing is written, so a crosshair request
		/// set elsewhere is kept.
		/// </summary>
		public void SetTriangulationMode(bool triangulated)
			{
			if (triangulated)
				{
				_triangulationMode.Value = true;
				_modeRequestedCrosshairLength.Value = CrosshairLength.Long;
				}
			else
				{
				if (_triangulationMode.Value)
					{
					_modeRequestedCrosshairLength.Value = null;
					_triangulationMode.Value = false;
					}
				}
			}
		}
	}
