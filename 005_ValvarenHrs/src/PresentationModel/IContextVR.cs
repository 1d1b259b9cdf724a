/*
 * Declares the extra state a VR context exposes on top of IContext3d, with each setting wrapped in
 * an IPrimaryState.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System;
	using System.Collections.Generic;

	using Valvaren.Hrs.DomainObjects;

	public interface IContextVR : IContext3d
	{
		IPrimaryState<VRDisplayType> VRDisplayType { get; }

		IPrimaryState<IntensityTransform> IntensityTransform { get; }

		/// <summary>
		/// The preset is a nullable key/value pair, so the state can hold no preset at all.
		/// </summary>
		IPrimaryState<KeyValuePair<String, PresetAltKey>?> IntensityTransform3DPreset { get; }

		IPrimaryState<bool> UseDefaultIntensityTransform { get; }

		IPrimaryState<AnatomicalRegion> AnatomicalRegion { get; }
	}
}
