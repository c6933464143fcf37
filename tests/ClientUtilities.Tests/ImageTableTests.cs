/*
 * One test for each use of ImageTable, then the rules those uses rest on.
 */
namespace SafeGuard.Server.Bratelio.ClientUtilities.Tests
{
    #region Using Directives

    using System;
    using Xunit;

    #endregion // Using Directives

    //============================================================================
    public class ImageTableTests
    {
        /// <summary>
        /// Fixed base day. Hours and minutes in the tests are reached from it with AddHours and
        /// AddMinutes.
        /// </summary>
        private static readonly DateTime _day_5 = new DateTime(2004, 3, 5);

        //---------------------------------------------------------------------
        private static bool[] _Flags(int length, params int[] set)
        {
            bool[] flags = new bool[length];
            foreach (int i in set)
                flags[i] = true;
            return flags;
        }

        #region -=- Uses -=-

        //---------------------------------------------------------------------
        [Fact]
        public void ResetDiscardsAllFlagsAndSetsCameraCount()
        {
            ImageTable table = new ImageTable();
            // The parameterless constructor is expected to allow 32 cameras.
            Assert.Equal(32, table.GetMaximumCameras());
            // Day flags run to 32 entries, so index 4 marks day 5.
            table.Add(_Flags(32, 4));
            table.Add(_day_5.AddHours(10), 0, _Flags(60, 12));

            // Called on a table already in use, _ImageTable acts as a reset. It is expected to
            // drop every flag and every cached mark, and to set the camera count as the
            // constructor does.
            table._ImageTable(2);

            Assert.Equal(2, table.GetMaximumCameras());
            Assert.Equal(new bool[32], table.GetDays());
            Assert.False(table.AreDaysCached(_day_5));
            Assert.False(table.AreMinutesCached(_day_5.AddHours(10), 0));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void DayFlagsAreStoredAndCached()
        {
            ImageTable table = new ImageTable(2);
            // Before any day flags are written, the dateless form answers false.
            Assert.False(table.AreDaysCached());

            table.Add(_Flags(32, 4));

            Assert.Equal(_Flags(32, 4), table.GetDays());
            Assert.True(table.DayHasImages(_day_5));
            Assert.False(table.DayHasImages(_day_5.AddDays(1)));
            // After a full 32-entry day list, both the dateless form and the per-date form answer
            // true.
            Assert.True(table.AreDaysCached());
            Assert.True(table.AreDaysCached(_day_5));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void HourFlagsAreStoredPerCamera()
        {
            ImageTable table = new ImageTable(2);
            // The grid is indexed [hour, camera]: 24 rows by two cameras, with only hour 10 of
            // camera 1 set.
            bool[,] grid = new bool[24, 2];
            grid[10, 1] = true;
            table.Add(_day_5, grid);
            // Overwrites camera 0's hours only, so camera 0 now holds hour 3 and camera 1 keeps
            // hour 10.
            table.Add(_day_5, _Flags(24, 3), 0);

            Assert.Equal(_Flags(24, 3), table.GetHours(_day_5, 0));
            Assert.Equal(_Flags(24, 10), table.GetHours(_day_5, 1));
            Assert.True(table.HourHasImages(_day_5.AddHours(10), 1));
            Assert.False(table.HourHasImages(_day_5.AddHours(10), 0));
            // Without a camera argument, the answer is true when any camera has that hour; here
            // camera 1 supplies hour 10.
            Assert.True(table.HourHasImages(_day_5.AddHours(10)));
            Assert.False(table.HourHasImages(_day_5.AddHours(11)));
            Assert.True(table.AreHoursCached(_day_5, 0));
            Assert.False(table.AreHoursCached(_day_5.AddDays(1), 0));

            // Writing all-false hours for camera 0 must leave camera 1's hour 10 in place.
            table.Add(_day_5, new bool[24], 0);
            Assert.True(table.HourHasImages(_day_5.AddHours(10), 1));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void MinuteFlagsAreStoredPerHourAndCamera()
        {
            ImageTable table = new ImageTable(2);
            DateTime hour_10 = _day_5.AddHours(10);
            Assert.False(table.AreMinutesCached(hour_10, 0));

            // Minute flags are keyed by hour start and camera, and take 60 entries.
            table.Add(hour_10, 0, _Flags(60, 12, 40));

            Assert.Equal(_Flags(60, 12, 40), table.GetMinutes(hour_10, 0));
            Assert.True(table.MinuteHasImages(hour_10.AddMinutes(40), 0));
            Assert.False(table.MinuteHasImages(hour_10.AddMinutes(41), 0));
            Assert.True(table.AreMinutesCached(hour_10, 0));
            Assert.False(table.AreMinutesCached(hour_10, 1));
            // Minutes are cached per hour: hour 11 was never written, so it answers false.
            Assert.False(table.AreMinutesCached(hour_10.AddHours(1), 0));

            // Writing camera 1's minutes must not disturb camera 0's minutes 12 and 40.
            table.Add(hour_10, 1, new bool[60]);
            Assert.True(table.MinuteHasImages(hour_10.AddMinutes(40), 0));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void RangeQueriesCheckEveryHourAndMinuteOfTheRange()
        {
            ImageTable table = new ImageTable(2);
            table.Add(_day_5, _Flags(24, 11), 0);
            table.Add(_day_5.AddHours(11), 0, _Flags(60, 8));
            DateTime from = _day_5.AddHours(10).AddMinutes(30);

            // The range runs from 10:30 to 11:10. It reaches hour 11, which camera 0 has flagged,
            // so the answer is true; ending at 10:59 stays inside hour 10 and is false.
            Assert.True(table.HourHasImages(from, from.AddMinutes(40), 0));
            Assert.False(table.HourHasImages(from, from.AddMinutes(29), 0));
            Assert.False(table.HourHasImages(from, from.AddMinutes(40), 1));
            // Minute 8 of hour 11 is the only flag. The range 11:00:50 to 11:08:10 is expected to
            // include the minute that holds its end time, so it answers true; ending at 11:07 is
            // false.
            Assert.True(table.MinuteHasImages(_day_5.AddHours(11).AddSeconds(50), _day_5.AddHours(11).AddMinutes(8).AddSeconds(10), 0));
            Assert.False(table.MinuteHasImages(_day_5.AddHours(11), _day_5.AddHours(11).AddMinutes(7), 0));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void FlagListsConvertToTextAndBack()
        {
            ImageTable table = new ImageTable(1);
            bool[] flags = { true, false, true };

            // Without extra arguments the separator is "," with "1" for true and "0" for false.
            // The longer overloads take the separator, then the true text, then the false text.
            Assert.Equal("1,0,1", table.ToString(flags));
            Assert.Equal("yes;no;yes", table.ToString(flags, ";", "yes", "no"));
            Assert.Equal(flags, table.FromString("1,0,1"));
            Assert.Equal(flags, table.FromString("yes;no;yes", ";", "yes", "no"));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void OldestRecordedMinuteItselfIsOnOrAfter()
        {
            ImageTable table = new ImageTable(2);
            table.Add(_Flags(32, 4));
            table.Add(_day_5, _Flags(24, 10), 0);
            table.Add(_day_5.AddHours(10), 0, _Flags(60, 12, 40));
            DateTime hour_10 = _day_5.AddHours(10);

            // Minute 12 of hour 10 is camera 0's oldest recording. 10:11 falls before it, while
            // 10:12 itself counts as on or after.
            Assert.False(table.IsOnOrAfterOldestTimeWithRecording(hour_10.AddMinutes(11), 0));
            Assert.True(table.IsOnOrAfterOldestTimeWithRecording(hour_10.AddMinutes(12), 0));
            Assert.True(table.IsOnOrAfterOldestTimeWithRecording(hour_10.AddMinutes(13), 0));
        }

        #endregion // Uses

        #region -=- Rules -=-

        //---------------------------------------------------------------------
        [Fact]
        public void DisabledDayHidesHoursAndMinutes()
        {
            ImageTable table = new ImageTable(1);
            DateTime hour_10 = _day_5.AddHours(10);
            // Minute flags can be written before any day flags and are answered on their own.
            table.Add(hour_10, 0, _Flags(60, 12));
            Assert.True(table.MinuteHasImages(hour_10.AddMinutes(12), 0));

            // A 32-entry all-false day list disables day 5. Its stored hours and minutes then read
            // as all false, and minute 12 no longer answers true.
            table.Add(new bool[32]);

            Assert.Equal(new bool[24], table.GetHours(_day_5, 0));
            Assert.Equal(new bool[60], table.GetMinutes(hour_10, 0));
            Assert.False(table.MinuteHasImages(hour_10.AddMinutes(12), 0));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void AddClipsHoursAndCamerasAndKeepsTheRest()
        {
            ImageTable table = new ImageTable(2);
            // Camera 1's hours are set first so the grid below can be checked for leaving them
            // alone.
            table.Add(_day_5, _Flags(24, 20), 1);
            // The grid has 30 hour rows and one camera column. Only rows 0 to 23 are expected to
            // land, so hour 29 is dropped, and camera 1, missing from the grid, keeps hour 20.
            bool[,] grid = new bool[30, 1];
            grid[3, 0] = true;
            grid[29, 0] = true;
            table.Add(_day_5, grid);
            // The grid has five camera columns for a two-camera table. The extra columns are
            // dropped, and cameras 0 and 1 are still marked cached for 6 March.
            table.Add(_day_5.AddDays(1), new bool[24, 5]);

            Assert.Equal(_Flags(24, 3), table.GetHours(_day_5, 0));
            Assert.Equal(_Flags(24, 20), table.GetHours(_day_5, 1));
            Assert.True(table.AreHoursCached(_day_5.AddDays(1), 1));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void WritingFalseStillMarksCached()
        {
            ImageTable table = new ImageTable(1);
            // The day list holds only five entries. Days 1 to 5 count as cached even though all
            // are false, while day 6 and the dateless whole-month form do not.
            table.Add(new bool[5]);
            table.Add(_day_5, new bool[24], 0);

            Assert.True(table.AreDaysCached(_day_5));
            Assert.False(table.AreDaysCached(_day_5.AddDays(1)));
            Assert.False(table.AreDaysCached());
            Assert.True(table.AreHoursCached(_day_5, 0));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void FromStringKeepsEmptyAndUnknownEntriesAsFalse()
        {
            // Empty and unrecognised entries become false, and the entry count stays at four.
            Assert.Equal(new bool[] { true, false, false, true }, new ImageTable(1).FromString("1,,x,1"));
        }

        //---------------------------------------------------------------------
        [Fact]
        public void OldestTimeComparesDayAndHourFirst()
        {
            ImageTable table = new ImageTable(1);
            // A table with no recordings answers false for every time.
            Assert.False(table.IsOnOrAfterOldestTimeWithRecording(_day_5, 0));

            table.Add(_Flags(32, 4));
            table.Add(_day_5, _Flags(24, 10), 0);

            // Day 4 falls before the oldest recorded day, and day 6 is after it even without
            // minute data. On day 5 the oldest hour is 10, so 09:59 is false and 11:00 is true.
            Assert.False(table.IsOnOrAfterOldestTimeWithRecording(_day_5.AddDays(-1), 0));
            Assert.True(table.IsOnOrAfterOldestTimeWithRecording(_day_5.AddDays(1), 0));
            Assert.False(table.IsOnOrAfterOldestTimeWithRecording(_day_5.AddHours(9).AddMinutes(59), 0));
            Assert.True(table.IsOnOrAfterOldestTimeWithRecording(_day_5.AddHours(11), 0));
        }

        #endregion // Rules
    }
}
