/*
 * Builds root ImageSequenceGroup objects, each new per call, whose behavior is fixed by a chain of
 * nested generic group types ending in a PreVolume over a volume factory.
 */
using Valvaren.Hrs.DomainObjects.VolumeGeneration;
using Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups;

namespace Valvaren.Hrs.DomainObjects
{
	public static class VolumeCreator
	{
		public static ImageSequenceGroup GetVolumeCreator()
		{
			ImageSequenceGroup rootGroup = new ImageSequenceGroup(
				new AllImagesGroup<
					ImageGroupByFor<
						ImageGroupByOrientation<
							ImageGroupBySize<
								ImageGroupByParallelPlane<
									PreVolume<
										VolumeFactory>>>>>>());

			return rootGroup;
		}

		/// <summary>
		/// Differs from GetVolumeCreator only in nesting order, with the parallel-plane stage
		/// placed before orientation and size, and in ending with UserDefinedVolumeFactory.
		/// </summary>
		public static ImageSequenceGroup GetUserDefinedVolumeCreator()
		{
			ImageSequenceGroup rootGroup = new ImageSequenceGroup(
				new AllImagesGroup<
					ImageGroupByFor<
						ImageGroupByParallelPlane<
							ImageGroupByOrientation<
								ImageGroupBySize<
									PreVolume<
										UserDefinedVolumeFactory>>>>>>());

			return rootGroup;
		}
	}
}
