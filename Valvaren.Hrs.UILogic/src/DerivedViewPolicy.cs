/*
 * Decides from a key view's flag and annotation state whether a derived image is added or deleted
 * and which annotation changes apply. A key view counts as flagged only when the flag was not set
 * automatically, and only non-temporary annotations count.
 */
using System.Linq;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Sal;

namespace Valvaren.Hrs.UILogic
{
    internal static class DerivedViewPolicy
    {
        public static bool ShouldAddImage(KeyViewController.KeyView keyView)
        {
            var flagged = keyView.Flagged && !keyView.AutomaticFlag;

            var anyAnnotations = keyView.Annotations.Any(an => !an.Temporary);

            return keyView.CurrentSession
                && !keyView.HasLiveDerivedImage
                && (flagged || anyAnnotations);
        }

        /// <summary>
        /// An automatic flag counts as unflagged here, as in ShouldAddImage. In the current session
        /// add needs no live image and delete needs one, so the two are never both true.
        /// </summary>
        public static bool ShouldDeleteImage(KeyViewController.KeyView keyView)
        {
            return keyView.HasLiveDerivedImage
                   && keyView.CurrentSession
                   && (!keyView.Flagged || (keyView.Flagged && keyView.AutomaticFlag))
                   && !keyView.Annotations.Any(an => !an.Temporary);
        }

        /// <summary>
        /// Only the annotation's Temporary flag decides this.
        /// </summary>
        public static bool ShouldAddAnnotation(Annotation annotation, KeyViewController.KeyView keyView)
        {
            return !annotation.Temporary;
        }

        /// <summary>
        /// Every annotation removal is accepted.
        /// </summary>
        public static bool ShouldRemoveAnnotation(Annotation annotation, KeyViewController.KeyView keyView)
        {
            return true;
        }
    }
}
