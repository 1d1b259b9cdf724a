/*
 * Chooses the view types offered for a modality: MG gets only Spr, CT and MR get every MPR
 * orientation followed by every VR display view, and any other modality gets none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.PresentationModel
{
	public static class ModalityViewTypes
	{
		public static IEnumerable<ViewType> GetViewTypesForModality(Modality modality)
		{
			if (modality == null)
			{
				throw new ArgumentNullException("modality");
			}

			if (modality.Equals(Modalities.MG))
			{
				return new [] {ViewTypes.Spr};
			}

			if (modality.Equals(Modalities.CT) ||
				modality.Equals(Modalities.MR))
            {
				return MprOrientationViewTypes.All.Concat(VRDisplayViewTypes.All);
            }

			return Enumerable.Empty<ViewType>();
		}
	}
}
