namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// Current view the Annotation is placed upon
    /// </summary>
	public enum AnnotationPlacementContext
    {
        /// <summary>
        /// The values are set explicitly; None is 2, not 0, so a default-initialized value means
        /// MPR.
        /// </summary>
        MPR = 0,
        VR = 1,
        None = 2
    }
}
