/*
 * Holds the fixed view types as public static fields keyed by short ids, and resolves an id back
 * to its instance by reflecting over those fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Valvaren.Hrs.PresentationModel
{
	public static class ViewTypes
	{
		public static readonly ViewType MprAxial = new ViewType("AX");
		public static readonly ViewType MprCoronal = new ViewType("COR");
		public static readonly ViewType MprSagittal = new ViewType("SAG");
		public static readonly ViewType VRColor = new ViewType("VR");
		public static readonly ViewType VRMIP = new ViewType("MIP");
		public static readonly ViewType Spr = new ViewType("SPR");
		public static readonly ViewType Blank = new ViewType("BLANK");
		
		internal static IEnumerable<ViewType> All
		{
			get 
			{
				// Each call finds every public static ViewType field by reflection, so a field
				// added above is found by GetViewTypeForId without any other registration.
				return 
				from fieldInfo in typeof(ViewTypes).GetFields(BindingFlags.Static | BindingFlags.Public)
				where fieldInfo.FieldType == typeof(ViewType)
				select (ViewType)fieldInfo.GetValue(null);
			}
		}
		
		public static ViewType GetViewTypeForId(string viewTypeId)
		{
			// "3D" is accepted as an alias for VRColor, whose own id is "VR".
			if (viewTypeId == "3D")
			{
				return VRColor;
			}

			// An id that matches no field gives FirstOrDefault's default instead of an exception.
			return All.FirstOrDefault(o => o.Id == viewTypeId);
		}
	}
}
