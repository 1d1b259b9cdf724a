/*
 * Rejects inputs with fewer than two images, then returns the ImageCenterInMM result for the image
 * with the lowest ImageNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Common.Policies
{
    public static class CenterOfFirstImage
    {
        public static Vector3 GetCenterOfFirstImage(IEnumerable<IImage> images)
        {
            if (images.Count() < 2)
            {
                throw new ArgumentException("[images] contains less than 2 images");
            }
            // For ImageNumbers 5, 2 and 9, image 2 comes first.
            var sorted = images.OrderBy(image => image.ImageNumber);
            var firstImage = sorted.ElementAt(0);
            return firstImage.ImageCenterInMM();
        }
    }
}
