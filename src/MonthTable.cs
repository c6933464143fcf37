/*
 * Keeps one ImageTable per calendar month and answers image and cache questions for any date by
 * reducing the date to its month key and passing it to that month's table. Every query first
 * checks that the month is present and returns false when it is not, so a month that was never
 * added reads as having no images and nothing cached. Range queries walk one day at a time and
 * look up each day's own month, so they can cross month boundaries.
 */
namespace SafeGuard.Server.Bratelio.ClientUtilities
{
    #region Using Directives

    using System.Collections.Generic;
    using System;

    #endregion // Using Directives

    //============================================================================
    [Serializable()]
    public class MonthTable
    {
        /// <summary>
        /// Keys always have day 1 and a zero time of day, so every date in the same month maps to
        /// the same entry.
        /// </summary>
        private Dictionary<DateTime, ImageTable> _months = new Dictionary<DateTime, ImageTable>();

        //---------------------------------------------------------------------
        public int Count
        {
            get
            {
                return _months.Count;
            }
        }

        //---------------------------------------------------------------------
        public MonthTable()
        {
        }

        //---------------------------------------------------------------------
        // convert to year-month key to store behind-the-scenes.
        private DateTime _ConvertToYearMonthKey(DateTime date)
        {
            // Drops the day and time: 17 March 2004 14:25 becomes 1 March 2004 00:00.
            return new DateTime(date.Year, date.Month, 1);
        }

        //---------------------------------------------------------------------
        public void Add(DateTime date, ImageTable image_table)
        {
            date = _ConvertToYearMonthKey(date);
            // Indexer assignment replaces any table already stored for that month instead of
            // merging with it.
            _months[date] = image_table;
        }

        //---------------------------------------------------------------------
        public bool Exists(DateTime date)
        {
            return (_months.ContainsKey(_ConvertToYearMonthKey(date)));
        }

        //---------------------------------------------------------------------
        public void Remove(DateTime date)
        {
            // Removing a month that was never added does nothing.
            if (Exists(date))
                _months.Remove(_ConvertToYearMonthKey(date));
        }

        // Checks if there are any images for any hours for the specified day in the
        // DateTime object.
        //---------------------------------------------------------------------
        public bool HasImages(DateTime date)
        {
            bool images_exist = false;

            // Reads only the day's flag in that month's table; hours and cameras are not
            // consulted.
            if (Exists(date))
                images_exist = GetTable(date).DayHasImages(date);

            return images_exist;
        }

        // Checks to see if the specified date and time range has any images.
        //---------------------------------------------------------------------
        public bool HasImages(DateTime from, DateTime to)
        {
            bool images_exist = false;

            // no weird stuff
            if (from.Date <= to.Date)
            {
                // no more than 10 years please
                double total_days = to.Date.Subtract(from.Date).TotalDays;
                // A reversed range, or one longer than 3650 days, returns false without checking
                // any day.
                if (total_days <= 3650)
                {
                    int days = 0;
                    // Starts at midnight of from and steps a day at a time while the day start is
                    // not after to, so to's day is included even when to has a time of day: 3 Jan
                    // 10:00 to 5 Jan 08:00 checks 3, 4 and 5 Jan.
                    for (DateTime time = from.Date; time <= to; )
                    {
                        images_exist = HasImages(time);

                        if (images_exist)
                            break;

                        days++;
                        time = from.Date.AddDays(days);
                    }
                }
            }

            return images_exist;
        }

        //---------------------------------------------------------------------
        public bool AreDaysCached(DateTime date)
        {
            bool cached = false;

            if (Exists(date))
            {
                cached = GetTable(date).AreDaysCached();
            }

            return cached;
        }

        //---------------------------------------------------------------------
        public bool IsDayCached(DateTime date)
        {
            bool cached = false;

            if (Exists(date))
            {
                cached = GetTable(date).AreDaysCached(date);
            }

            return cached;
        }


        //---------------------------------------------------------------------
        public bool AreHoursCached(DateTime date)
        {
            bool cached = false;

            if (Exists(date))
            {
                // Every camera below the table's maximum must have all 24 hours cached for that
                // day, and the first uncached camera ends the loop with false. A table with zero
                // cameras leaves the result false.
                int max_cameras = GetTable(date).GetMaximumCameras();
                for (int camera = 0; camera < max_cameras; camera++)
                {
                    cached = GetTable(date).AreHoursCached(date, camera);
                    if (cached == false)
                        break;
                }
            }

            return cached;
        }

        //---------------------------------------------------------------------
        public bool AreMinutesCached(DateTime date, int camera)
        {
            bool cached = false;

            if (Exists(date))
            {
                int max_cameras = GetTable(date).GetMaximumCameras();
                // Cameras at or above the table's maximum report not cached instead of indexing
                // past the camera dimension.
                if (camera < max_cameras)
                {
                    cached = GetTable(date).AreMinutesCached(date, camera);
                }
            }

            return cached;
        }

        //---------------------------------------------------------------------
        public ImageTable GetTable(DateTime date)
        {
            // Returns null when the month has not been added, so the other methods call Exists
            // before using the result.
            date = _ConvertToYearMonthKey(date);
            ImageTable it = null;
            if (Exists(date))
            {
                it = _months[date];
            }
            return it;
        }
    }
}
