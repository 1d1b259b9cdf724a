using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Load Time extensibility point which contains the exceptional or special behaviour which has to be done to show
    /// a seperate RH Toolbar Item. This serves some of the non identical requirements.
    ///  In future, this can be extended with more behaviours and could be rendered as a generic provider.
    /// </summary>
    public interface IMenuProvider
    {
        /// <summary>
        /// Left as a method, with the analysis warning suppressed, because it builds and returns a
        /// menu object.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        object GetMenu();
        /// <summary>
        /// Stable identity of the provider, so it can be told apart from others whose DisplayName
        /// is the same.
        /// </summary>
        Guid Id { get; }
        string DisplayName { get; }
        string IconName { get; }
        Type ViewType { get; }
        /// <summary>
        /// A flags value: one provider may appear in preferences, the context menu and the toolbar
        /// at once.
        /// </summary>
        MenuProviderModes Mode { get; }
    }
}
