namespace Valvaren.Hrs.DomainObjects
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    public static class StudyServices
    {
        private static IStudy GetStudy(this ObservableCollection<IStudy> studies, long studyId)
        {
            IStudy study = null;

            if (studies != null)
            {
                // This returns null when the list is null or no study has the id.
                study = studies.Where(s => s.Id == studyId).FirstOrDefault();
            }

            return study;
        }
        
        /// <summary>
        /// Method for service to extract study presentation stream from the current (previous) study
        /// </summary>
        /// <param name="study"></param>
        /// <returns></returns>
        public static Stream GetAnnotationPresentation(IStudy study)
        {
            if (study == null)
            {
                throw new ArgumentNullException("study");
            }
            else
            {
                // The WorkingSet methods verify dispatcher access, so the call is marshalled
                // synchronously onto the application dispatcher. That dispatcher must be the
                // study's. This blocks until done, and an exception thrown there reaches the
                // caller.
                return (Stream)Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new Func<Stream>(() => study.GetAnnotationPresentation()));
            }
        }

        /// <summary>
        /// Method for service to apply a study presentation stream to the study
        /// </summary>
        /// <param name="study"></param>
        /// <param name="presentationStream"></param>
        public static void SetAnnotationPresentation(IStudy study, Stream presentationStream)
        {
            if (study == null)
            {
                throw new ArgumentNullException("study");
            } 
            
            // This call is marshalled the same way as the read, and blocks until the presentation
            // has been applied on the dispatcher thread.
            Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(() => study.SetAnnotationPresentation(presentationStream)));
        }
    }
}
