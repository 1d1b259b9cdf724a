using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Finds a clinical application (clinical logic module) by its id in the display protocol of
    /// the active study context.
    /// </summary>
    public static class ClinicalAppProvider
    {
        public static bool TryGetClinicalApp(string id, out IClinicalLogic clinicalApp)
        {
            clinicalApp = null;
            var studyContext = Root.GetRoot().ActiveStudyContext;
            if (id == null || studyContext == null || studyContext.DisplayProtocol == null)
            {
                return false;
            }
            clinicalApp = studyContext.DisplayProtocol.GetClinicalApplication(id);
            return clinicalApp != null;
        }
    }
}
