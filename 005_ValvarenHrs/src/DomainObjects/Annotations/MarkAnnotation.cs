/*
 * Adds a text label and a show-text flag to the base annotation data, and serializes both as data
 * contract members. Both values are set only by the constructor, through private setters, apart
 * from deserialization. Tolerant equality requires the other object to be a MarkAnnotation, checks
 * the base annotation with the same tolerance, then matches text and flag exactly. Unknown
 * serialized members are kept in ExtensionData so they survive a round trip.
 */
using System;
using System.Windows.Media;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    [DataContract(Namespace = "http://contracts.example/Valvaren.Hrs/2009/08", Name = "MarkAnnotation")]
    public abstract class MarkAnnotation : Annotation, IExtensibleDataObject
    {
        #region Constructors

        protected MarkAnnotation(string text, bool showText, Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
            this.Text = text;
            this.ShowText = showText;
        }

        #endregion Constructors

        #region Public properties

        [DataMember(Name = "Text")]
        public string Text
        {
            get;
            private set;
        }

        [DataMember(Name = "ShowText")]
        public bool ShowText
        {
            get;
            private set;
        }

        #endregion Public properties

        #region Public methods

        public override bool Equals<T>(T other, double tolerance)
        {
            var markAnnotation = other as MarkAnnotation;

            // Tolerance applies only to the base comparison; Text is compared as an exact ordinal
            // string match.
            return ((markAnnotation != null) &&
                (this.Equals((Annotation)markAnnotation, tolerance)) &&
                (this.Text.Equals(markAnnotation.Text)) &&
                (this.ShowText.Equals(markAnnotation.ShowText)));
        }

        #endregion Public methods

        #region Object methods

        /// <summary>
        /// The weights separate the text and flag contributions; for example, ShowText true adds 43
        /// × 1.
        /// </summary>
        public override int GetHashCode()
        {
            return (




                 base.GetHashCode() +
                41 * this.Text.GetHashCode() +
                43 * this.ShowText.GetHashCode());
        }

        #endregion Object methods

        #region Support methods\

        /// <summary>
        /// Equality without tolerance: needs a non-null other, base equality, then the same text
        /// and flag.
        /// </summary>
        protected bool Equals(MarkAnnotation other)
        {
            return ((other != null) &&
                (base.Equals(other)) &&
                (this.Text.Equals(other.Text)) &&
                (this.ShowText.Equals(other.ShowText)));
        }

        #endregion Support methods\

        #region IExtensibleDataObject implementation
        /// <summary>
        /// Filled by the serializer with members this contract does not declare.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
        #endregion IExtensibleDataObject implementation
    }
}
