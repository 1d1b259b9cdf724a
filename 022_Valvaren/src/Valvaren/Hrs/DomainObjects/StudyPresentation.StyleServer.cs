using Valvaren.Hrs.DomainObjects.IP;
using msclr.com;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>StudyPresentation: its construction and its style server.</summary>
    public sealed partial class StudyPresentation
    {
        internal StudyPresentation(StudyPresentationComPtr studyPresentation)
        {
            _studyPresentation = studyPresentation;
        }

        /// <summary>The presentation's style server; a presentation of the server holds its styles itself.</summary>
        public unsafe bool TryGetStyleServer(out IStyleServer styleServer)
        {
            DO.IMcKDOStudyPresentation* presentation = _studyPresentation.GetInterface();
            if (presentation == null)
            {
                styleServer = null;
                return false;
            }
            styleServer = new StyleServer(new StyleServerComPtr((IPP.IRenterixIPPStyleServer*)presentation));
            SAL.ComObject.Release(presentation);
            return true;
        }
    }
}
