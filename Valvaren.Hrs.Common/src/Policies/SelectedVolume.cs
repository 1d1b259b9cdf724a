using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Common.Policies
{
   using JetBrains.Annotations;
   using System;
   using System.Collections.Generic;
   using System.Linq;

   /// <summary>
   /// Picks the active volume; the preferred volume wins only when it is in the list, and otherwise
   /// a single available volume is chosen.
   /// </summary>
   public static class SelectedVolume
   {
      /// <summary>
      ///   <para> Derive the currently selected <see cref="IVolume3d"/> from:</para>
      ///   <para> -  A list of available volumes</para>
      ///   <para> -  A preferred volume</para>
      ///   <para></para>
      ///   <para> The following rules apply:</para>
      ///   <para> a. If there are no volumes, then no volume is selected</para>
      ///   <para> b. If there is one volume, then it is selected</para>
      ///   <para> c. If multiple volumes, and the user selected volume satisfies :</para>
      ///   <para>    -  The current user selected volume's id is in the list of available volumes, then it remains the selected volume</para>
      ///   <para>    -  The user selected volume id is <b>not</b> in the list, then no volume is selected</para>
      /// </summary>
      /// <param name="sequenceVolumes">Available volumes</param>
      /// <param name="preferredVolume">
      /// A preferred volume if it is available
      /// </param>
      /// <returns>
      ///   <para> One of the available volumes, or <b>null</b> depending on the application of</para>
      ///   <para> business rules above.</para>
      /// </returns>
      [CanBeNull]
      public static IVolume3d GetSelectedVolume([NotNull, ItemNotNull] this IList<IVolume3d> sequenceVolumes,
                                                [CanBeNull] IVolume3d preferredVolume)
      {
         // Contains below would throw on a null list, so this is reported as an argument error up
         // front.
         if (sequenceVolumes == null)
         {
            throw new ArgumentNullException(nameof(sequenceVolumes));
         }

         // A preference not in the list, including a stale one after the list changes, is dropped;
         // a null preference falls through the same way.
         if (!sequenceVolumes.Contains(preferredVolume))
         {
            preferredVolume = null;
         }

         if (preferredVolume != null)
         {
            return preferredVolume;
         }

         // With two or more volumes and no valid preference, nothing is selected rather than
         // guessing; the null check on the list is always true here.
         if (sequenceVolumes != null
             && sequenceVolumes.Count == 1
             && sequenceVolumes[0] != null)
         {
            return sequenceVolumes[0];
         }

         return null;
      }
   }
}
