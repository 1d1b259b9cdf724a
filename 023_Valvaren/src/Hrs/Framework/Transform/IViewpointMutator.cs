/*
 * Declares setting a nullable viewpoint vector together with an invariant flag.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    using System;

    public interface IViewpointMutator
    {
        void SetViewpoint(Nullable<Vector3> viewpoint, bool invariant);
    }
}
