namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Defines interface of LUT shape.
    /// </summary>
    public interface ILutShape
    {
        /// <summary>
        /// Returns label for LUT shape.
        /// </summary>
        string LabelInUI { get; }

        /// <summary>
        /// Gets or sets value indicating whether this shape is inverted.
        /// </summary>
        bool Inverted { get; set; }

        /// <summary>
        /// Creates a copy of this shape.
        /// </summary>
        /// <returns>Copy of this shape.</returns>
        ILutShape Clone();
    }
}
