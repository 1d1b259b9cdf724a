/*
 * Geometry helpers that relate view, image and target spaces. They provide fixed unit axes for
 * view and image space, the center and outline of a view in pixels, an image's extent and center
 * in mm, and the look direction implied by a view-to-target matrix.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
namespace Valvaren.Hrs.Common.Tools
{
    using System;

    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Framework.Model.Control;
    using Valvaren.Hrs.Framework.Transform;

    public static class TransformSpaceHelpers
    {
        public static readonly Vector3 ViewLook = new Vector3(0, 0, 1);

        public static readonly Vector3 ViewAcross = new Vector3(1, 0, 0);

        public static readonly Vector3 ViewDown = new Vector3(0, 1, 0);

        public static readonly Vector3 ImageLook = new Vector3(0, 0, 1);

        public static readonly Vector3 ImageAcross = new Vector3(1, 0, 0);

        public static readonly Vector3 ImageDown = new Vector3(0, 1, 0);

        public static Vector3 ViewCenter(this IntegerSize2 viewSize)
        {
            // This is the center of the pixel grid, not of its outer edge: a 512 by 256 view gives
            // (255.5, 127.5, 0).
            return new Vector3((viewSize.Width - 1) / 2.0, (viewSize.Height - 1) / 2.0, 0);
        }

        public static Size2 ImageSizeInMM(IImage image)
        {
            var imageVolumeVoxelSize = image.PixelSize;

            // The extent runs from the first to the last pixel center, hence count minus one: 512
            // pixels at 0.5 mm give 255.5 mm.
            return new Size2(
                imageVolumeVoxelSize.Width * (image.SizeInPixels.Width - 1),
                image.PixelSize.Height * (image.SizeInPixels.Height - 1));
        }

        public static Vector3 ImageCenterInMM(this IImage image)
        {
            var imageSizeInMM = ImageSizeInMM(image);
            var columnDirection = image.RowOrientation.ScalarMultiply(imageSizeInMM.Width * 0.5);
            var rowDirection = image.ColumnOrientation.ScalarMultiply(imageSizeInMM.Height * 0.5);

            // Starting from image.Position, the center lies half the width along RowOrientation
            // and half the height along ColumnOrientation.
            return image.Position.Add(columnDirection).Add(rowDirection);
        }

        public static Polygon ViewPolygon(IntegerSize2 viewSize)
        {
            // Unlike ViewCenter, the outline uses the full width and height as its far corners.
            return new Polygon(new[]
            {
                new Vector2(0, 0),
                new Vector2(viewSize.Width, 0),
                new Vector2(viewSize.Width, viewSize.Height),
                new Vector2(0, viewSize.Height)
            });
        }

        public static Vector3 GetViewLook(this Matrix44 transformFromViewToTargetSpace)
        {
            // Where the view across and view down vectors lie in the target space.
            var viewAcrossDirectionInTargetSpace = transformFromViewToTargetSpace.Transform33(ViewAcross);
            var viewDownDirectionInTargetSpace = transformFromViewToTargetSpace.Transform33(ViewDown);

            // The cross product of the across and down vectors becomes the 'look' vector for the view.
            var viewLookDirectionInTargetSpace = viewAcrossDirectionInTargetSpace
                .CrossProduct(viewDownDirectionInTargetSpace)
                .Normalize();

            // With an identity matrix, across (1,0,0) crossed with down (0,1,0) gives (0,0,1),
            // which matches ViewLook. Normalizing removes any scaling the matrix applies to the
            // axes.
            return viewLookDirectionInTargetSpace;
        }
    }
}
