namespace Valvaren.Hrs
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Xml.Serialization;

    using Valvaren.Hrs.DomainObjects;

    /// <summary>
    /// Floating window size for a modality and a resolution.
    /// </summary>
    public class FloatingWindowInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingWindowInformation"/> class.
        /// </summary>
        /// <param name="modality">The modality.</param>
        /// <param name="resolution">The resolution.</param>
        /// <param name="floatingWindowSize">The floating window size.</param>
        public FloatingWindowInformation(string modality, Rect resolution, Rect floatingWindowSize)
        {
            // The modality text is parsed through Modality.FromString. Whatever that parser
            // accepts or rejects for unknown or empty codes applies to this constructor.
            this.Modality = Modality.FromString(modality);
            this.Resolution = resolution;
            this.FloatingWindowSize = floatingWindowSize;
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FloatingWindowInformation"/> class.
        /// </summary>
        /// <param name="modality">The modality.</param>
        /// <param name="resolution">The resolution.</param>
        /// <param name="floatingWindowSize">The floating window size.</param>
        public FloatingWindowInformation(Modality modality, Rect resolution, Rect floatingWindowSize)
        {
            // This constructor stores the given modality instance as it is. Unlike the string
            // overload, it does no parsing.
            this.Modality = modality;
            this.Resolution = resolution;
            this.FloatingWindowSize = floatingWindowSize;
        }

        /// <summary>
        /// Gets the modality.
        /// </summary>
        public Modality Modality { get; internal set; }

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        public Rect Resolution { get; internal set; }

        /// <summary>
        /// Gets or sets the size of the floating window.
        /// </summary>
        public Rect FloatingWindowSize { get; set; }
    }
}
