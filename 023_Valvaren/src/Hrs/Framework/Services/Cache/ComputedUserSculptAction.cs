/*
 * Turns one user sculpt action into a bit volume. The action's outline is transformed from patient
 * space into volume space and projected onto a mask plane facing the look direction. It is then
 * rasterized as a filled polygon and extruded through the image-stack bounds. The result is
 * inverted unless SculptInside is set. A mask with no width or height yields a volume built from
 * the bounds with a false flag. The static constructor runs Initializer before registering the
 * type with the default cache count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Ok.Primitives;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    using Bounds3 = Ok.Primitives.Bounds3;

    public partial class ComputedUserSculptAction : ComputedStateBase<ComputedStateInputTuple<UserSculptAction, Bounds3, Matrix44>, BitVolume>
    {
        #region static constructor

        static ComputedUserSculptAction()
        {
            Initializer.Initialize();
            ComputedStateCache.Instance.RegisterType(typeof(ComputedUserSculptAction), ComputedStateCache.DefaultMaxCacheCount, Int64.MaxValue);
        }

        #endregion

        public ComputedUserSculptAction(UserSculptAction sculptAction, Bounds3 imageStackBounds, Matrix44 patientToVolume)
            : base(new ComputedStateInputTuple<UserSculptAction, Bounds3, Matrix44>(sculptAction.CheckNotNull("sculptAction"), 
                                                                                    imageStackBounds.CheckNotNull("imageStackBounds"),
                                                                                    patientToVolume))
        {
        }

        protected override BitVolume DoComputation()
        {
            var bitVolume = AsBitVolume(SculptAction, ImageStackBounds, PatientToVolumeTransform);
            return bitVolume;
        }

        private UserSculptAction SculptAction
        {
            get { return Inputs.Input0; }
        }

        private Bounds3 ImageStackBounds
        {
            get { return Inputs.Input1; }
        }

        private Matrix44 PatientToVolumeTransform
        {
            get { return Inputs.Input2; }
        }

        /// <summary>
        /// The up and look directions pass through Transform33 and are normalized before they build
        /// the projection camera.
        /// </summary>
        private static BitVolume AsBitVolume(UserSculptAction sculptAction, Bounds3 imageStackBounds, Matrix44 patientToVolume)
        {
            var volumeCalibratedSculptPoints = sculptAction.ShapeInPatient.Select(p => patientToVolume.Transform(p)).ToList();
            Matrix44 volumeToMaskSpaceTransform;
            Size maskSize;
            GetVolumeToMaskSpaceTransformAndMaskSize(volumeCalibratedSculptPoints,
                                                     patientToVolume.Transform33(sculptAction.UpDirectionInPatient).Normalize(),
                                                     patientToVolume.Transform33(sculptAction.LookDirectionInPatient).Normalize(),
                                                     out volumeToMaskSpaceTransform, out maskSize);

            // Projected points can span zero pixels on an axis, for example when they all project
            // to the same x, and a System.Drawing bitmap cannot be created with a zero size.
            if (maskSize.Height <= 0 || maskSize.Width <= 0)
            {
                return GetEmptyBitVolume(imageStackBounds);
            }

            // The cast to Vector2 drops the depth along the look axis.
            var maskSpacePoints = volumeCalibratedSculptPoints.Select(p => (Vector2)volumeToMaskSpaceTransform.Transform(p));
            // The mask is disposed once the extruded volume has been built from it.
            using (var extrusionMask = CreateExtrusionMask(maskSpacePoints, maskSize))
            {
                return CreateExtrudedBitVolume(extrusionMask, volumeToMaskSpaceTransform, imageStackBounds, sculptAction.SculptInside);
            }
        }

        private static BitVolume GetEmptyBitVolume(Bounds3 imageStackBounds)
        {
	        // Each axis of the bounds' dimensions is truncated to int, so 255.9 becomes 255.
	        var dimensions = imageStackBounds.Dimensions;
            return new BitVolume((int) dimensions.X, (int) imageStackBounds.Dimensions.Y, (int) imageStackBounds.Dimensions.Z, false);
        }

        internal static void GetVolumeToMaskSpaceTransformAndMaskSize(IEnumerable<Vector3> volumeSpacePoints, Vector3 upDirectionInVolumeSpace, Vector3 lookDirectionInVolumeSpace,
                                                                      out Matrix44 volumeToMaskSpace, out Size maskSize)
        {
            // Inverting a camera placed at the origin gives a frame whose x and y axes form the
            // mask plane.
            var volumeToProvisionalMaskSpace = Matrix44.Camera(new Vector3(0, 0, 0), lookDirectionInVolumeSpace, upDirectionInVolumeSpace).Invert();
            var provisionalMaskSpacePoints = volumeSpacePoints.Select(p => (Vector2) volumeToProvisionalMaskSpace.Transform(p)).ToList();

            // Floor and ceiling give an integer box that encloses every point. For example, x from
            // 2.3 to 7.6 gives xMin 2, xMax 8 and width 6. Min and Max throw
            // InvalidOperationException on an empty point list.
            var xMin = (int) Math.Floor(provisionalMaskSpacePoints.Min(point => point.X));
            var xMax = (int) Math.Ceiling(provisionalMaskSpacePoints.Max(point => point.X));
            var yMin = (int) Math.Floor(provisionalMaskSpacePoints.Min(point => point.Y));
            var yMax = (int) Math.Ceiling(provisionalMaskSpacePoints.Max(point => point.Y));

            maskSize = new Size(xMax - xMin, yMax - yMin);
            // The translation moves the box corner to (0, 0), so mask coordinates match pixel
            // indices.
            volumeToMaskSpace = Matrix44.ConnectSpaces(volumeToProvisionalMaskSpace, Matrix44.Translate(new Vector3(-xMin, -yMin, 0)));
        }

        internal static MemoryRasterImage CreateExtrusionMask(IEnumerable<Vector2> polygonPoints, Size maskSize)
        {
            // A premultiplied 32-bit bitmap is locked so DrawContext can draw straight into its
            // pixel buffer.
            var bitmap = new Bitmap(maskSize.Width, maskSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            var data = bitmap.LockBits(new Rectangle(0, 0, maskSize.Width, maskSize.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var drawer = new DrawContext(data.Scan0, data.Width, data.Height, data.Stride, data.PixelFormat))
            {
                drawer.EmphasizeDrawMode = false;
                drawer.NormalDrawMode = true;
                drawer.DrawFilledPolyline(polygonPoints, HrsBrushes.AnnotationHandles);
            }
            // The conversion must read the pixels before UnlockBits, because the locked buffer is
            // no longer valid afterwards. Only the returned raster image outlives the bitmap.
            var memoryRasterImage = Translate32BitBitmapToUnsignedByteRasterImageMask(data);
            bitmap.UnlockBits(data);
            bitmap.Dispose();
            return memoryRasterImage;
        }

        /// <summary>
        /// The generator receives the inverse of volume-to-mask, converted to the Ok matrix type,
        /// so it can relate mask pixels to positions in volume space.
        /// </summary>
        internal static BitVolume CreateExtrudedBitVolume(RasterImage extrusionMask, Matrix44 volumeToMaskSpace, Bounds3 imageStackBounds, bool sculptInside)
        {
            var bitVolumeGenerator = new ExtrudedShapeBitTreeGenerator(imageStackBounds);
            var extrudedVolume = bitVolumeGenerator.GenerateBitTreeFromBitmap(extrusionMask, OkConversion.ToOkMatrix(volumeToMaskSpace.Invert()));

            return sculptInside ? extrudedVolume : extrudedVolume.Invert();
        }

    }
}
