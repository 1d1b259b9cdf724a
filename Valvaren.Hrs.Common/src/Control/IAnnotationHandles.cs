/*
 * Exposes annotation handle positions as a read-only list of three-component vectors.
 */
using System.Collections.ObjectModel;

namespace Valvaren.Hrs.Common.Control
{
    public interface IAnnotationHandles
    {
        ReadOnlyCollection<Vector3> AnnotationHandles { get; }
    }
}
