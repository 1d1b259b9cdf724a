using System;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// Whether a view's annotations are persistent or temporary, with the reasons that force them
    /// temporary and the rights the user has; the flags combine.
    /// </summary>
    [Flags]
    public enum AnnotationMode
    {
        None = 0,
        Persistent = 0x1,
        Temporary = 0x2,
        ZeusLicenceUnavailable = 0x4,
        FeatureNotAvailableSavedDerivedView = 0x8,
        FeatureNotAvailableSavedKeyViewsInHRSD = 0x10,
        StudyIsPgp = 0x20,
        StudyIsDeleted = 0x40,
        StudyOfAnotherTypeIsLocked = 0x80,
        UserCannotLockStudy = 0x100,
        UserCannotEditPersistentAnnotations = 0x200,
        UserCannotSaveDerivedView = 0x400,
        UserCanDeletePersistentAnnotations = 0x800,
        UserCanTemporaryDeletePersistentAnnotations = 0x1000,
        AllowedToUsePersistentAnnotationsInHRSD = 0x2000,
        UserDefinedVolume = 0x4000,
        AllowTempResult = 0x8000,
        AllowResultDisplay = 0x10000
    }

    /// <summary>
    /// The annotation operation whose persistence IsTemporaryForced decides.
    /// </summary>
    public enum AnnotationOperations
    {
        AnnotationDelete,
        AnnotationDeleteAll
    }
}
