/*
 * Turns each vertebra label into display text for a spine label graphic. A per-instance table maps
 * every VertebraLabel to a localized string, and GetLabel overrides the base hook by answering
 * from that table. The constructor adds nothing of its own: the annotation, handle radius,
 * pixels-per-millimetre scale, patient-to-view matrix and text extents go straight to the generic
 * base graphic. Because a new table is built for each instance, two graphics built under different
 * cultures can show different text for the same label.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Presentation;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Graphic that shows each vertebra label as its localized text.
    /// </summary>
    public class VertebraSpineLabelAnnotationGraphic : SpineLabelAnnotationGraphic<VertebraLabel>
    {
        /// <summary>
        /// Maps each vertebra label to its localized text. Every label that can be displayed needs
        /// an entry, or the lookup in GetLabel throws KeyNotFoundException. The localized strings
        /// are read once per instance, when it is constructed, so a later culture change does not
        /// update an existing graphic.
        /// </summary>
        private Dictionary<VertebraLabel, string> _LabelLookup = new Dictionary<VertebraLabel, string> { { VertebraLabel.C1, Localized.VertebraSpineLabel_C1 },
                                                                                                         { VertebraLabel.C2, Localized.VertebraSpineLabel_C2 },
                                                                                                         { VertebraLabel.C3, Localized.VertebraSpineLabel_C3 },
                                                                                                         { VertebraLabel.C4, Localized.VertebraSpineLabel_C4 },
                                                                                                         { VertebraLabel.C5, Localized.VertebraSpineLabel_C5 },
                                                                                                         { VertebraLabel.C6, Localized.VertebraSpineLabel_C6 },
                                                                                                         { VertebraLabel.C7, Localized.VertebraSpineLabel_C7 },
                                                                                                         { VertebraLabel.T1, Localized.VertebraSpineLabel_T1 },
                                                                                                         { VertebraLabel.T2, Localized.VertebraSpineLabel_T2 }, 
                                                                                                         { VertebraLabel.T3, Localized.VertebraSpineLabel_T3 },
                                                                                                         { VertebraLabel.T4, Localized.VertebraSpineLabel_T4 },
                                                                                                         { VertebraLabel.T5, Localized.VertebraSpineLabel_T5 },
                                                                                                         { VertebraLabel.T6, Localized.VertebraSpineLabel_T6 },
                                                                                                         { VertebraLabel.T7, Localized.VertebraSpineLabel_T7 },
                                                                                                         { VertebraLabel.T8, Localized.VertebraSpineLabel_T8 },
                                                                                                         { VertebraLabel.T9, Localized.VertebraSpineLabel_T9 },
                                                                                                         { VertebraLabel.T10, Localized.VertebraSpineLabel_T10 },
                                                                                                         { VertebraLabel.T11, Localized.VertebraSpineLabel_T11 },
                                                                                                         { VertebraLabel.T12, Localized.VertebraSpineLabel_T12 },
                                                                                                         { VertebraLabel.L1, Localized.VertebraSpineLabel_L1 },
                                                                                                         { VertebraLabel.L2, Localized.VertebraSpineLabel_L2 },
                                                                                                         { VertebraLabel.L3, Localized.VertebraSpineLabel_L3 },
                                                                                                         { VertebraLabel.L4, Localized.VertebraSpineLabel_L4 },
                                                                                                         { VertebraLabel.L5, Localized.VertebraSpineLabel_L5 },
                                                                                                         { VertebraLabel.S1, Localized.VertebraSpineLabel_S1 },
                                                                                                         { VertebraLabel.L6, Localized.VertebraSpineLabel_L6 }};


        /// <summary>
        /// All five states go to the base constructor unchanged, and this class keeps no reference
        /// to them. In C#, instance field initializers run before the base constructor is called.
        /// The label table is therefore already filled if the base constructor calls GetLabel while
        /// it builds the graphic.
        /// </summary>
        public VertebraSpineLabelAnnotationGraphic(IReadOnlyState<SpineLabel<VertebraLabel>> annotation, IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM, IReadOnlyState<Matrix44> patientToView,
                                                   IReadOnlyState<ITextExtents> textExtents) : base(annotation, annotationHandleRadius, pixelsPerMM, patientToView, textExtents)
        {
        }

        /// <summary>
        /// Throws KeyNotFoundException for any label missing from the lookup table.
        /// </summary>
        protected override string GetLabel(VertebraLabel label)
        {
            // The dictionary indexer is used rather than TryGetValue, so there is no fallback
            // text. The result is exactly the localized string stored for that label when the
            // instance was built. For example, VertebraLabel.T10 always yields the
            // VertebraSpineLabel_T10 value captured at construction. The order of entries in the
            // table has no effect on the lookup, so a new label can be added anywhere in the
            // initializer.
            return _LabelLookup[label];
        }
    }
}
