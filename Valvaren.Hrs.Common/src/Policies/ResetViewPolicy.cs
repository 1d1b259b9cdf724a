/*
 * Builds the default MPR and SPR intersection points as derived states that stay invalid until
 * their inputs qualify.
 */
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using System;
using System.Linq;

namespace Valvaren.Hrs.Common.Policies
{
   public static class ResetViewPolicy
   {
      public static IInvalidatingReadOnlyState<Vector3> CreateDefaultMprIntersectionPointState(
         IReadOnlyState<ImmutableCollection<IImage>> volumeImages)
      {
         return volumeImages
            .InvalidWhen(o => o.Count < 2)
            .Derived(CenterOfFirstImage.GetCenterOfFirstImage);
      }

      public static IInvalidatingReadOnlyState<Vector3> CreateDefaultSprIntersectionPointState(IVolume3d volume)
      {
         // A null volume gives a null reference image through the null-conditional access, and
         // InvalidWhen then flags it instead of letting ImageCenterInMM run on null.
         return ConstantState
            .Create(volume?.RefImage)
            .InvalidWhen(o => o == null)
            .Derived(o => o.ImageCenterInMM());
      }
   }
}
