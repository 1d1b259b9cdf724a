/*
 * Holds the spine labelling configuration, kept separately for vertebrae and for discs. For each
 * it stores a reset group (whether to reset on a viewport change, the next label and the
 * direction) and a default region. For each of the cervical, thoracic and lumbar regions it stores
 * a direction plus one starting label per direction. A general Direction and a cycle flag complete
 * the set. The constructor fills every field except the cycle flag. All nine direction setters
 * accept only HeadToFoot or FootToHead and throw ArgumentOutOfRangeException otherwise, while the
 * region, label and flag setters store any value as given.
 */
using System;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Serializable; under the runtime's binary serialization the private field names below, not
    /// the property names, form the serialized shape.
    /// </summary>
    [Serializable]
    public class SpineLabelSettings
    {
        public SpineLabelSettings()
        {
            // The general direction defaults to HeadToFoot, as do both reset directions and all
            // six region directions set below.
            _direction = SpineLabelDirectionSetting.HeadToFoot;
            // Vertebra reset defaults: reset on a viewport change is on, the next label after a
            // reset is L6 and the reset direction is HeadToFoot.
            _vertebraResetLabelOnViewportChange = true;
            _vertebraNextLabelForReset = ConfigVertebraLabel.L6;
            _vertebraDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;

            // The disc reset defaults mirror the vertebra ones, with L6_S1 as the next label.
            _discResetLabelOnViewportChange = true;
            _discNextLabelForReset = ConfigDiscLabel.L6_S1;
            _discDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;

            // Both label kinds start in the cervical region, which the defaults pair with L6 and
            // L6_S1 as reset labels; no code ties a reset label to a region.
            _vertebraDefaultRegion = SpineLabelRegionSetting.Cervical;
            _discDefaultRegion = SpineLabelRegionSetting.Cervical;

            // All six per-region directions start as HeadToFoot and are stored independently of
            // the general Direction.
            _vertebraCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            _vertebraThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            _vertebraLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            _discCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            _discThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            _discLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;

            // Each region has a starting label per direction: cervical C1 for HeadToFoot and C7
            // for FootToHead, thoracic T1 and T11, lumbar L1 and S1.
            _vertebraCervicalHeadToFootNextLabel = ConfigVertebraLabel.C1;
            _vertebraCervicalFootToHeadNextLabel = ConfigVertebraLabel.C7;
            _vertebraThoracicHeadToFootNextLabel = ConfigVertebraLabel.T1;
            _vertebraThoracicFootToHeadNextLabel = ConfigVertebraLabel.T11;
            _vertebraLumbarHeadToFootNextLabel = ConfigVertebraLabel.L1;
            _vertebraLumbarFootToHeadNextLabel = ConfigVertebraLabel.S1;

            // The disc starting labels follow the same pattern with level pairs: C1_C2 and C7_T1,
            // T1_T2 and T10_T11, L1_L2 and L5_S1.
            _discCervicalHeadToFootNextLabel = ConfigDiscLabel.C1_C2;
            _discCervicalFootToHeadNextLabel = ConfigDiscLabel.C7_T1;
            _discThoracicHeadToFootNextLabel = ConfigDiscLabel.T1_T2;
            _discThoracicFootToHeadNextLabel = ConfigDiscLabel.T10_T11;
            _discLumbarHeadToFootNextLabel = ConfigDiscLabel.L1_L2;
            _discLumbarFootToHeadNextLabel = ConfigDiscLabel.L5_S1;
        }

        /// <summary>
        /// The general labelling direction, checked the same way as every other direction property
        /// in this class.
        /// </summary>
        public SpineLabelDirectionSetting Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // Only the two named directions pass. Any other value, such as an undefined
                // integer cast to the enum, throws ArgumentOutOfRangeException with parameter name
                // "direction", and the stored value stays as it was.
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _direction = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        /// <summary>
        /// First member of the vertebra reset group. The flag is stored as given, and it defaults
        /// to true.
        /// </summary>
        public bool VertebraeResetLabelOnViewportChange
        {
            get { return _vertebraResetLabelOnViewportChange; }
            set { _vertebraResetLabelOnViewportChange = value; }
        }

        /// <summary>
        /// Not validated: any ConfigVertebraLabel is stored, whatever the current region or reset
        /// direction.
        /// </summary>
        public ConfigVertebraLabel VertebraNextLabelForReset
        {
            get { return _vertebraNextLabelForReset; }
            set { _vertebraNextLabelForReset = value; }
        }

        /// <summary>
        /// Uses the same two-value check as Direction but is kept apart from it, so the reset
        /// direction and the general direction can differ.
        /// </summary>
        public SpineLabelDirectionSetting VertebraeDirectionForReset
        {
            get
            {
                return _vertebraDirectionForReset;
            }
            set
            {
                // Same rule as the general Direction: an out-of-range value throws before
                // assignment, so a failed set never changes the field.
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _vertebraDirectionForReset = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        /// <summary>
        /// The disc counterpart of the vertebra reset group, following the same rules: flag and
        /// label are stored as given, and the direction is checked.
        /// </summary>
        public bool DiscResetLabelOnViewportChange
        {
            get { return _discResetLabelOnViewportChange; }
            set { _discResetLabelOnViewportChange = value; }
        }

        /// <summary>
        /// Any ConfigDiscLabel is accepted. The default is L6_S1.
        /// </summary>
        public ConfigDiscLabel DiscNextLabelForReset
        {
            get { return _discNextLabelForReset; }
            set { _discNextLabelForReset = value; }
        }

        /// <summary>
        /// The disc reset direction is checked like the vertebra one and is stored independently of
        /// it.
        /// </summary>
        public SpineLabelDirectionSetting DiscDirectionForReset
        {
            get
            {
                return _discDirectionForReset;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _discDirectionForReset = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        /// <summary>
        /// The region setters do no checking, unlike the direction setters, so any
        /// SpineLabelRegionSetting value is stored.
        /// </summary>
        public SpineLabelRegionSetting VertebraeDefaultRegion
        {
            get
            {
                return _vertebraDefaultRegion;
            }
            set
            {
                _vertebraDefaultRegion = value;
            }
        }

        /// <summary>
        /// Independent of VertebraeDefaultRegion, although both default to Cervical.
        /// </summary>
        public SpineLabelRegionSetting DiscDefaultRegion
        {
            get
            {
                return _discDefaultRegion;
            }
            set
            {
                _discDefaultRegion = value;
            }
        }

        /// <summary>
        /// Per-region directions: each of the six properties from here to DiscLumbarDirection
        /// applies the same HeadToFoot/FootToHead check and throws on anything else.
        /// </summary>
        public SpineLabelDirectionSetting VertebraeCervicalDirection
        {
            get
            {
                return _vertebraCervicalDirection;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _vertebraCervicalDirection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        public SpineLabelDirectionSetting VertebraeThoracicDirection
        {
            get
            {
                return _vertebraThoracicDirection;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _vertebraThoracicDirection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        public SpineLabelDirectionSetting VertebraeLumbarDirection
        {
            get
            {
                return _vertebraLumbarDirection;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _vertebraLumbarDirection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        /// <summary>
        /// The disc region directions are stored apart from the vertebra ones, so for example a
        /// cervical disc direction of FootToHead can sit beside a cervical vertebra direction of
        /// HeadToFoot.
        /// </summary>
        public SpineLabelDirectionSetting DiscCervicalDirection
        {
            get
            {
                return _discCervicalDirection;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _discCervicalDirection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        public SpineLabelDirectionSetting DiscThoracicDirection
        {
            get
            {
                return _discThoracicDirection;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _discThoracicDirection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        public SpineLabelDirectionSetting DiscLumbarDirection
        {
            get
            {
                return _discLumbarDirection;
            }
            set
            {
                if (value == SpineLabelDirectionSetting.HeadToFoot
                    || value == SpineLabelDirectionSetting.FootToHead)
                {
                    _discLumbarDirection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("direction", "HeadToFoot or FootToHead can only be used for Spine Lable Annotation direction");
                }
            }
        }

        /// <summary>
        /// Starting labels: the twelve properties from here to DiscLumbarFootToHeadNextLabel store
        /// any label, with no check that it lies in the named region or suits the named direction.
        /// </summary>
        public ConfigVertebraLabel VertebraCervicalFootToHeadNextLabel
        {
            get
            {
                return _vertebraCervicalFootToHeadNextLabel;
            }
            set
            {
                _vertebraCervicalFootToHeadNextLabel = value;
            }
        }

        public ConfigVertebraLabel VertebraCervicalHeadToFootNextLabel
        {
            get
            {
                return _vertebraCervicalHeadToFootNextLabel;
            }
            set
            {
                _vertebraCervicalHeadToFootNextLabel = value;
            }
        }

        /// <summary>
        /// Thoracic defaults are T1 for HeadToFoot and T11 for FootToHead, and both can be
        /// overwritten freely.
        /// </summary>
        public ConfigVertebraLabel VertebraeThoracicHeadToFootNextLabel
        {
            get
            {
                return _vertebraThoracicHeadToFootNextLabel;
            }
            set
            {
                _vertebraThoracicHeadToFootNextLabel = value;
            }
        }

        public ConfigVertebraLabel VertebraeThoracicFootToHeadNextLabel
        {
            get
            {
                return _vertebraThoracicFootToHeadNextLabel;
            }
            set
            {
                _vertebraThoracicFootToHeadNextLabel = value;
            }
        }

        public ConfigVertebraLabel VertebraeLumbarHeadToFootNextLabel
        {
            get
            {
                return _vertebraLumbarHeadToFootNextLabel;
            }
            set
            {
                _vertebraLumbarHeadToFootNextLabel = value;
            }
        }

        public ConfigVertebraLabel VertebraeLumbarFootToHeadNextLabel
        {
            get
            {
                return _vertebraLumbarFootToHeadNextLabel;
            }
            set
            {
                _vertebraLumbarFootToHeadNextLabel = value;
            }
        }

        /// <summary>
        /// The disc starting labels use ConfigDiscLabel rather than ConfigVertebraLabel, so a
        /// vertebra label cannot be assigned here without an explicit cast.
        /// </summary>
        public ConfigDiscLabel DiscCervicalHeadToFootNextLabel
        {
            get
            {
                return _discCervicalHeadToFootNextLabel;
            }
            set
            {
                _discCervicalHeadToFootNextLabel = value;
            }
        }

        public ConfigDiscLabel DiscCervicalFootToHeadNextLabel
        {
            get
            {
                return _discCervicalFootToHeadNextLabel;
            }
            set
            {
                _discCervicalFootToHeadNextLabel = value;
            }
        }

        public ConfigDiscLabel DiscThoracicHeadToFootNextLabel
        {
            get
            {
                return _discThoracicHeadToFootNextLabel;
            }
            set
            {
                _discThoracicHeadToFootNextLabel = value;
            }
        }

        public ConfigDiscLabel DiscThoracicFootToHeadNextLabel
        {
            get
            {
                return _discThoracicFootToHeadNextLabel;
            }
            set
            {
                _discThoracicFootToHeadNextLabel = value;
            }
        }

        public ConfigDiscLabel DiscLumbarHeadToFootNextLabel
        {
            get
            {
                return _discLumbarHeadToFootNextLabel;
            }
            set
            {
                _discLumbarHeadToFootNextLabel = value;
            }
        }

        public ConfigDiscLabel DiscLumbarFootToHeadNextLabel
        {
            get
            {
                return _discLumbarFootToHeadNextLabel;
            }
            set
            {
                _discLumbarFootToHeadNextLabel = value;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it starts false.
        /// </summary>
        public bool DoCycleLabels
        {
            get
            {
                return _doCycleLabels;
            }
            set
            {
                _doCycleLabels = value;
            }
        }

        /// <summary>
        /// Backing fields: each property above reads and writes exactly one of them.
        /// </summary>
        private SpineLabelDirectionSetting _direction;

        private bool _vertebraResetLabelOnViewportChange;
        private ConfigVertebraLabel _vertebraNextLabelForReset;
        private SpineLabelDirectionSetting _vertebraDirectionForReset;

        private bool _discResetLabelOnViewportChange;
        private ConfigDiscLabel _discNextLabelForReset;
        private SpineLabelDirectionSetting _discDirectionForReset;

        private SpineLabelRegionSetting _vertebraDefaultRegion;
        private SpineLabelRegionSetting _discDefaultRegion;

        private SpineLabelDirectionSetting _vertebraCervicalDirection;
        private SpineLabelDirectionSetting _vertebraThoracicDirection;
        private SpineLabelDirectionSetting _vertebraLumbarDirection;
        private SpineLabelDirectionSetting _discCervicalDirection;
        private SpineLabelDirectionSetting _discThoracicDirection;
        private SpineLabelDirectionSetting _discLumbarDirection;

        private ConfigVertebraLabel _vertebraCervicalHeadToFootNextLabel;
        private ConfigVertebraLabel _vertebraCervicalFootToHeadNextLabel;
        private ConfigVertebraLabel _vertebraThoracicHeadToFootNextLabel;
        private ConfigVertebraLabel _vertebraThoracicFootToHeadNextLabel;
        private ConfigVertebraLabel _vertebraLumbarHeadToFootNextLabel;
        private ConfigVertebraLabel _vertebraLumbarFootToHeadNextLabel;

        private ConfigDiscLabel _discCervicalHeadToFootNextLabel;
        private ConfigDiscLabel _discCervicalFootToHeadNextLabel;
        private ConfigDiscLabel _discThoracicHeadToFootNextLabel;
        private ConfigDiscLabel _discThoracicFootToHeadNextLabel;
        private ConfigDiscLabel _discLumbarHeadToFootNextLabel;
        private ConfigDiscLabel _discLumbarFootToHeadNextLabel;
        private bool _doCycleLabels;
    }
}
