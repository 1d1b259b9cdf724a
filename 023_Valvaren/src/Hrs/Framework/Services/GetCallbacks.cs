/*
 * Delegate that supplies a collection of IVolumeEvents callbacks.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services
{
	public delegate ICollection<IVolumeEvents> GetCallbacks();
}
