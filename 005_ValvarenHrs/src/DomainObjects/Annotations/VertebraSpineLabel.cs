using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// Represents a spinal (vertebra) annotation overlaid onto one or more image sequences.
    /// </summary>
    [DataContract(Name = "VertebraSpineLabel", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class VertebraSpineLabel : SpineLabel<VertebraLabel>, IExtensibleDataObject
    {
        /// <summary>
        /// Holds members from newer or older contract versions that this type does not declare, so
        /// a round trip through WCF keeps them.
        /// </summary>
        ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="VertebraSpineLabel"/> class.
        /// </summary>
        /// <param name="label">The spinal label on the vertebra.</param>
        /// <param name="id">The id of the annotation.</param>
        /// <param name="temporary">Indicates whether the annotation is temporary or not.</param>
        /// <param name="annotationPlane">The plane of the rounded rectangle marker and text.</param>
        /// <param name="anchorPoint">The anchor point in patient coordinates of the rounded rectangle marker referred to by the spinal label.</param>
        /// <param name="textOffset">The offset of the center of the text from the anchor point of the rounded rectangle marker.</param>
        /// <param name="foreground">The foreground color of the text or line marker.</param>
        /// <param name="fontSize">The font size of the text.</param>
        /// <param name="thickness">The thickness of the line (vertexes).</param>
        /// <param name="originatingContext">The context in which the annotation is being placed or the context of the content image in which the placement activity was initiated.</param>
        public VertebraSpineLabel(
            VertebraLabel label,
            Guid id,
            bool temporary,
            AnnotationPlane annotationPlane,
            Vector3 anchorPoint,
            Vector3 textOffset,
            System.Windows.Media.Color foreground,
            double fontSize,
            double thickness,
            AnnotationPlacementContext originatingContext
        )
            : base(
            label,
            id,
            temporary,
            annotationPlane,
            anchorPoint,
            textOffset,
            foreground,
            fontSize,
            thickness,
            originatingContext
        )
        {
        }

        /// <summary>
        /// Gets the anchor point based on a location.
        /// </summary>
        /// <param name="location">The seed location of either a line or rounded rectangle marker.</param>
        /// <returns>A 3D point.</returns>
        public static Vector3 GetAnchorPoint(Vector3 location)
        {
            // The anchor is the seed location unchanged; a vertebra label adds no offset or
            // snapping to it.
            return location;
        }

        /// <summary>
        /// See <see cref="IExtensibleDataObject"/>
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Returns whatever the data contract serializer stored on deserialization; null when
            // the object was built locally.
            get
            {
                return _extensionDataObject;
            }

            set
            {
                _extensionDataObject = value;
            }
        }
    }
}
