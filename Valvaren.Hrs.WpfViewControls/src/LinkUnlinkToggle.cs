/*
 * Gives a link/unlink toggle button its command, tooltip and image as read-only states. All three
 * are computed by EagerDerived from the same isLinked state, so they depend on that one flag.
 * Callers bind to the three properties and never see the flag directly.
 */
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Input;

namespace Valvaren.Hrs.WpfViewControls
{
    public class LinkUnlinkToggle
    {
        #region Private Variables

        private readonly IReadOnlyState<RoutedHrsCommand> _command;
        private readonly IReadOnlyState<string> _toolTipText;
        private readonly IReadOnlyState<ImageSource> _image;

        #endregion


        #region Constructors

        public LinkUnlinkToggle(IReadOnlyState<bool> isLinked, string linkedTooltipText, string unlinkedTooltipText)
        {
            PreconditionHelper.CheckNotNull(isLinked, "isLinked");
            PreconditionHelper.CheckNotNull(linkedTooltipText, "linkedTooltipText");
            PreconditionHelper.CheckNotNull(unlinkedTooltipText, "unlinkedTooltipText");

            // The command offered is the opposite of the current state. A linked state offers
            // UnlinkSequence and an unlinked state offers LinkSequence.
            _command = isLinked.EagerDerived(x => x ? LinkCommands.UnlinkSequence : LinkCommands.LinkSequence);

            //PASS IN LINK TEXT
            _toolTipText = isLinked.EagerDerived(x => x ? linkedTooltipText : unlinkedTooltipText);
            // The images are looked up by resource key through TryFindResource. A missing
            // "LinkImage" or "UnlinkImage" resource gives a null image instead of throwing.
            _image = isLinked.EagerDerived(x => x 
                ? (ImageSource)Application.Current.TryFindResource("LinkImage") 
                : (ImageSource)Application.Current.TryFindResource("UnlinkImage"));
        }

        #endregion


        #region Public Properties

        public IReadOnlyState<RoutedHrsCommand> Command
        {
            get { return _command; }
        }

        public IReadOnlyState<string> ToolTipText
        {
            get { return _toolTipText; }
        }

        public IReadOnlyState<ImageSource> Image
        {
            get { return _image; }
        }

        #endregion
    }
}
