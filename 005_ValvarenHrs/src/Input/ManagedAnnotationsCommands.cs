/*
 * Defines one shared RoutedHrsCommand per annotation tool or mode and exposes each through a
 * read-only static property. All instances are built by static field initializers, which run once
 * when the class is initialized, so every caller of a given property gets the same object for the
 * life of the process. Every command here passes CommandCategories.Annotations,
 * HrsCommandClassTypes.None and HrsCommandViewType.ActiveView, so they differ only in Guid and
 * display strings. Most tools come as a base command plus an OverlappingMode command with
 * identical Localized text and name, leaving the Guid as the only thing that tells the two apart.
 * Three commands use Guid.NewGuid() and literal strings instead of a fixed Guid and Localized
 * resources.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// A collection of types annotations input command bindings.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724", Justification = "See comment below.")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "This class exists exclusively to support testing this colleciton of commands.")]
    public static class ManagedAnnotationsCommands
    {
        // This class name needs to be longer than 9 characters as there is a COM object in PACS native code which would override viewer
        // command keywords if the keywords were longer than 9 chars.
        private static RoutedHrsCommand _distanceAnnotation = new RoutedHrsCommand(new Guid("1F69373E-C954-49fd-890E-6746AC1DEA95"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.DistanceAnnotationText, Localized.DistanceAnnotationName);
        /// <summary>
        /// Passes the same Localized.DistanceAnnotationText and DistanceAnnotationName as the
        /// distance command declared just above, so the Guid is the only argument separating the
        /// overlapping-mode command from the standard one; angle, Cobb angle, ellipse, ellipse ROI,
        /// arrow, text and point follow the same pairing.
        /// </summary>
        private static RoutedHrsCommand _distanceAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("A07EDF6A-BFA6-4008-8D20-3A781CCFDDFA"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.DistanceAnnotationText, Localized.DistanceAnnotationName);
        /// <summary>
        /// Fixed Guid literals like this one give the command the same Guid on every run, unlike
        /// the three Guid.NewGuid() commands further down; editing a literal gives the command a
        /// different Guid from the one earlier builds used.
        /// </summary>
        private static RoutedHrsCommand _angleAnnotation = new RoutedHrsCommand(new Guid("A44F86B8-9343-4eff-8584-0405C114AD68"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.AngleAnnotationText, Localized.AngleAnnotationName);
        private static RoutedHrsCommand _angleAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("E4BE1253-3E81-49ac-BFBE-D07CB4369B5C"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.AngleAnnotationText, Localized.AngleAnnotationName);
        /// <summary>
        /// Cobb angle is its own pair with its own CobbAngle resources, separate from the plain
        /// angle pair above; again only the Guid differs between base and overlapping mode.
        /// </summary>
        private static RoutedHrsCommand _cobbAngleAnnotation = new RoutedHrsCommand(new Guid("EA187168-3C70-43b7-877A-834C7242AD4B"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.CobbAngleAnnotationText, Localized.CobbAngleAnnotationName);
        private static RoutedHrsCommand _cobbAngleAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("9164BE8C-3BEF-480f-8A0C-97D7428FA582"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.CobbAngleAnnotationText, Localized.CobbAngleAnnotationName);
        private static RoutedHrsCommand _ellipseAnnotation = new RoutedHrsCommand(new Guid("E6B6532C-CBF5-4488-A0D7-E431BBC6EB23"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.EllipseAnnotationText, Localized.EllipseAnnotationName);
        private static RoutedHrsCommand _ellipseAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("8D96C9E6-F37A-43bc-AFD1-130AE125C923"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.EllipseAnnotationText, Localized.EllipseAnnotationName);
        /// <summary>
        /// Ellipse ROI reads EllipseRoiAnnotationText and EllipseRoiAnnotationName, not the plain
        /// ellipse strings, so it is a distinct tool from the ellipse pair just above and has its
        /// own overlapping-mode partner on the next line.
        /// </summary>
        private static RoutedHrsCommand _ellipseRoiAnnotation = new RoutedHrsCommand(new Guid("FA77A5B7-A70C-4e37-BE59-480A005839CF"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.EllipseRoiAnnotationText, Localized.EllipseRoiAnnotationName);
        private static RoutedHrsCommand _ellipseRoiAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("9A10F5CE-D9DE-4ddb-A559-72B4D05DAD36"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.EllipseRoiAnnotationText, Localized.EllipseRoiAnnotationName);
        /// <summary>
        /// Delete has no overlapping-mode partner; the same holds for the two spine label commands
        /// and the edit-or-delete command below.
        /// </summary>
        private static RoutedHrsCommand _deleteAnnotation = new RoutedHrsCommand(new Guid("FCFF4775-E0F9-4419-8130-7DD2BFD24662"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.DeleteAnnotationText, Localized.DeleteAnnotationName);
        private static RoutedHrsCommand _arrowAnnotation = new RoutedHrsCommand(new Guid("5F0549B8-D0D4-4d64-871F-0D4F964A4804"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.ArrowAnnotationText, Localized.ArrowAnnotationName);
        private static RoutedHrsCommand _arrowAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("FF32052E-1A23-4ec7-9549-691F2560EC70"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.ArrowAnnotationText, Localized.ArrowAnnotationName);
        private static RoutedHrsCommand _textAnnotation = new RoutedHrsCommand(new Guid("F1673BA1-AE01-4e75-9AF2-FBDFEA561B13"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.TextAnnotationText, Localized.TextAnnotationName);
        private static RoutedHrsCommand _textAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("24E0B621-D4F5-4769-8C57-B348CA617779"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.TextAnnotationText, Localized.TextAnnotationName);
        /// <summary>
        /// The spine label resources are named VertebraeSpineLabelText and VertebraeSpineLabelName,
        /// without the Annotation suffix the other resource names carry.
        /// </summary>
        private static RoutedHrsCommand _vertebraeSpineLabelAnnotation = new RoutedHrsCommand(new Guid("669BCE6C-F1AF-4513-8037-DAFC767D0EF7"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.VertebraeSpineLabelText, Localized.VertebraeSpineLabelName);
        private static RoutedHrsCommand _diskSpineLabelAnnotation = new RoutedHrsCommand(new Guid("D27E8A25-37EE-4e51-BE1C-7185B6443533"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.DiskSpineLabelText, Localized.DiskSpineLabelName);
        private static RoutedHrsCommand _pointAnnotation = new RoutedHrsCommand(new Guid("CFD62CE1-CE60-4830-BA59-D634642388EB"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.PointAnnotationText, Localized.PointAnnotationName);
        private static RoutedHrsCommand _pointAnnotationOverlappingMode = new RoutedHrsCommand(new Guid("8CBF7EB9-3534-490d-B036-9C0207A0076D"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.PointAnnotationText, Localized.PointAnnotationName);
        /// <summary>
        /// Edit-or-delete has its own Guid and its own EditOrDelete resources, so it is a separate
        /// object from the delete command declared earlier.
        /// </summary>
        private static RoutedHrsCommand _editOrDeleteAnnotation = new RoutedHrsCommand(new Guid("40764746-B0FF-4b69-9AB3-9114A89C2A85"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized.EditOrDeleteAnnotationText, Localized.EditOrDeleteAnnotationName);

        /// <summary>
        /// Guid.NewGuid() runs during static initialization, so the Cover command gets a fresh Guid
        /// in each process, and a Guid saved in one run will not equal this command's Guid in the
        /// next; its text and name are the literal "Cover" rather than a Localized resource.
        /// </summary>
        private static RoutedHrsCommand _coverAnnotation = new RoutedHrsCommand(Guid.NewGuid(), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, "Cover", "Cover");
        /// <summary>
        /// Calibrate follows the same pattern as Cover: a per-process Guid and a literal,
        /// non-localized text and name.
        /// </summary>
        private static RoutedHrsCommand _calibrateAnnotation = new RoutedHrsCommand(Guid.NewGuid(), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, "Calibrate", "Calibrate");
        /// <summary>
        /// FalsePositive likewise takes a new Guid each run and the literal "FalsePositive" for
        /// both text and name.
        /// </summary>
        private static RoutedHrsCommand _falsePositiveAnnotation = new RoutedHrsCommand(Guid.NewGuid(), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, "FalsePositive", "FalsePositive");
        /// <summary>
        /// Sculpt mode returns to a fixed Guid and Localized resources, here the
        /// underscore-prefixed members _sculptText and _sculptName.
        /// </summary>
        private static RoutedHrsCommand _sculptMode = new RoutedHrsCommand(new Guid("597AEFDB-FF90-4f32-8C74-058A8D3D1EB7"), CommandCategories.Annotations, HrsCommandClassTypes.None, HrsCommandViewType.ActiveView, Localized._sculptText, Localized._sculptName);

        /// <summary>
        /// Gets distance annotation command.
        /// </summary>
        public static RoutedHrsCommand DistanceAnnotation
        {
            // Returns the instance created at initialization rather than building a new command
            // per call, so two reads of this property yield the same reference.
            get { return _distanceAnnotation; }
        }

        /// <summary>
        /// Gets distance annotation overlapper mode command.
        /// </summary>
        public static RoutedHrsCommand DistanceAnnotationOverlappingMode
        {
            // Returns a different object from DistanceAnnotation, even though both carry the same
            // text and name.
            get { return _distanceAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets angle annotation command.
        /// </summary>
        public static RoutedHrsCommand AngleAnnotation
        {
            get { return _angleAnnotation; }
        }

        /// <summary>
        /// Gets angle annotation overlapper mode command.
        /// </summary>
        public static RoutedHrsCommand AngleAnnotationOverlappingMode
        {
            // Same shared-instance rule as the other getters: the angle overlapping-mode command
            // is distinct from AngleAnnotation but displays the same strings.
            get { return _angleAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets cobb angle annotation command.
        /// </summary>
        public static RoutedHrsCommand CobbAngleAnnotation
        {
            get { return _cobbAngleAnnotation; }
        }

        /// <summary>
        /// Gets cobb angle annotation overlapper mode command.
        /// </summary>
        public static RoutedHrsCommand CobbAngleAnnotationOverlappingMode
        {
            get { return _cobbAngleAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets ellipse annotation command.
        /// </summary>
        public static RoutedHrsCommand EllipseAnnotation
        {
            get { return _ellipseAnnotation; }
        }

        /// <summary>
        /// Gets ellipse annotation overlapper mode command.
        /// </summary>
        public static RoutedHrsCommand EllipseAnnotationOverlappingMode
        {
            get { return _ellipseAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets ellipse ROI annotation command.
        /// </summary>
        public static RoutedHrsCommand EllipseRoiAnnotation
        {
            get { return _ellipseRoiAnnotation; }
        }

        /// <summary>
        /// Gets ellipse ROI annotation overlapper command.
        /// </summary>
        public static RoutedHrsCommand EllipseRoiAnnotationOverlappingMode
        {
            // Returns the ellipse ROI overlapping-mode command, distinct by Guid from
            // EllipseRoiAnnotation and from both plain ellipse commands.
            get { return _ellipseRoiAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets delete annotation command.
        /// </summary>
        public static RoutedHrsCommand DeleteAnnotation
        {
            get { return _deleteAnnotation; }
        }

        /// <summary>
        /// Gets arrow annotation command.
        /// </summary>
        public static RoutedHrsCommand ArrowAnnotation
        {
            get { return _arrowAnnotation; }
        }

        /// <summary>
        /// Gets arrow annotation overlapper mode command.
        /// </summary>
        public static RoutedHrsCommand ArrowAnnotationOverlappingMode
        {
            get { return _arrowAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets text annotation command.
        /// </summary>
        public static RoutedHrsCommand TextAnnotation
        {
            get { return _textAnnotation; }
        }

        /// <summary>
        /// Gets text annotation overlapper mode command.
        /// </summary>
        public static RoutedHrsCommand TextAnnotationOverlappingMode
        {
            get { return _textAnnotationOverlappingMode; }
        }
        
        /// <summary>
        /// Gets vertebrae spine label annotation command.
        /// </summary>
        public static RoutedHrsCommand VertebraeSpineLabelAnnotation
        {
            // Returns the vertebrae label command; the property name adds Annotation, which the
            // resource names it was built from lack.
            get { return _vertebraeSpineLabelAnnotation; }
        }

        /// <summary>
        /// Gets disk spine label annotation command.
        /// </summary>
        public static RoutedHrsCommand DiskSpineLabelAnnotation
        {
            get { return _diskSpineLabelAnnotation; }
        }

        /// <summary>
        /// Gets point annotation command.
        /// </summary>
        public static RoutedHrsCommand PointAnnotation
        {
            get { return _pointAnnotation; }
        }

        /// <summary>
        /// Gets point annotation overlap mode command.
        /// </summary>
        public static RoutedHrsCommand PointAnnotationOverlappingMode
        {
            get { return _pointAnnotationOverlappingMode; }
        }

        /// <summary>
        /// Gets edit annotation command.
        /// </summary>
        public static RoutedHrsCommand EditOrDeleteAnnotation
        {
            // EditOrDeleteAnnotation and DeleteAnnotation are backed by different fields, so these
            // two getters never return the same object.
            get { return _editOrDeleteAnnotation; }
        }

        /// <summary>
        /// Gets cover annotation command.
        /// </summary>
        public static RoutedHrsCommand Cover
        {
            // The property name Cover differs from its backing field _coverAnnotation; Calibrate
            // and FalsePositive below follow the same naming.
            get { return _coverAnnotation; }
        }
        /// <summary>
        /// Gets calibrate annotation command.
        /// </summary>
        public static RoutedHrsCommand Calibrate
        {
            // Returns the Calibrate command, whose Guid holds steady only within the running
            // process because it came from Guid.NewGuid().
            get { return _calibrateAnnotation; }
        }
        /// <summary>
        /// Gets false positive annotation command.
        /// </summary>
        public static RoutedHrsCommand FalsePositive
        {
            // Returns the FalsePositive command; as with Cover and Calibrate, its Guid is
            // regenerated each time the process starts.
            get { return _falsePositiveAnnotation; }
        }
   
        /// <summary>
        ///  Gets sculpt mode command.
        /// </summary>
        public static RoutedHrsCommand SculptMode
        {
            // Returns the sculpt mode command, which, unlike the three commands above it, has a
            // fixed Guid and localized strings.
            get { return _sculptMode; }
        }
    }
}
