/*
 * Anatomical directions, with Unknown first as the enum's zero value.
 */
using System.Windows;

namespace Valvaren.Hrs.DomainObjects
{
    public enum PatientOrientation
    {
        Unknown,
        Right,
        Left,
        Superior,
        Inferior,
        Anterior,
        Posterior
    };
}
