/*
 * Declares a viewport's pan, zoom and rotation as primary states and its three sensitivities as
 * read-only states.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System.Windows;

	public interface IContextViewport
	{
		IPrimaryState<Vector3> ImagePan { get; }

		IPrimaryState<Zoom> Zoom { get; }

		IPrimaryState<double> ImageRotation { get; }

		IReadOnlyState<double> ZoomSensitivity { get; }

		IReadOnlyState<double> ZoomWheelSensitivity { get; }

		IReadOnlyState<double> PanSensitivity { get; }
	}
}
