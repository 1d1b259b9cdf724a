/*
 * Derives the monitor's pixels per millimetre from a monitor information state. It remembers the
 * last value it read, so an unavailable or null reading returns that value instead. Before any
 * successful read, the fallback is 1.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    public class MonitorPixelsPerMM : SimpleDerivedStateCache<double>
    {
        private readonly IInvalidatingReadOnlyState<MonitorInformation> _monitorInformation;
        private double _previousPixelsPerMM = 1;

        public MonitorPixelsPerMM(IInvalidatingReadOnlyState<MonitorInformation> monitorInformation)
        {
            _monitorInformation = PreconditionHelper.CheckNotNull(monitorInformation, "monitorInformation");
            AcceptInput("MonitorInformation", _monitorInformation);
        }

        protected override double DoComputation()
        {
            MonitorInformation information;
            if (!_monitorInformation.TryGetValue(out information) || information == null)
            {
                return _previousPixelsPerMM;
            }

            _previousPixelsPerMM = information.PixelsPerMM;

            return information.PixelsPerMM;
        }

        protected override bool TryDoComputationInvalidInputs(out double value)
        {
            // The invalid-input path reruns the same computation, so it also falls back to the
            // remembered value instead of failing.
            value = DoComputation();
            return true;
        }
    }
}
