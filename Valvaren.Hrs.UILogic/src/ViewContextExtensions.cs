/*
 * Checks whether a view context can do MPR or SPR, which split on whether the sequence is DBT. It
 * builds user-defined volumes from the context's set MPR range on the WPF dispatcher thread,
 * adding only volumes the sequence does not already hold. It also adds a reverse-order RemoveAll
 * helper for IList. Each entry point quietly returns false or does nothing when the context lacks
 * the needed interfaces or data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using log4net;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.VolumeGeneration;
using Valvaren.Hrs.PresentationModel;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.UILogic
{
	public static class ViewContextExtensions
	{
		#region methods

		/// <summary>
		/// Determines whether this <paramref name="context" /> is in a state where it makes sense to do MPR.
		/// </summary>
		/// <param name="context"> The context. </param>
		/// <returns> </returns>
		public static bool CanDoMpr([NotNull] this IViewContext context)
		{
            var ctxId = context as IContextSequence;

			// MPR needs a sequence that is not DBT, has at least one volume, and is shown in a
			// display area that is not the stage's own desktop.
			return ctxId != null
                && ctxId.Sequence != null 
                && ctxId.Sequence.Value != null 
                && ctxId.Sequence.Value.Volumes != null 
				&& ctxId.Sequence.Value.Volumes.Count > 0
				&& !ctxId.Sequence.Value.IsDbt
				&& context.DisplayArea != null
				&& context.DisplayArea.Stage != null
				&& !ReferenceEquals(context.DisplayArea , context.DisplayArea.Stage.Desktop);
		}

		/// <summary>
		/// Determines whether this <paramref name="context" /> is in a state where it makes sense to do SPR (for dbt).
		/// </summary>
		/// <param name="context"> The context. </param>
		/// <returns> </returns>
        public static bool CanDoSpr([NotNull] this IViewContext context)
		{
            var ctxId = context as IContextSequence;

			// This mirrors CanDoMpr except that the sequence must be DBT, so for any one context
			// at most one of the two returns true.
			return ctxId != null
                && ctxId.Sequence != null 
                && ctxId.Sequence.Value != null 
                && ctxId.Sequence.Value.IsDbt
                && ctxId.Sequence.Value.Volumes != null
                && ctxId.Sequence.Value.Volumes.Count > 0
				&& context.DisplayArea != null
				&& context.DisplayArea.Stage != null
				&& !ReferenceEquals(context.DisplayArea , context.DisplayArea.Stage.Desktop);
		}

	    public static void GenerateUserDefinedVolumes([NotNull] this IViewContext context)
	    {
            var contextSequence = context as IContextSequence;
            if (contextSequence == null)
                return;
            
            var rangeContextSequence = contextSequence as IMprRange;
            if (rangeContextSequence == null || !rangeContextSequence.RangeIsSet)
                return;

            Dispatcher currentDispatcher = Application.Current.Dispatcher;
	        // The volume list is changed only on the dispatcher thread; from any other thread the
	        // work is sent there with Invoke, which waits until it is done.
	        if (ReferenceEquals(Thread.CurrentThread, currentDispatcher.Thread))
	        {
	            GenerateUserDefinedVolumes(contextSequence, rangeContextSequence.Start.Value, rangeContextSequence.End.Value);
	        }
	        else
	        {
	            currentDispatcher.Invoke(DispatcherPriority.Normal, new Action<IContextSequence, int, int>(GenerateUserDefinedVolumes), contextSequence, rangeContextSequence.Start.Value, rangeContextSequence.End.Value);
	        }
	    }

	    private static void GenerateUserDefinedVolumes([NotNull] IContextSequence contextSequence, int startMprRange, int endMprRange)
	    {
            var log = LogManager.GetLogger(typeof (ViewContextExtensions));
            if (contextSequence.Sequence == null || contextSequence.Sequence.Value == null)
                return;

	        var sequence = contextSequence.Sequence.Value;
	        if (sequence.Volumes == null || sequence.Images == null)
                return;

            var volumeCreator = VolumeCreator.GetUserDefinedVolumeCreator();
            if (volumeCreator == null)
            {
                log.Error("The creation of a used defined volume has failed because a user defined volume creator couldn't be obtained");
                return;
            }
            // Indices count positions in the full image list, and both ends are inclusive: with
            // start 2 and end 4, images at 2, 3 and 4 are taken, and a null at index 3 is skipped
            // without moving the window.
            var imagesInGroup = sequence.Images.Where((img, idx) => img != null && startMprRange <= idx && idx <= endMprRange);

            // Existing volumes are passed in so the creator can reuse them; only returned volumes
            // not already in the sequence are appended.
            var createdVolumes = volumeCreator.GetOrCreateVolumes(imagesInGroup, sequence, sequence.Volumes);
            foreach (var createdVolume in createdVolumes)
            {
                // The check uses reference identity, so a returned volume that is the same object
                // as an existing one is not added twice, while an equal but separate object still
                // is.
                if (sequence.Volumes.Any(v => ReferenceEquals(v, createdVolume)))
                    continue;
                sequence.Volumes.Add(createdVolume);
                log.Info(string.Format(CultureInfo.InvariantCulture, "User defined volume {0} was created.", createdVolume.Id));
            }
	    }

	    public static void RemoveAll<T>(this IList<T> list, Func<T, bool> predicate)
	    {
	        var count = list.Count;
	        // Going from the end means removing an item shifts only items already visited: in [a,
	        // b, c], removing index 2 and then index 1 still leaves index 0 valid.
	        for (int index = count - 1; index > -1; index--)
	        {
	            if (predicate(list[index]))
	            {
	                list.RemoveAt(index);
	            }
	        }
	    }
		#endregion
	}
}
