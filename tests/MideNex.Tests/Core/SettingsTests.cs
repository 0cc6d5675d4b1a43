/*
 * Sets every session and member setting away from its default, resets, and then expects: logged
 * out, zero notifications, page limit 20, empty token, member -1, empty GUID, and the first-run
 * flag left unchanged.
 */
using System;
using MideNex.Helpers;
using Xunit;

namespace MideNex.Tests.Core
{
    public class SettingsTests
    {
        [Fact]
        public void Resetting_clears_the_member_and_session_but_keeps_the_first_run_flag()
        {
            Settings.IsFirstRun = false;
            Settings.IsLoggedIn = true;
            Settings.NotificationCount = 3;
            Settings.TimeLinePageLimit = 50;
            Settings.SessionToken = "r:token";
            Settings.MemberId = 42;
            Settings.MemberGuidId = Guid.NewGuid();

            Settings.ResetSettings();

            Assert.Equal((false, 0, 20, "", -1, Guid.Empty, false),
                (Settings.IsLoggedIn, Settings.NotificationCount, Settings.TimeLinePageLimit, Settings.SessionToken, Settings.MemberId, Settings.MemberGuidId, Settings.IsFirstRun));
        }
    }
}
