/*
 * Describes an ellipse in patient space by a center, unit up and across axes, and a magnitude for
 * each axis. Each With method returns an IEllipseAnnotation with the given sizes, the given axis
 * directions, or both applied at once.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    public interface IEllipseAnnotation
    {
        #region Public Methods

        Vector3 CenterInPatient { get; }
        Vector3 NormalizedUpAxisInPatient { get; }
        Vector3 NormalizedAcrossAxisInPatient { get; }
        double UpAxisMagnitude { get; }
        double AcrossAxisMagnitude { get; }

        IEllipseAnnotation WithSize(double magnitudeOfUpAxis, double magnitudeOfAcrossAxis);

        IEllipseAnnotation WithNormalizedAxes(Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis);

        IEllipseAnnotation WithAxes(Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis, double magnitudeOfUpAxis, double magnitudeOfAcrossAxis);

        #endregion
    }
}
