/*
 * Declares one operation that takes a main view extension, a collection of extensions and an
 * intra-group extension, and returns a MessageSource.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Mpr.Message;

namespace Valvaren.Hrs.Mpr.Control
{
    public interface ILinkedStateHandler
    {
        MessageSource FindAndAdoptMatchingState(MprViewStateExtension mainViewExtension,
            ImmutableCollection<MprViewStateExtension> viewStateExtensions, MprViewStateExtension intraGroupStateExtension);
    }
}
