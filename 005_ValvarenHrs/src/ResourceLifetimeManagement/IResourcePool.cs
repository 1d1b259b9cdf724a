/*
 * Declares a pool that is told which resource names are pinned and which others are in use.
 */
namespace Valvaren.Hrs.ResourceLifetimeManagement
{
	using System;
	using System.Collections.Generic;

	public interface IResourcePool
	{
		void UpdateResourceRelevance( IEnumerable<String> pinnedResources, IEnumerable<String> otherResourcesInUse );
	}
}
