using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// A series is registered once its frame of reference has any registration transform to
    /// another frame. The count is that of DerivedRegistrationTransforms, which always holds the
    /// frame's own identity entry as well, so registered means a count above one.
    /// </summary>
    public class DerivedRegistrationStage : SimpleDerivedStateCache<RegistrationStage>
    {
        private readonly IReadOnlyState<int> _registrationTransformCount;

        public DerivedRegistrationStage(IReadOnlyState<int> registrationTransformCount)
        {
            _registrationTransformCount = PreconditionHelper.CheckNotNull(registrationTransformCount, "registrationTransformCount");
            AcceptInput("RegistrationTransformCount", _registrationTransformCount);
        }

        protected override RegistrationStage DoComputation()
        {
            return _registrationTransformCount.Value > 1 ? RegistrationStage.Registered : RegistrationStage.Unregistered;
        }
    }
}
