namespace Ok.Analysis
{
    /// <summary>
    /// Denotes the region of the body in use (in the case of bone segmentation).
    /// </summary>
    public enum AnatomicalRegion
    {
        /// <summary>
        /// Head and neck region.
        /// </summary>
        HeadAndNeck = 3,
        /// <summary>
        /// The thighs.
        /// </summary>
        Thighs = 2,
        /// <summary>
        /// The abdomen.
        /// </summary>
        Abdomen = 1,
        /// <summary>
        /// The thoracic cavity.
        /// </summary>
        Thorax = 0,
        /// <summary>
        /// The unknown region.
        /// </summary>
        All = 4
    }
}
