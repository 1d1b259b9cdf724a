using System;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Disposable: dispose a provider got from the factory once its labels are no longer needed.
    /// </summary>
    public interface IPatientOrientationLabelsProvider : IDisposable
    {
        /// <summary>
        /// Provides patient orientation labels for a specified annotation plane,
        /// using patient volume as a supplement.
        /// </summary>
        PatientOrientationLabels GetLabels(Valvaren.Hrs.DomainObjects.Annotations.AnnotationPlane annotationPlane);

        /// <summary>
        /// Provides patient orientation labels for a specified annotation plane,
        /// using hardcoded coordinate system.
        /// </summary>
        PatientOrientationLabels GetStandardLabels(Valvaren.Hrs.DomainObjects.Annotations.AnnotationPlane annotationPlane);
    }
}
