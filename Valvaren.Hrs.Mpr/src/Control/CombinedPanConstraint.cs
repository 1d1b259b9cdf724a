/*
 * Chains pan constraints: Aggregate feeds the pan through each constraint in constructor order,
 * each taking the previous output. With no constraints, the pan is returned as given.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using System.Collections.Generic;
    using System.Linq;

    using Valvaren.Hrs.Framework.Presentation;

    public class CombinedPanConstraint : IPanConstraint
    {
        private readonly IEnumerable<IPanConstraint> _panConstraints;

        public CombinedPanConstraint(params IPanConstraint[] panConstraints)
        {
            _panConstraints = panConstraints;
        }

        public Vector2 ConstrainedPan(Vector2 unconstrainedPan)
        {
            return _panConstraints.Aggregate(unconstrainedPan, (currentPan, panConstraint) => panConstraint.ConstrainedPan(currentPan));
        }
    }
}
