/*
 * Maps each Orientation to its MPR view type from ViewTypes; All applies that mapping to every
 * value EnumHelpers returns for the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.PresentationModel
{
	public static class MprOrientationViewTypes
	{
		public static ViewType GetViewType(Orientation enumValue)
		{
			switch(enumValue)
			{
				case Orientation.Axial:
					return ViewTypes.MprAxial;
				
				case Orientation.Coronal:
					return ViewTypes.MprCoronal;
				
				case Orientation.Sagittal:
					return ViewTypes.MprSagittal;
				
				default:
					// Because All maps every enum value, adding an Orientation member without a
					// case here makes enumerating All throw.
					throw new ArgumentOutOfRangeException("enumValue", enumValue + " not supported");
			}
		}
		
		public static IEnumerable<ViewType> All
		{
			get { return EnumHelpers.GetEnumValues<Orientation>().Select(o => GetViewType(o)); }
		}
	}
}
