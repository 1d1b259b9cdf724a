/*
 * A study presentation that may supply a style server through a try-get call.
 */
using Valvaren.Hrs.DomainObjects.IP;

namespace Valvaren.Hrs.DomainObjects
{
    public interface IStudyPresentation
    {
        bool TryGetStyleServer(out IStyleServer styleServer);
    }
}
