/*
 * Declares a disposable volume renderer contract whose single Render call takes a caller-supplied
 * RasterImage canvas together with an ImageStack, masks, transforms and lighting settings.
 */
namespace Ok.Rendering
{
    using System;
    using Ok.Primitives;

    public interface IVrRenderer : IDisposable
    {
        /// <summary>
        /// Beyond what TryGetTargetCoordinate takes, this also takes a patient-to-volume transform,
        /// lighting terms, a background colour split into three bytes, per-object shading and
        /// dimmer arrays, a superSampling count and an aborter, and reports its outcome as a
        /// StatusCode.
        /// </summary>
        StatusCode Render(
            Matrix44 volumeToViewTransform,
            Matrix44 patientToVolumeTransform,
            IColorOpacityCurve[] colorOpacityCurves,
            BitVolume[] presenceSegmentedObjects,
            BitVolume sculptObject,
            BitVolume thresholdSegmentedObject,
            bool[] objectVisibilities,
            Vector3 lightLocation,
            float ambient,
            float diffuse,
            float specular,
            byte backgroundColorR,
            byte backgroundColorG,
            byte backgroundColorB,
            Bounds3 clippedVolumeBounds,
            bool[] isShadedValues,
            double[] dimmerValues,
            int superSampling,
            ImageStack imageStack,
            RasterImage renderCanvas,
            IAborter aborter);
    }
}
