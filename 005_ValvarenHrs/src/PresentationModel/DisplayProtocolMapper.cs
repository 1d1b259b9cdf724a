using System;
using System.Linq;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// IDs are unique so we can provide utility methods for getting specific datatypes out of the generic data model objects.
    /// </summary>
    /// <remarks>
    /// These methods won't *appear* to be very useful in general, so some developers may want to use:
    ///   var someType = displayProtocol.GetDataFromId(id);
    /// instead.  However, the purpose of this class is to provide a common pattern for finding useful information out of the generic data model.
    /// The "GetX" is designed so it can actually calculate a value on the spot.
    /// "TryGetX" does a fast lookup.  These two methods should usually be synonymous for all DP objects.
    /// </remarks>
    public static class DisplayProtocolMapper
    {
        /// <summary>
        /// Always throws, so callers must use GetDisplayAreaFromActiveStudy; the id is unused by
        /// design, hence the suppression.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "id")]
        public static DisplayArea GetDisplayArea(Guid id)
        {
            throw new NotSupportedException("Should not search all study contexts for display area.  Use GetDisplayAreaFromActiveStudy");
        }

        /// <summary>
        /// Always throws, so callers must use GetViewContextFromActiveStudy; the id is unused.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "id")]
        public static IViewContext GetViewContext(Guid id)
        {
            throw new NotSupportedException("Should not search all study contexts for view context.  Use GetViewContextFromActiveStudy");
        }

        public static DisplayArea GetDisplayAreaFromActiveStudy(Guid id)
        {
            // Throws unless on the WPF dispatcher thread, since the study tree is read here
            // without marshalling.
            Application.Current.Dispatcher.VerifyAccess();    // called from puredata, does not marshall to dispatcher via callback for performance reasons.
            Root root = Root.GetRoot();
            // Returns null when there is no active study or it has no display protocol, the same
            // result as an id that is not found.
            if (root.ActiveStudyContext != null && root.ActiveStudyContext.DisplayProtocol != null)
            {
                // Only display areas under each stage's DisplayAreas are searched, not the stage
                // Desktop; the first match in stage order wins.
                var query =
                    from stage in root.ActiveStudyContext.DisplayProtocol.Stages
                    from displayArea in stage.DisplayAreas
                    select new {stage, displayArea}
                    into a
                    where a.displayArea.Id == id
                    select a.displayArea;
                return query.FirstOrDefault();
            }
            return null;
        }

        // This is needed to handle potential MFD usage where the DisplayArea is under the Desktop
        // rather than under DisplayAreas
        public static DisplayArea GetFloatingDisplayAreaFromActiveStudy(Guid floatingDisplayAreaGuid)
        {
            // Throws unless on the WPF dispatcher thread.
            Application.Current.Dispatcher.VerifyAccess();    // called from puredata, does not marshall to dispatcher via callback for performance reasons.
            Root root = Root.GetRoot();
            if (root.ActiveStudyContext != null && root.ActiveStudyContext.DisplayProtocol != null)
            {
                // Matches on the monitor information Guid, not on the display area Id, and only
                // for floating monitors; entries whose MonitorInformation.Value is null are
                // skipped.
                var query =
                    from stage in root.ActiveStudyContext.DisplayProtocol.Stages
                    from displayArea in stage.DisplayAreas.Union(Enumerable.Repeat(stage.Desktop, 1))
                    select new { stage, displayArea }
                    into a
                    where a.displayArea.MonitorInformation.Value != null &&
                          a.displayArea.MonitorInformation.Value.Floating &&
                          a.displayArea.MonitorInformation.Value.Guid == floatingDisplayAreaGuid
                    select a.displayArea;
                return query.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Unlike the display area lookup, this also searches the view contexts of each stage's
        /// Desktop.
        /// </summary>
        public static IViewContext GetViewContextFromActiveStudy(Guid id)
        {
            Application.Current.Dispatcher.VerifyAccess();    // called from puredata, does not marshall to dispatcher via callback for performance reasons.
            Root root = Root.GetRoot();
            if (root.ActiveStudyContext != null && root.ActiveStudyContext.DisplayProtocol != null)
            {
                // Union appends the Desktop after the stage's display areas and drops duplicates,
                // so a Desktop already listed there is searched only once.
                var query =
                    from stage in root.ActiveStudyContext.DisplayProtocol.Stages
                    from displayArea in stage.DisplayAreas.Union(Enumerable.Repeat(stage.Desktop, 1))
                    select new { stage, displayArea }
                    into a
                    from viewContext in a.displayArea.ViewContexts
                    select new { a, viewContext }
                    into b
                    where b.viewContext.Id == id
                    select b.viewContext;
                return query.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// A true result means only that an active study with a protocol was searched; oViewContext
        /// can still be null when the id is not found.
        /// </summary>
        public static bool GetViewContextFromActiveStudy2(Guid id, out IViewContext oViewContext)
        {
            Application.Current.Dispatcher.VerifyAccess();    // called from puredata, does not marshall to dispatcher via callback for performance reasons.
            oViewContext = null;
            Root root = Root.GetRoot();
            if (root.ActiveStudyContext != null && root.ActiveStudyContext.DisplayProtocol != null)
            {
                var query =
                    from stage in root.ActiveStudyContext.DisplayProtocol.Stages
                    from displayArea in stage.DisplayAreas.Union(Enumerable.Repeat(stage.Desktop, 1))
                    select new { stage, displayArea }
                    into a
                    from viewContext in a.displayArea.ViewContexts
                    select new { a, viewContext }
                    into b
                    where b.viewContext.Id == id
                    select b.viewContext;
                // Null when no view context has this id, even though the method still returns
                // true.
                oViewContext = query.FirstOrDefault();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always returns false with a null result, whatever the id.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "id")]
        public static bool TryGetDisplayArea(Guid id, out DisplayArea displayArea)
        {
            displayArea = null; 
            return false;
        }

        /// <summary>
        /// Always returns false with a null result, whatever the id.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "id")]
        public static bool TryGetViewContext(Guid id, out IViewContext viewContext)
        {
            viewContext = null; 
            return false;
        }

        /// <summary>
        /// Returns true only when the active study holds a display area with this id.
        /// </summary>
        public static bool TryGetDisplayAreaFromActiveStudy(Guid id, out DisplayArea displayArea)
        {
            displayArea = GetDisplayAreaFromActiveStudy(id);
            return displayArea != null;
        }

        /// <summary>
        /// Returns true only when a view context with this id is found, including those under a
        /// stage Desktop.
        /// </summary>
        public static bool TryGetViewContextFromActiveStudy(Guid id, out IViewContext viewContext)
        {
            viewContext = GetViewContextFromActiveStudy(id);
            return viewContext != null;
        }
    }
}
