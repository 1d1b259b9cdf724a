/*
 * Declares a single operation that centres the view on a point of interest.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IPanToPointOfInterestMutator
    {
        void CentreOnPointOfInterest();
    }
}
