namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Defines a group of frames-of-reference
    /// </summary>
    /// <remarks>
    /// A context provides a set of frames-of-references that can be registered
    /// together. Changing the registration for one frame-of-reference will automatically
    /// change its registration to others in the same context. A frame-of-reference
    /// can only be in one context.
    /// </remarks>
    public interface IRegistrationContext
    {
        /// <summary>
        /// Get a collection of frames-of-references in the current context instance.
        /// </summary>
        ImmutableCollection<IFrameOfReference> FramesOfReference { get; }
    }
}
