using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// A series is registered once its frame of reference has any registration transform.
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
            return _registrationTransformCount.Value > 0 ? RegistrationStage.Registered : RegistrationStage.Unregistered;
        }
    }
}
