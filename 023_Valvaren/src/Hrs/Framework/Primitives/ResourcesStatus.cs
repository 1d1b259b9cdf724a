/*
 * Resource flags in which AllAvailable (3) equals MprAvailable (1) plus VRAvailable (2).
 */
using System;

namespace Valvaren.Hrs.Framework.Primitives
{
	[Flags]
	public enum ResourcesStatus : int
	{
		None = 0,
		MprAvailable = 1,
		VRAvailable = 2,
		AllAvailable = 3,
	}
}
