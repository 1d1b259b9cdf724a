using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.PresentationModel;
using System;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using System.Text;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Defines a derived state of <see cref="Demographics"/> values considering text overlays mode.
    /// </summary>
    public abstract class DerivedDemographics : SimpleDerivedStateCache<Demographics>
    {
        // Display mode for text overlays (patient info, annotation info etc.)
        private IReadOnlyState<TextOverlaysMode> _textOverlaysMode;

        // Show Caution Messages
        private IReadOnlyState<ImmutableCollection<string>> _cautionMessages;

        /// <summary>
        /// Constructor for use when a derived demographics class does not need
        /// an input state for text overlays mode or caution messages
        /// </summary>
        protected DerivedDemographics()
        {
        }

        /// <summary>
        /// Constructor for DerivedDemographics
        /// </summary>
        /// <param name="textOverlaysMode">State containing TextOverlaysMode</param>
        /// <param name="cautionMessages">State containing all the current caution messages</param>
        protected DerivedDemographics(
            IReadOnlyState<TextOverlaysMode> textOverlaysMode,
            IReadOnlyState<ImmutableCollection<string>> cautionMessages)
        {
            _textOverlaysMode = textOverlaysMode;
            _cautionMessages = cautionMessages;

            // The parameterless constructor registers no inputs and leaves the mode state null, so
            // a subclass using it must not rely on this DoComputation.
            AcceptInput("TextOverlaysMode", _textOverlaysMode);
            AcceptInput("CautionMessages", _cautionMessages);
        }

        /// <summary>
        /// The computation logic for the derived demographics states
        /// based on TextOverlaysMode
        /// </summary>
        protected override Demographics DoComputation()
        {
            // The levels build on each other: Minimal receives the None result and Full receives
            // the Minimal result, so each level can keep or replace the text of the one below.
            Demographics demographics = ConstructNoneDemographics();

            TextOverlaysMode mode = _textOverlaysMode.Value;

            if (mode != TextOverlaysMode.None)
            {
                demographics = ConstructMinimalDemographics(demographics);
            }

            // Full runs after Minimal, so in Full mode both steps are applied in order.
            if (mode == TextOverlaysMode.Full)
            {
                demographics = ConstructFullDemographics(demographics);
            }

            return demographics;
        }

        /// <summary>
        /// Constructs the demographics to display at the threshold of TextOverlaysMode.None and TextOverlaysMode.Minimal
        /// </summary>
        protected virtual Demographics ConstructNoneDemographics()
        {
            // The base levels return null; a subclass that overrides only some of them can pass
            // null on to the next level.
            return null;
        }

        /// <summary>
        /// Constructs the demographics to display at the threshold of TextOverlaysMode.Minimal and TextOverlaysMode.Full
        /// </summary>
        /// <param name="noneDemographics">The demographics stored at the None threshold</param> 
        protected virtual Demographics ConstructMinimalDemographics(Demographics noneDemographics)
        {
            return null;
        }

        /// <summary>
        /// Constructs the demographics to display above the threshold of TextOverlaysMode.Full
        /// </summary>
        /// <param name="minimalDemographics">The demographics stored at the Minimal threshold</param> 
        protected virtual Demographics ConstructFullDemographics(Demographics minimalDemographics)
        {
            return null;
        }

        /// <summary>
        /// Removes any trailing newline character (defined in <see cref="Environment"/>) in <paramref name="text"/>.
        /// </summary>
        /// <param name="text">The text for which to remove newlines; must not be null.</param>
        /// <returns>The text without newlines (will be empty at the smallest).</returns>
        protected static string RemoveTrailingNewLineCharacters(StringBuilder text)
        {
            // Check for empty
            if (text.Length == 0)
            {
                return String.Empty;
            }

            // This uses the length of the platform newline (Environment.NewLine)
            string newline = Environment.NewLine;
            // Removes at most one trailing newline, and only when the text really ends with
            // Environment.NewLine; text shorter than the newline is left as it is.
            if (text.Length >= newline.Length)
            {
                text.Replace(newline, null, text.Length - newline.Length, newline.Length);
            }

            return text.ToString();
        }

        /// <summary>
        /// Appends the field and, if asked, a newline; null or empty fields add nothing, so no
        /// blank lines appear for missing data.
        /// </summary>
        protected static StringBuilder AppendFieldIfItExists(StringBuilder builder, string demographicsFieldToAppend, bool appendNewLine)
        {
            if (!String.IsNullOrEmpty(demographicsFieldToAppend))
            {
                builder.Append(demographicsFieldToAppend);
                if (appendNewLine)
                {
                    builder.AppendLine();
                }
            }

            return builder;
        }
    }
}
