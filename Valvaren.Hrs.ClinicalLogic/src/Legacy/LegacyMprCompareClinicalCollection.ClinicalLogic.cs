using System;
using System.Collections.Generic;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// An old saved collection only carries its groups until it is translated into today's
    /// clinical logic (ClinicalLogicTranslator): it makes no groups, key view states or policies.
    /// </summary>
    public partial class LegacyMprCompareClinicalCollection
    {
        public IViewContextSocketGroup CreateSocketGroup(IEnumerable<ViewType> viewTypes)
        {
            throw new NotSupportedException("A legacy MPR compare collection makes no socket groups; it is translated first.");
        }

        public IKeyViewState GetKeyViewState(IViewContext mainView)
        {
            throw new NotSupportedException("A legacy MPR compare collection gives no key view state; it is translated first.");
        }

        public IPolicy GetPolicy(PolicyId policyId)
        {
            return null;
        }
    }
}
