using System.ComponentModel;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Interface encapsulated frame-of-reference entities
    /// </summary>
    /// <remarks>
    /// This interface contains all the functionality for frame-of-references that we need.
    /// Registration contexts are used to manage frame of reference registrations
    /// </remarks>
    public interface IFrameOfReference : INotifyPropertyChanged, IDispatcherObject
    {
        /// <summary>
        /// Frames that are registered to each other can have their coordinates transformed between
        /// them.
        /// </summary>
        bool IsRegisteredTo(IFrameOfReference other);

        /// <summary>
        /// Throws or fails when not registered; prefer TryGetTransformTo when registration is
        /// uncertain.
        /// </summary>
        Matrix44 GetTransformTo(IFrameOfReference other);

        /// <summary>
        /// Returns false with no usable transform when the two frames are not registered.
        /// </summary>
        bool TryGetTransformTo(IFrameOfReference other, out Matrix44 transform);

        /// <summary>
        /// Registers this frame to another through the given matrix; the context then updates
        /// registrations to the other frames in it.
        /// </summary>
        void Register(IFrameOfReference other, Matrix44 transformToOther);

        /// <summary>
        /// Removes this frame from its registration, so transforms to the other frames no longer
        /// resolve.
        /// </summary>
        void Unregister();

        /// <summary>
        /// A frame belongs to only one context at a time.
        /// </summary>
        IRegistrationContext RegistrationContext { get; }

        /// <summary>
        /// Identifier of the frame, used as a string key.
        /// </summary>
        string ID { get; }
    }
}
