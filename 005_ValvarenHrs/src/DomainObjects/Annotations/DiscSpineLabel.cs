/*
 * Defines the disc-level spine label, a SpineLabel whose label value is a DiscLabel. Its
 * constructor passes every argument unchanged to the base, and it takes part in data-contract
 * serialization, keeping unknown serialized members in its own extension field.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    [DataContract(Name = "DiscSpineLabel",
        Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public sealed class DiscSpineLabel : SpineLabel<DiscLabel>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        ///<summary>
        /// Initializes a new instance of the Valvaren.Hrs.DomainObjects.Annotations.DiscSpineLabel class.
        ///</summary>
        public DiscSpineLabel(DiscLabel label, Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(label, id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
        }

        /// <summary>
        /// Returns the given location unchanged, so a disc label is anchored exactly at that point.
        /// </summary>
        public static Vector3 GetAnchorPoint(Vector3 location)
        {
            return location;
        }

        /// <summary>
        /// Overrides the base property, so the extension data lives in this class's field rather
        /// than SpineLabel's.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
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
