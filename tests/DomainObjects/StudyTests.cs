/*
 * Tests the Study and Patient wrappers over objects held by DomainObjectServer.Current: lookup by
 * id, the patient and sequence links, and mammography fields. Also covers out-of-range ids and
 * server events that reach a study only once this thread's dispatcher has run them. MadeUpStudy is
 * shared with other test classes, and each test uses its own id so their studies do not clash.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using DO;
using Valvaren.Hrs.DomainObjects;
using Xunit;

namespace Tests.DomainObjects
{
    [Collection("DomainObjects")]
    public class StudyTests
    {
        /// <summary>
        /// A made-up patient with one CT study of two (empty) series, held by the DO server
        /// stand-in. Images stay out: IImage names WPF's ImageSource, which Mono lacks.
        /// </summary>
        internal static StudyObject MadeUpStudy(long id)
        {
            // The patient returned by AddPatient is the one linked to the study.
            var patient = DomainObjectServer.Current.AddPatient(new PatientObject { Number = id, PatientId = "P" + id, Name = "Doe^Jane", BirthDate = new DateTime(1970, 5, 4) });
            var study = new StudyObject { Id = id, Patient = patient, AccessionNumber = "A" + id, Modality = "CT" };
            for (int series = 1; series <= 2; series++)
            {
                var sequence = new SequenceObject { SeriesDescription = "Series " + series, SeriesNumber = series, Modality = "CT", BodyPart = "CHEST" };
                // Each sequence is linked both ways: added to the study and given a back reference
                // to it.
                study.Sequences.Add(sequence);
                sequence.Study = study;
            }
            // The caller gets back the study that AddStudy returns.
            return DomainObjectServer.Current.AddStudy(study);
        }

        [Fact]
        public void FromIdGivesTheStudyWithItsPatientAndSequences()
        {
            MadeUpStudy(7101);

            Study study = Study.FromId(7101);

            // A second lookup of the same id must give the very same wrapper instance.
            Assert.Same(study, Study.FromId(7101));
            Assert.Equal("A7101", study.AccessionNumber);
            Assert.Equal("Doe^Jane", study.Patient.Name);
            // The patient's studies must hold exactly this wrapper.
            Assert.Same(study, study.Patient.Studies.Single());
            Assert.Equal(new[] { "Series 1", "Series 2" }, study.Sequences.Select(s => s.SeriesDescription).ToArray());
        }

        [Fact]
        public void AMammographySequenceGivesTheServersLabelsAndLaterality()
        {
            StudyObject server = MadeUpStudy(7105);
            // The sequence is added on the server before Study.FromId is called, so the wrapper is
            // expected to see it as the last sequence without any event.
            server.Sequences.Add(new SequenceObject { Study = server, Modality = "MG", MgProjectionLabel = "CC", MgRelativeLateralityLabel = "R", MgLaterality = Laterality.Right, IsDbt = true });

            ISequence mammography = Study.FromId(7105).Sequences.Last();

            Assert.Equal("CC", mammography.MgProjectionLabel);
            Assert.Equal("R", mammography.MgRelativeLateralityLabel);
            Assert.Equal(Laterality.Right, mammography.MgLaterality);
            Assert.True(mammography.IsDbt);
        }

        [Fact]
        public void FromIdOfAnUnknownOrNonPositiveIdIsOutOfRange()
        {
            var unknown = Assert.Throws<ArgumentOutOfRangeException>(() => Study.FromId(7199));
            // The exception carries the asked-for id as a long.
            Assert.Equal(7199L, unknown.ActualValue);
            // Zero is rejected the same way as an unknown id.
            Assert.Throws<ArgumentOutOfRangeException>(() => Study.FromId(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => Patient.FromId(7199));
        }

        /// <summary>Runs what the server's events posted to this thread's dispatcher.</summary>
        private static void RunPosted()
        {
            var frame = new DispatcherFrame();
            // The callback runs at Background priority, below the priorities used for normal
            // posts, so work posted earlier runs first and then the frame ends.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);
        }

        [Fact]
        public void ServerEventsReachTheStudy()
        {
            StudyObject server = MadeUpStudy(7102);
            // CanLock is set so that the lock request below is expected to succeed.
            server.CanLock = true;
            Study study = Study.FromId(7102);

            // The new sequence reaches the wrapper only through a posted event, so the check waits
            // until RunPosted has run.
            server.AddSequence(new SequenceObject { SeriesDescription = "Derived" });
            Assert.True(study.TryLockStudy());
            RunPosted();

            Assert.Equal("Derived", study.Sequences.Last().SeriesDescription);
            // The Locked status is also expected only after the posted work has run.
            Assert.Equal(StudyStatus.Locked, study.StudyStatus);
        }
    }
}
