namespace Ok.Analysis.Segmentation
{
    /// <summary>
    /// Necessary for correct implementation of segmentation routines.
    /// </summary>
    internal class EmptyAction
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        public static void DoNothing()
        {
            
        }
    }
}
