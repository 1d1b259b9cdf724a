/*
 * Snapshot of a key view. The constructor copies its identifier, flag, description and state once,
 * the setters are private, and the base class ignores PropertyChanged subscriptions, so the copy
 * never reports changes.
 */
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// An immutable copy of a key view.
    /// </summary>
    public class ImmutableKeyView : ImmutableINotifyPropertyChanged, IKeyView
    {
        #region Constructor

        public ImmutableKeyView(IKeyView source)
        {
            Id = source.Id;
            Flagged = source.Flagged;
            Description = source.Description;
            // Only the reference is copied, so the state object is shared with the source.
            KeyViewState = source.KeyViewState;
        }

        #endregion

        #region Implementation of IKeyView

        public IKeyViewState KeyViewState { get; private set; }

        public bool Flagged { get; private set; }

        public int Id { get; private set; }

        public string Description { get; private set; }

        #endregion
    }
}
