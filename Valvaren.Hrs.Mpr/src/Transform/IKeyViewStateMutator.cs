/*
 * Declares updating a view state with a patient-to-linked-patient matrix.
 */
using Valvaren.Hrs.Common.Model;

namespace Valvaren.Hrs.Mpr.Transform
{
    public interface IKeyViewStateMutator
    {
        void UpdateKeyViewState(IViewStateMpr viewState, Matrix44 patientToLinkedPatient);

    }
}
