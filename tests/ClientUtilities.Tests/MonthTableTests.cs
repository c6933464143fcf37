/*
 * One test for each use of MonthTable, then the rules those uses rest on.
 */
namespace SafeGuard.Server.Bratelio.ClientUtilities.Tests
{
    #region Using Directives

    using System;
    using Xunit;

    #endregion // Using Directives

    //============================================================================
    public class MonthTableTests
    {
        //---------------------------------------------------------------------
        private static ImageTable _TableWithDay(int day_of_month)
        {
            // Builds a two-camera table with one day flagged. day_of_month must be 1 to 32,
            // because it indexes day_of_month - 1 into 32 entries.
            ImageTable table = new ImageTable(2);
            bool[] days = new bool[32];
            days[day_of_month - 1] = true;
            table.Add(days);
            return table;
        }

        #region -=- Uses -=-

        //---------------------------------------------------------------------
        [Fact]
        public void KeepsOneTablePerMonth()
        {
            MonthTable months = new MonthTable();
            ImageTable march = _TableWithDay(5);
            ImageTable replacement = _TableWithDay(6);

            // Tables are keyed by month alone: one added at 17 March 14:25 is found by asking for
            // 1 March.
            months.Add(new DateTime(2004, 3, 17, 14, 25, 0), march);
            months.Add(new DateTime(2004, 4, 1), _TableWithDay(1));
            Assert.Same(march, months.GetTable(new DateTime(2004, 3, 1)));
            // A second table for March replaces the first, so Count stays at 2.
            months.Add(new DateTime(2004, 3, 2), replacement);

            Assert.Equal(2, months.Count);
            Assert.Same(replacement, months.GetTable(new DateTime(2004, 3, 31, 23, 0, 0)));
            months.Remove(new DateTime(2004, 4, 9));
            // Removing May, which was never added, is expected to leave the other months untouched
            // and raise nothing.
            months.Remove(new DateTime(2004, 5, 9));
            Assert.False(months.Exists(new DateTime(2004, 4, 1)));
            Assert.True(months.Exists(new DateTime(2004, 3, 1)));
            // GetTable returns null for a month with no table.
            Assert.Null(months.GetTable(new DateTime(2004, 4, 1)));
            Assert.Equal(1, months.Count);
        }

        //---------------------------------------------------------------------
        [Fact]
        public void HasImagesAnswersForDatesAndRangesAcrossMonths()
        {
            MonthTable months = new MonthTable();
            months.Add(new DateTime(2004, 3, 1), _TableWithDay(5));
            months.Add(new DateTime(2004, 4, 1), _TableWithDay(2));

            Assert.True(months.HasImages(new DateTime(2004, 3, 5, 18, 0, 0)));
            Assert.False(months.HasImages(new DateTime(2004, 3, 6)));
            // 30 March 10:00 to 2 April 08:00 crosses a month boundary and reaches April's flagged
            // day 2. Ending at 1 April 23:00 covers only unflagged days, so that range is false.
            Assert.True(months.HasImages(new DateTime(2004, 3, 30, 10, 0, 0), new DateTime(2004, 4, 2, 8, 0, 0)));
            Assert.False(months.HasImages(new DateTime(2004, 3, 30), new DateTime(2004, 4, 1, 23, 0, 0)));
            // A range whose start is after its end answers false.
            Assert.False(months.HasImages(new DateTime(2004, 4, 2), new DateTime(2004, 3, 5)));
            // The range starts in a month that was never added and answers false, even though it
            // spans the flagged 5 March and 2 April.
            Assert.False(months.HasImages(new DateTime(1994, 3, 5), new DateTime(2004, 4, 2)));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void CacheQuestionsAnswerForAnyDate()
        {
            MonthTable months = new MonthTable();
            ImageTable march = new ImageTable(2);
            DateTime day_5 = new DateTime(2004, 3, 5, 10, 0, 0);
            // Writing 32 false day flags still marks every day of March as cached.
            march.Add(new bool[32]);
            march.Add(day_5, new bool[24], 0);
            // Only camera 1's minutes for hour 10 are written, so camera 0's minutes stay
            // uncached.
            march.Add(day_5, 1, new bool[60]);
            months.Add(day_5, march);

            Assert.True(months.AreDaysCached(day_5));
            Assert.True(months.IsDayCached(day_5));
            Assert.True(months.AreMinutesCached(day_5, 1));
            Assert.False(months.AreMinutesCached(day_5, 0));
            // Hours are cached for camera 0 only, so the all-cameras form is false. Adding camera
            // 1's hours to the same instance turns it true.
            Assert.False(months.AreHoursCached(day_5));
            march.Add(day_5, new bool[24], 1);
            Assert.True(months.AreHoursCached(day_5));
        }

        #endregion // Uses

        #region -=- Rules -=-

        //---------------------------------------------------------------------
        [Fact]
        public void MonthNeverAddedOrCameraPastMaximumAnswersFalse()
        {
            MonthTable months = new MonthTable();
            ImageTable march = new ImageTable(2);
            DateTime day_5 = new DateTime(2004, 3, 5, 10, 0, 0);
            march.Add(day_5, 1, new bool[60]);
            months.Add(day_5, march);
            DateTime april = new DateTime(2004, 4, 5);

            // Camera 2 lies past this table's two cameras and answers false without throwing.
            Assert.False(months.AreMinutesCached(day_5, 2));
            // April has no table, so every question about it answers false.
            Assert.False(months.HasImages(april));
            Assert.False(months.AreDaysCached(april));
            Assert.False(months.IsDayCached(april));
            Assert.False(months.AreHoursCached(april));
            Assert.False(months.AreMinutesCached(april, 0));
        }

        #endregion // Rules
    }
}
