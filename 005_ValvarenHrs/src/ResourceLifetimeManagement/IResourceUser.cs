/*
 * Declares a user that reports the resource it is using as a string.
 */
namespace Valvaren.Hrs.ResourceLifetimeManagement
{
	using System;

	public interface IResourceUser
	{
		String ResourceInUse { get; }
	}
}
