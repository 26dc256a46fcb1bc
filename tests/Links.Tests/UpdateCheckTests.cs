using System;
using Franck.Shared;
using Xunit;

namespace Links.Tests
{
    public sealed class UpdateCheckTests
    {
        [Fact]
        public void CheckIsDueWhenNeverCheckedOrAWeekAgo()
        {
            DateTime now = new DateTime(2026, 12, 10, 12, 0, 0);
            Assert.True(UpdateCheck.IsCheckDue(null, now));
            Assert.False(UpdateCheck.IsCheckDue(now.AddDays(-7).AddMinutes(1), now));
            Assert.True(UpdateCheck.IsCheckDue(now.AddDays(-7), now));
        }

        [Fact]
        public void NewerVersionIsFoundOnlyForTheTitleInALineOfTheForm()
        {
            string versions = "Other Program=2027-01-01\r\nDravinex's Links=2026-11-20\r\n";
            Assert.Equal("2026-11-20", UpdateCheck.FindNewerVersion(versions, "Dravinex's Links", "2026-10-15"));
            Assert.Null(UpdateCheck.FindNewerVersion(versions, "Dravinex's Links", "2026-11-20"));
            Assert.Null(UpdateCheck.FindNewerVersion(versions, "Dravinex's Links", "2026-12-01"));
            Assert.Null(UpdateCheck.FindNewerVersion(versions, "Missing Program", "2026-10-15"));
            Assert.Null(UpdateCheck.FindNewerVersion("Dravinex's Links=next week\nDravinex's Links 2026-11-20", "Dravinex's Links", "2026-10-15"));
        }
    }
}
