/*
 * Has only a private constructor, so no instance can be made.
 */
using msclr.interop;

namespace Valvaren.Hrs.CliUtils
{
	internal class BstrUtil
	{
		private BstrUtil()
		{
		}
	}
}
