/*
 * Bundles four read-only states holding gantry tilt limits into one value object. It is built
 * either straight from the application context or, for SPR, from mostly fixed states. Equality and
 * hashing combine the four state objects' own Equals and GetHashCode.
 */
using JetBrains.Annotations;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Policies
{
    public class GantryTiltValidationSettings : System.IEquatable<GantryTiltValidationSettings>
    {
        public GantryTiltValidationSettings([NotNull]IReadOnlyState<bool> enableGantryTilt, [NotNull]IReadOnlyState<double> maxGantryTiltAngle, [NotNull]IReadOnlyState<double> minGantryTiltAngle, [NotNull]IReadOnlyState<double> maxGantryTiltSpreadAngle)
        {
            // All four arguments are checked before any property is assigned.
            PreconditionHelper.CheckNotNull(enableGantryTilt, "enableGantryTilt");
            PreconditionHelper.CheckNotNull(maxGantryTiltAngle, "maxGantryTiltAngle");
            PreconditionHelper.CheckNotNull(minGantryTiltAngle, "minGantryTiltAngle");
            PreconditionHelper.CheckNotNull(maxGantryTiltSpreadAngle, "maxGantryTiltSpreadAngle");

            EnableGantryTilt = enableGantryTilt;
            MaxGantryTiltAngle = maxGantryTiltAngle;
            MinGantryTiltAngle = minGantryTiltAngle;
            MaxGantryTiltSpreadAngle = maxGantryTiltSpreadAngle;
        }

        public static GantryTiltValidationSettings Create(IContextApplication context)
        {
            return new GantryTiltValidationSettings(context.EnableGantryTilt, context.MaxGantryTiltAngle, context.MinGantryTiltAngle, context.MaxGantryTiltSpreadAngle);
        }

        /// <summary>
        /// The tilt states here are new fixed states (disabled, 0 and .1), so only the spread limit
        /// comes from the context. Each call creates new state objects.
        /// </summary>
        public static GantryTiltValidationSettings CreateForSpr(IContextApplication context)
        {
            return new GantryTiltValidationSettings( new ReadWriteState<bool>(false), new ReadWriteState<double>(0), new ReadWriteState<double>(.1), context.MaxTomosynthesisAcquisitionDirectionVariance);
        }

        #region Object Equality
        public override bool Equals(object obj)
        {
            return Equals(obj as GantryTiltValidationSettings);
        }

        public bool Equals(GantryTiltValidationSettings other)
        {
            // The two-argument Equals is object.Equals. It treats two null references as equal and
            // otherwise calls the first state's Equals.
            return other != null && (Equals(EnableGantryTilt, other.EnableGantryTilt) &&
                                     Equals(MaxGantryTiltAngle, other.MaxGantryTiltAngle) &&
                                     Equals(MinGantryTiltAngle, other.MinGantryTiltAngle) &&
                                     Equals(MaxGantryTiltSpreadAngle, other.MaxGantryTiltSpreadAngle));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                const int marker = 13;
                // Each state's hash is weighted by a distinct prime and summed inside unchecked,
                // so overflow wraps instead of throwing. For example, hashes 1, 2, 3 and 4 give
                // 13+17+38+69+116=253.
                return marker + EnableGantryTilt.GetHashCode() * 17 + MaxGantryTiltAngle.GetHashCode() * 19 + MinGantryTiltAngle.GetHashCode() * 23 + MaxGantryTiltSpreadAngle.GetHashCode() * 29;
            }
        }

        #endregion

        /// <summary>
        /// All four properties are set only in the constructor.
        /// </summary>
        public IReadOnlyState<bool> EnableGantryTilt { get; private set; }

        public IReadOnlyState<double> MaxGantryTiltAngle { get; private set; }

        public IReadOnlyState<double> MinGantryTiltAngle { get; private set; }

        public IReadOnlyState<double> MaxGantryTiltSpreadAngle { get; private set; }
    }
}
