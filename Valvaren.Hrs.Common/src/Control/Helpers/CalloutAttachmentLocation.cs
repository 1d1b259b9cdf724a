namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// Location at which to attach call-out relative to the annotation.
    /// </summary>
    public enum CalloutAttachmentLocation
    {
        /// <summary>
        /// This is where the callout attaches relative to the annotation.
        /// </summary>
        TopLeft,
        MiddleLeft,
        MiddleRight,
        Center
    }
}
