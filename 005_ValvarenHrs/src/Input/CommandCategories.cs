/*
 * Holds one shared CommandCategory instance per category, each built from a Localized label,
 * exposes them through read-only static properties, and converts between categories and two
 * outside forms: a name string and an HrsCommandCategoryType value. Both conversions search the
 * _categories array, whose positions define the numeric type values, and both fall back to the
 * None category when nothing matches. The array is filled from the individual fields during type
 * initialization, so it must stay declared after them.
 */
using System.Linq;
using System;

namespace Valvaren.Hrs.Input
{
    public static class CommandCategories
    {
        /// <summary>
        /// Each property returns the same instance on every call, created once during type
        /// initialization.
        /// </summary>
        public static CommandCategory Mpr
        {
            get { return _mpr; }
        }

        public static CommandCategory Vr
        {
            get { return _vr; }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Hrm")]
        public static CommandCategory HrmIntegration
        {
            get { return _hrmIntegration; }
        }

        public static CommandCategory SendImages
        {
            get { return _sendImages; }
        }

        public static CommandCategory ReOrient
        {
            get { return _reorient; }
        }

        public static CommandCategory PrintImages
        {
            get { return _printImages; }
        }

        public static CommandCategory PatientDocumentation
        {
            get { return _patientDocumentation; }
        }

        public static CommandCategory Miscellaneous
        {
            get { return _miscellaneous; }
        }

        public static CommandCategory Annotations
        {
            get { return _annotations; }
        }

        public static CommandCategory PostProcessing
        {
            get { return _postProcessing; }
        }

        public static CommandCategory MagnifyingGlass
        {
            get { return _magnifyingGlass; }
        }

        public static CommandCategory Workflow
        {
            get { return _workflow; }
        }

        public static CommandCategory IndexViewport
        {
            get { return _indexViewport; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId="Flag")]
        public static CommandCategory Flag
        {
            get { return _flag; }
        }

        public static CommandCategory ImageViewport
        {
            get { return _imageViewport; }
        }

        public static CommandCategory Link
        {
            get { return _link; }
        }

        public static CommandCategory Layout
        {
            get { return _layout; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Bk")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="Sp")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="Bk")]
        public static CommandCategory LoadSaveSpBk
        {
            get { return _loadSaveSpBk; }
        }

        public static CommandCategory WindowLevel
        {
            get { return _windowLevel; }
        }
        
        public static CommandCategory WindowLevel3D
        {
            get { return _windowLevel3D; }
        }

        public static CommandCategory ZoomPan
        {
            get { return _zoomPan; }
        }

        public static CommandCategory Overlays
        {
            get { return _overlays; }
        }

        public static CommandCategory None
        {
            get { return _none; }
        }

        /// <summary>
        /// Scans _categories in order and returns the first whose Name equals catType by ordinal,
        /// case-sensitive string comparison, so with duplicate names the earlier entry wins; with
        /// no match, including a null catType unless some Name is null, it returns _none rather
        /// than null.
        /// </summary>
        public static CommandCategory GetCategoryFromHrsCategoryType(string catType)
        {
            return _categories.FirstOrDefault(c => c.Name == catType) ?? _none;
        }

        public static HrsCommandCategoryType GetHrsCommandCategoryTypeFromCategory(CommandCategory category)
        {
            // Array.IndexOf locates the category using each element's Equals, and that position is
            // cast straight to the enum: _zoomPan at position 1 yields value 1, _overlays at
            // position 21 yields 21.
            int index = Array.IndexOf(_categories, category);
            // A category absent from the array, or a null argument, gives -1 and is mapped to
            // HrsCommandCategoryType.None instead of being cast.
            if (index < 0)
            {
                return HrsCommandCategoryType.None;
            }
            return (HrsCommandCategoryType)index;
        }

        /// <summary>
        /// These fields are initialized in textual order when the class is first touched; each
        /// Localized value is read once, at that moment, and passed to the constructor, and none of
        /// them is reassigned in this class.
        /// </summary>
        private static CommandCategory _mpr = new CommandCategory(Localized.MprCategory);
        private static CommandCategory _vr = new CommandCategory(Localized.VrCategory);
        private static CommandCategory _hrmIntegration = new CommandCategory(Localized.HRMIntegration);
        private static CommandCategory _sendImages = new CommandCategory(Localized.SendImages);
        private static CommandCategory _reorient = new CommandCategory(Localized.ReOrient);
        private static CommandCategory _printImages = new CommandCategory(Localized.PrintImages);
        private static CommandCategory _patientDocumentation = new CommandCategory(Localized.PatientDocumentation);
        private static CommandCategory _miscellaneous = new CommandCategory(Localized.Miscellaneous);
        private static CommandCategory _annotations = new CommandCategory(Localized.Annotations);
        private static CommandCategory _postProcessing = new CommandCategory(Localized.PostProcessing);
        private static CommandCategory _magnifyingGlass = new CommandCategory(Localized.MagnifyingGlass);
        private static CommandCategory _workflow = new CommandCategory(Localized.Workflow);
        private static CommandCategory _indexViewport = new CommandCategory(Localized.IndexViewport);
        private static CommandCategory _flag = new CommandCategory(Localized.Flag);
        private static CommandCategory _imageViewport = new CommandCategory(Localized.ImageViewport);
        private static CommandCategory _link = new CommandCategory(Localized.Link);
        private static CommandCategory _layout = new CommandCategory(Localized.Layout);
        private static CommandCategory _loadSaveSpBk = new CommandCategory(Localized.LoadSaveSpBk);
        private static CommandCategory _windowLevel = new CommandCategory(Localized.WindowLevel);
        private static CommandCategory _windowLevel3D = new CommandCategory(Localized.presets3DVolumeRendering);
        private static CommandCategory _zoomPan = new CommandCategory(Localized.ZoomPan);
        private static CommandCategory _overlays = new CommandCategory(Localized.Overlays);
        private static CommandCategory _none = new CommandCategory(Localized.None);

        /// <summary>
        /// The order here is the numeric mapping used by GetHrsCommandCategoryTypeFromCategory:
        /// inserting, removing or moving an entry shifts the value of every entry after it. This
        /// initializer reads the fields above, so moving it above them would fill the array with
        /// nulls and name lookups would throw when reading Name from a null element.
        /// </summary>
        private static CommandCategory[] _categories = new CommandCategory[]
        {
            _none,
            _zoomPan,
            _windowLevel,
            _windowLevel3D,
            _loadSaveSpBk,
            _layout,
            _link,
            _imageViewport,
            _flag,
            _indexViewport,
            _workflow,
            _magnifyingGlass,
            _postProcessing,
            _annotations,
            _miscellaneous,
            _patientDocumentation,
            _printImages,
            _reorient,
            _sendImages,
            _hrmIntegration,
            _mpr,
            _overlays
        };
    }
}
