/*
 * SetState takes a stream, and GetState returns one, holding the working-set state.
 */
using System.IO;

namespace Valvaren.Hrs.DomainObjects
{
    public interface IWorkingSet
    {
        void SetState(Stream studyPresentation);
        Stream GetState();
    }
}
