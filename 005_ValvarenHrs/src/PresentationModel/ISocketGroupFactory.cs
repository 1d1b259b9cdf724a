/*
 * Declares a factory that builds one socket group from a sequence of view types.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System.Collections.Generic;

	using GuildCS.Extensions.System.Collections.Generic;
	using GuildCS.Prelude;

	public interface ISocketGroupFactory
	{
		IViewContextSocketGroup CreateSocketGroup( IEnumerable<ViewType> viewTypes );
	}
}
