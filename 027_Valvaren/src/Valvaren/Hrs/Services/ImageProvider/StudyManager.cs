using SAL;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// This class adapts responsabilities between the study and the memory models.
    /// </summary>
    public sealed class StudyManager
    {
        #region Public methods

        /// <summary>
        /// Currently does nothing with its arguments.
        /// </summary>
        public static void OpenStudy(int studyId, int patientId)
        {
        }

        /// <summary>
        /// Currently does nothing with its argument.
        /// </summary>
        public static void CloseStudy(int studyId)
        {
        }

        #endregion
    }

}
