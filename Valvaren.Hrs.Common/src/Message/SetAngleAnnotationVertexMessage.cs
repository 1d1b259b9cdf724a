using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A message to set the vertex of an angle annotation.
    /// </summary>
    public class SetAngleAnnotationVertexMessage : AnnotationMessage
    {
        /// <summary>
        /// Create a new SetAngleAnnotationVertexMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Message annotation id</param>
        /// <param name="vertex">Message vertex location</param>
        public SetAngleAnnotationVertexMessage(MessageSource source, Guid annotationId, Vector3 vertex)
            : base(source, annotationId)
        {
            // Vector3 is stored as given; no range or finiteness check is made on the vertex.
            Vertex = vertex;
        }

        /// <summary>
        /// New vertex location of the annotation named by the base message.
        /// </summary>
        public Vector3 Vertex { get; private set; }
    }
}
