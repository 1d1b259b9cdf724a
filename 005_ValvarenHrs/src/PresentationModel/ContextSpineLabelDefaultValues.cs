/*
 * Holds the startup settings for vertebra and disc spine labelers: whether labels cycle, whether
 * and how labeling resets on a viewport change, a default region, a direction per cervical,
 * thoracic and lumbar region, and a next label per region and direction. The parameterless
 * constructor forwards one fixed set of values to the full constructor, which wraps each value in
 * its own ReadWriteState. Every interface property returns that same holder on each call, and no
 * member writes the fields after construction.
 */
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// An immutable class containing basic parameters for setting up SpineLabelers on startup 
    /// </summary>
    public class ContextSpineLabelDefaultValues : IContextSpineLabelDefaultValues
    {
        /// <summary>
        /// Generates immutable class containing base parameters for setting up SpineLabelers on startup
        /// </summary>
        public ContextSpineLabelDefaultValues()
            : this(false,
                   true,
                   VertebraLabel.C1,
                   SpineLabelDirection.HeadToFoot,
                   true,
                   DiscLabel.C1C2,
                   SpineLabelDirection.HeadToFoot,
                   SpineLabelRegion.Cervical,
                   SpineLabelRegion.Cervical,
                   SpineLabelDirection.HeadToFoot,
                   SpineLabelDirection.HeadToFoot,
                   SpineLabelDirection.HeadToFoot,
                   SpineLabelDirection.HeadToFoot,
                   SpineLabelDirection.HeadToFoot,
                   SpineLabelDirection.HeadToFoot,
                   VertebraLabel.C1,
                   VertebraLabel.C7,
                   VertebraLabel.T1,
                   VertebraLabel.T12,
                   VertebraLabel.L1,
                   VertebraLabel.L6,
                   DiscLabel.C1C2,
                   DiscLabel.C7T1,
                   DiscLabel.T1T2,
                   DiscLabel.T12L1,
                   DiscLabel.L1L2,
                   DiscLabel.L5S1)
        {
        }

        /// <summary>
        /// Generates immutable class containing base parameters for setting up SpineLabelers on startup
        /// </summary>
        public ContextSpineLabelDefaultValues(bool doCycleLabels,
                                              bool vertebraResetLabelOnViewportChange,
                                              VertebraLabel vertebraNextLabelForReset,
                                              SpineLabelDirection vertebraDirectionForReset,
                                              bool discResetLabelOnViewportChange,
                                              DiscLabel discNextLabelForReset,
                                              SpineLabelDirection discDirectionForReset,
                                              SpineLabelRegion vertebraDefaultRegion,
                                              SpineLabelRegion discDefaultRegion,
                                              SpineLabelDirection vertebraCervicalDirection,
                                              SpineLabelDirection vertebraThoracicDirection,
                                              SpineLabelDirection vertebraLumbarDirection,
                                              SpineLabelDirection discCervicalDirection,
                                              SpineLabelDirection discThoracicDirection,
                                              SpineLabelDirection discLumbarDirection,
                                              VertebraLabel vertebraCervicalHeadToFootNextLabel,
                                              VertebraLabel vertebraCervicalFootToHeadNextLabel,
                                              VertebraLabel vertebraThoracicHeadToFootNextLabel,
                                              VertebraLabel vertebraThoracicFootToHeadNextLabel,
                                              VertebraLabel vertebraLumbarHeadToFootNextLabel,
                                              VertebraLabel vertebraLumbarFootToHeadNextLabel,
                                              DiscLabel discCervicalHeadToFootNextLabel,
                                              DiscLabel discCervicalFootToHeadNextLabel,
                                              DiscLabel discThoracicHeadToFootNextLabel,
                                              DiscLabel discThoracicFootToHeadNextLabel,
                                              DiscLabel discLumbarHeadToFootNextLabel,
                                              DiscLabel discLumbarFootToHeadNextLabel)
        {
            // Each argument becomes a new ReadWriteState, so no two instances share a holder. The
            // parameterless constructor passes its values by position, so reordering these
            // same-typed parameters still compiles but silently moves its defaults onto other
            // settings.
            _doCycleLabels = new ReadWriteState<bool>(doCycleLabels);
            // The vertebra reset settings come as three: whether to reset on a viewport change,
            // the label to reset to and the direction; the parameterless constructor gives true,
            // C1 and HeadToFoot.
            _vertebraResetLabelOnViewportChange = new ReadWriteState<bool>(vertebraResetLabelOnViewportChange);
            _vertebraNextLabelForReset = new ReadWriteState<VertebraLabel>(vertebraNextLabelForReset);
            _vertebraDirectionForReset = new ReadWriteState<SpineLabelDirection>(vertebraDirectionForReset);

            // The disc reset settings mirror the vertebra ones, defaulting to true, C1C2 and
            // HeadToFoot.
            _discResetLabelOnViewportChange =
                new ReadWriteState<bool>(discResetLabelOnViewportChange);
            _discNextLabelForReset = new ReadWriteState<DiscLabel>(discNextLabelForReset);
            _discDirectionForReset = new ReadWriteState<SpineLabelDirection>(discDirectionForReset);

            // Vertebrae and discs keep separate default regions, both Cervical from the
            // parameterless constructor.
            _vertebraDefaultRegion = new ReadWriteState<SpineLabelRegion>(vertebraDefaultRegion);
            _discDefaultRegion = new ReadWriteState<SpineLabelRegion>(discDefaultRegion);

            // One labeling direction per region for vertebrae; all three default to HeadToFoot.
            _vertebraCervicalDirection = new ReadWriteState<SpineLabelDirection>(vertebraCervicalDirection);
            _vertebraThoracicDirection =
                new ReadWriteState<SpineLabelDirection>(vertebraThoracicDirection);
            _vertebraLumbarDirection = new ReadWriteState<SpineLabelDirection>(vertebraLumbarDirection);

            // The disc counterparts of the region directions, also all HeadToFoot by default.
            _discCervicalDirection = new ReadWriteState<SpineLabelDirection>(discCervicalDirection);
            _discThoracicDirection = new ReadWriteState<SpineLabelDirection>(discThoracicDirection);
            _discLumbarDirection = new ReadWriteState<SpineLabelDirection>(discLumbarDirection);

            // From here each region has one next label per direction, six for vertebrae and six
            // for discs; for cervical vertebrae the defaults are C1 for HeadToFoot and C7 for
            // FootToHead.
            _vertebraCervicalHeadToFootNextLabel =
                new ReadWriteState<VertebraLabel>(vertebraCervicalHeadToFootNextLabel);
            _vertebraCervicalFootToHeadNextLabel =
                new ReadWriteState<VertebraLabel>(vertebraCervicalFootToHeadNextLabel);

            // Thoracic vertebra defaults are T1 for HeadToFoot and T12 for FootToHead.
            _vertebraThoracicHeadToFootNextLabel =
                new ReadWriteState<VertebraLabel>(vertebraThoracicHeadToFootNextLabel);
            _vertebraThoracicFootToHeadNextLabel =
                new ReadWriteState<VertebraLabel>(vertebraThoracicFootToHeadNextLabel);

            // Lumbar vertebra defaults are L1 for HeadToFoot and L6 for FootToHead.
            _vertebraLumbarHeadToFootNextLabel =
                new ReadWriteState<VertebraLabel>(vertebraLumbarHeadToFootNextLabel);
            _vertebraLumbarFootToHeadNextLabel =
                new ReadWriteState<VertebraLabel>(vertebraLumbarFootToHeadNextLabel);

            // Disc labels follow the same region and direction grid; cervical defaults are C1C2
            // for HeadToFoot and C7T1 for FootToHead.
            _discCervicalHeadToFootNextLabel = new ReadWriteState<DiscLabel>(discCervicalHeadToFootNextLabel);
            _discCervicalFootToHeadNextLabel = new ReadWriteState<DiscLabel>(discCervicalFootToHeadNextLabel);

            // Thoracic disc defaults are T1T2 and T12L1, in the same direction order.
            _discThoracicHeadToFootNextLabel = new ReadWriteState<DiscLabel>(discThoracicHeadToFootNextLabel);
            _discThoracicFootToHeadNextLabel = new ReadWriteState<DiscLabel>(discThoracicFootToHeadNextLabel);

            // Lumbar disc defaults are L1L2 and L5S1; with this pair all 27 fields are assigned.
            _discLumbarHeadToFootNextLabel = new ReadWriteState<DiscLabel>(discLumbarHeadToFootNextLabel);
            _discLumbarFootToHeadNextLabel = new ReadWriteState<DiscLabel>(discLumbarFootToHeadNextLabel);
        }

        #region IContextSpineLabelDefaultValues Members

        /// <summary>
        /// Properties are get-only and return the field through its interface type, so callers
        /// receive the holder itself rather than the bool; DoCycleLabels is the only boolean the
        /// parameterless constructor sets to false.
        /// </summary>
        public IReadWriteState<bool> DoCycleLabels {
            get { return _doCycleLabels; }
        }

        /// <summary>
        /// Defaults to true, as does DiscResetLabelOnViewportChange.
        /// </summary>
        public IReadWriteState<bool> VertebraResetLabelOnViewportChange {
            get { return _vertebraResetLabelOnViewportChange; }
        }

        public IReadWriteState<VertebraLabel> VertebraNextLabelForReset {
            get { return _vertebraNextLabelForReset; }
        }

        /// <summary>
        /// Only one reset direction is stored per labeler type, separate from the per-region
        /// directions further down.
        /// </summary>
        public IReadWriteState<SpineLabelDirection> VertebraDirectionForReset {
            get { return _vertebraDirectionForReset; }
        }

        public IReadWriteState<bool> DiscResetLabelOnViewportChange {
            get { return _discResetLabelOnViewportChange; }
        }

        public IReadWriteState<DiscLabel> DiscNextLabelForReset {
            get { return _discNextLabelForReset; }
        }

        public IReadWriteState<SpineLabelDirection> DiscDirectionForReset {
            get { return _discDirectionForReset; }
        }

        public IReadWriteState<SpineLabelRegion> VertebraDefaultRegion {
            get { return _vertebraDefaultRegion; }
        }

        /// <summary>
        /// A separate holder from VertebraDefaultRegion, even though both start as Cervical.
        /// </summary>
        public IReadWriteState<SpineLabelRegion> DiscDefaultRegion {
            get { return _discDefaultRegion; }
        }

        /// <summary>
        /// The three vertebra direction properties are independent holders, so a change made
        /// through one region's holder leaves the other regions' holders untouched.
        /// </summary>
        public IReadWriteState<SpineLabelDirection> VertebraCervicalDirection {
            get { return _vertebraCervicalDirection; }
        }

        public IReadWriteState<SpineLabelDirection> VertebraThoracicDirection {
            get { return _vertebraThoracicDirection; }
        }

        public IReadWriteState<SpineLabelDirection> VertebraLumbarDirection {
            get { return _vertebraLumbarDirection; }
        }

        /// <summary>
        /// The disc direction properties mirror the vertebra ones, each backed by its own holder.
        /// </summary>
        public IReadWriteState<SpineLabelDirection> DiscCervicalDirection {
            get { return _discCervicalDirection; }
        }

        public IReadWriteState<SpineLabelDirection> DiscThoracicDirection {
            get { return _discThoracicDirection; }
        }

        public IReadWriteState<SpineLabelDirection> DiscLumbarDirection {
            get { return _discLumbarDirection; }
        }

        /// <summary>
        /// This class only stores both labels of each HeadToFoot and FootToHead pair; choosing
        /// between them is left to the code that reads them.
        /// </summary>
        public IReadWriteState<VertebraLabel> VertebraCervicalHeadToFootNextLabel {
            get { return _vertebraCervicalHeadToFootNextLabel; }
        }

        public IReadWriteState<VertebraLabel> VertebraCervicalFootToHeadNextLabel {
            get { return _vertebraCervicalFootToHeadNextLabel; }
        }

        public IReadWriteState<VertebraLabel> VertebraThoracicHeadToFootNextLabel {
            get { return _vertebraThoracicHeadToFootNextLabel; }
        }

        public IReadWriteState<VertebraLabel> VertebraThoracicFootToHeadNextLabel {
            get { return _vertebraThoracicFootToHeadNextLabel; }
        }

        public IReadWriteState<VertebraLabel> VertebraLumbarHeadToFootNextLabel {
            get { return _vertebraLumbarHeadToFootNextLabel; }
        }

        public IReadWriteState<VertebraLabel> VertebraLumbarFootToHeadNextLabel {
            get { return _vertebraLumbarFootToHeadNextLabel; }
        }

        /// <summary>
        /// The disc next-label properties mirror the vertebra ones, typed DiscLabel instead of
        /// VertebraLabel.
        /// </summary>
        public IReadWriteState<DiscLabel> DiscCervicalHeadToFootNextLabel {
            get { return _discCervicalHeadToFootNextLabel; }
        }

        public IReadWriteState<DiscLabel> DiscCervicalFootToHeadNextLabel {
            get { return _discCervicalFootToHeadNextLabel; }
        }

        public IReadWriteState<DiscLabel> DiscThoracicHeadToFootNextLabel {
            get { return _discThoracicHeadToFootNextLabel; }
        }

        public IReadWriteState<DiscLabel> DiscThoracicFootToHeadNextLabel {
            get { return _discThoracicFootToHeadNextLabel; }
        }

        public IReadWriteState<DiscLabel> DiscLumbarHeadToFootNextLabel {
            get { return _discLumbarHeadToFootNextLabel; }
        }

        /// <summary>
        /// Last of the 27 interface members; each property maps to exactly one field of the same
        /// name.
        /// </summary>
        public IReadWriteState<DiscLabel> DiscLumbarFootToHeadNextLabel {
            get { return _discLumbarFootToHeadNextLabel; }
        }

        #endregion

        /// <summary>
        /// Not marked readonly, yet assigned only in the constructor; none is null after
        /// construction, since each receives a newly created object.
        /// </summary>
        private IReadWriteState<bool> _doCycleLabels;
        private IReadWriteState<bool> _vertebraResetLabelOnViewportChange;
        private IReadWriteState<VertebraLabel> _vertebraNextLabelForReset;
        private IReadWriteState<SpineLabelDirection> _vertebraDirectionForReset;
        private IReadWriteState<bool> _discResetLabelOnViewportChange;
        private IReadWriteState<DiscLabel> _discNextLabelForReset;
        private IReadWriteState<SpineLabelDirection> _discDirectionForReset;

        private IReadWriteState<SpineLabelRegion> _vertebraDefaultRegion;
        private IReadWriteState<SpineLabelRegion> _discDefaultRegion;

        private IReadWriteState<SpineLabelDirection> _vertebraCervicalDirection;
        private IReadWriteState<SpineLabelDirection> _vertebraThoracicDirection;
        private IReadWriteState<SpineLabelDirection> _vertebraLumbarDirection;

        private IReadWriteState<SpineLabelDirection> _discCervicalDirection;
        private IReadWriteState<SpineLabelDirection> _discThoracicDirection;
        private IReadWriteState<SpineLabelDirection> _discLumbarDirection;

        /// <summary>
        /// The fields are grouped as the constructor assigns them: vertebra then disc, cervical
        /// then thoracic then lumbar, HeadToFoot before FootToHead.
        /// </summary>
        private IReadWriteState<VertebraLabel> _vertebraCervicalHeadToFootNextLabel;
        private IReadWriteState<VertebraLabel> _vertebraCervicalFootToHeadNextLabel;

        private IReadWriteState<VertebraLabel> _vertebraThoracicHeadToFootNextLabel;
        private IReadWriteState<VertebraLabel> _vertebraThoracicFootToHeadNextLabel;

        private IReadWriteState<VertebraLabel> _vertebraLumbarHeadToFootNextLabel;
        private IReadWriteState<VertebraLabel> _vertebraLumbarFootToHeadNextLabel;

        private IReadWriteState<DiscLabel> _discCervicalHeadToFootNextLabel;
        private IReadWriteState<DiscLabel> _discCervicalFootToHeadNextLabel;

        private IReadWriteState<DiscLabel> _discThoracicHeadToFootNextLabel;
        private IReadWriteState<DiscLabel> _discThoracicFootToHeadNextLabel;

        private IReadWriteState<DiscLabel> _discLumbarHeadToFootNextLabel;
        private IReadWriteState<DiscLabel> _discLumbarFootToHeadNextLabel;
    }
}
