namespace Valvaren.Hrs
{
    /// <summary>
    /// Defines immutable interface for editing object.
    /// </summary>
    public interface IEditableText
    {
        /// <summary>
        /// Gets value indicating whether edit mode is enabled.
        /// </summary>
        bool BeingEdited { get; }

        /// <summary>
        /// Gets the text selection.
        /// </summary>
        IntegerRange SelectedText { get; }

        /// <summary>
        /// Gets insertion point.
        /// </summary>
        int InsertionPoint { get; }

        /// <summary>
        /// Creates a copy of this object with the specified value of the <see cref="IEditableText.BeingEdited"/> property.
        /// </summary>
        /// <param name="beingEdited">A value of the <see cref="IEditableText.BeingEdited"/> property of the returned object.</param>
        /// <returns>Copy of this object with the specified value of the <see cref="IEditableText.BeingEdited"/> property.</returns>
        IEditableText WithBeingEdited(bool beingEdited);

        /// <summary>
        /// Creates a copy of this object with the specified value of the <see cref="IEditableText.SelectedText"/> property.
        /// </summary>
        /// <param name="selectedText">A value of the <see cref="IEditableText.SelectedText"/> property of the returned object.</param>
        /// <returns>Copy of this object with the specified value of the <see cref="IEditableText.SelectedText"/> property.</returns>
        IEditableText WithSelectedText(IntegerRange selectedText);

        /// <summary>
        /// Creates a copy of this object with the specified value of the <see cref="IEditableText.InsertionPoint"/> property.
        /// </summary>
        /// <param name="insertionPoint">A value of the <see cref="IEditableText.InsertionPoint"/> property of the returned object.</param>
        /// <returns>Copy of this object with the specified value of the <see cref="IEditableText.InsertionPoint"/> property.</returns>
        IEditableText WithInsertionPoint(int insertionPoint);
    }
}
