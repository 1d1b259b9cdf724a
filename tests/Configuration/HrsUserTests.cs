/*
 * Checks the current user's permission queries against a two-entry table that the constructor
 * installs on PermissionServer.Current before each test, and checks that confirmation events get
 * logged.
 */
using System;
using System.Collections.Generic;
using SAL;
using Valvaren.Hrs.Sal;
using Xunit;

namespace Tests.Configuration
{
    public class HrsUserTests
    {
        public HrsUserTests()
        {
            // AcceptEntry is allowed by default for live studies and refused as critical for
            // reported ones, and no other activity is in the table.
            PermissionServer.Current.SetTable(new Dictionary<KeyValuePair<StudyStateEnum, string>, Permission>
            {
                { new KeyValuePair<StudyStateEnum, string>(StudyStateEnum.Live, "AcceptEntry"), new Permission { Allowed = true, IsDefault = true } },
                { new KeyValuePair<StudyStateEnum, string>(StudyStateEnum.Reported, "AcceptEntry"), new Permission { Allowed = false, IsCritical = true } },
            });
        }

        [Fact]
        public void ActivityIsAllowedOrNotAsThePermissionTableSays()
        {
            HrsUser user = HrsSal.Instance.GetCurrentUser();
            bool allowed = false;

            // HrsSalStudyStatus.Live is expected to find the table's StudyStateEnum.Live entry.
            Assert.True(user.TryIsActivityAllowed(HrsSalStudyStatus.Live, "AcceptEntry", ref allowed));
            Assert.True(allowed);
            Assert.True(user.TryIsActivityAllowed(HrsSalStudyStatus.Reported, "AcceptEntry", ref allowed));
            Assert.False(allowed);

            bool isDefault = false, isCritical = false;
            // For the Reported entry, allowed and isDefault come out false and only isCritical
            // comes out true.
            Assert.True(user.TryIsActivityAllowedByDefault(HrsSalStudyStatus.Reported, "AcceptEntry", null, ref allowed, ref isDefault, ref isCritical));
            Assert.Equal(new[] { false, false, true }, new[] { allowed, isDefault, isCritical });
        }

        [Fact]
        public void AnActivityTheServerDoesNotKnowIsNotAnswered()
        {
            HrsUser user = HrsSal.Instance.GetCurrentUser();
            bool allowed = true;

            // An activity missing from the table gives false and resets allowed from true to
            // false.
            Assert.False(user.TryIsActivityAllowed(HrsSalStudyStatus.Live, "UnlockStudy", ref allowed));
            Assert.False(allowed);
        }

        [Fact]
        public void DisposedUserRefusesToAnswer()
        {
            HrsUser user = HrsSal.Instance.GetCurrentUser();
            user.Dispose();
            bool allowed = false;

            // After Dispose, the user throws InvalidOperationException rather than returning
            // false.
            Assert.Throws<InvalidOperationException>(() => user.TryIsActivityAllowed(HrsSalStudyStatus.Live, "AcceptEntry", ref allowed));
        }

        [Fact]
        public void ConfirmationEventsAreLogged()
        {
            // The event is passed as an int and is expected to be recorded as an (activity, value)
            // pair.
            Assert.True(HrsSal.Instance.LogActivityConfirmationEvent("FlagImages", (int)ConfirmedActivityEvent.ConfirmationDismissed));
            Assert.Contains(new KeyValuePair<string, int>("FlagImages", (int)ConfirmedActivityEvent.ConfirmationDismissed), PermissionServer.Current.Confirmations);
        }
    }
}
