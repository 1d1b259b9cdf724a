/*
 * Maps VRDisplayType.MIP to ViewTypes.VRMIP and SVR to ViewTypes.VRColor; All applies this to
 * every enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.PresentationModel
{
	public static class VRDisplayViewTypes
	{
		public static ViewType GetViewType(VRDisplayType enumValue)
		{
			switch (enumValue)
			{
				case VRDisplayType.MIP:
					return ViewTypes.VRMIP;

				case VRDisplayType.SVR:
					return ViewTypes.VRColor;

				default:
					throw new ArgumentOutOfRangeException("enumValue");
			}
		}

		public static IEnumerable<ViewType> All
		{
			// The Select is lazy, so an unmapped value throws only when enumeration reaches it.
			get { return EnumHelpers.GetEnumValues<VRDisplayType>().Select(o => GetViewType(o)); }
		}

	}
}
