using System.Linq;
using Valvaren.Hrs.ClinicalLogic.Legacy;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Turns the clinical logic a display protocol loads into today's (ClinicalCollections.xml's
    /// "ClinicalLogicTranslator", which DisplayProtocol asks after loading): an old MPR compare
    /// collection becomes an AdvancedClinicalLogic holding its groups' view contexts in groups of
    /// their own; any other clinical logic stays as it is.
    /// </summary>
    public class ClinicalLogicTranslator : IClinicalLogicTranslator
    {
        public IClinicalLogic Translate(IClinicalLogic clinicalLogic)
        {
            var legacy = clinicalLogic as LegacyMprCompareClinicalCollection;
            if (legacy == null)
            {
                return clinicalLogic;
            }

            var translated = new AdvancedClinicalLogic(legacy.DisplayProtocolContext);
            foreach (var group in legacy.SocketGroups.Where(o => o.IsInUse))
            {
                translated.CreateSocketGroup(group.Sockets.Select(o => new ViewContextTypePair(o.ViewType, o.ViewContext)).ToList());
            }

            return translated;
        }
    }
}
