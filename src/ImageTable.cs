/*
 * Holds one month of recording flags as 32 day slots, each with a grid of hours by cameras whose
 * entries own 60 minute flags. Days are indexed by day of month minus one. The Add overloads fill
 * the day, hour or minute level, and each write also marks that entry cached, which is how the
 * cache queries tell loaded data from defaults. Queries read from the top down, so a disabled day
 * hides its hours and a disabled hour hides its minutes. Flag lists also convert to and from
 * delimited text.
 */
namespace SafeGuard.Server.Bratelio.ClientUtilities
{
    #region Using Directives

    using System;

    #endregion // Using Directives

    //============================================================================
    [Serializable()]
    public class ImageTable
    {
        /// <summary>
        /// Indexed by day of month minus one, so a date reaches slots 0 to 30. _ImageTable fills
        /// every slot.
        /// </summary>
        private Days[] _days = new Days[32];
        private int _max_cameras = 32;

        #region -=- Construction -=-

        //---------------------------------------------------------------------
        public ImageTable()
        {
            _ImageTable(32);
        }

        public ImageTable(int max_cameras)
        {
            _ImageTable(max_cameras);
        }

        /// <summary>
        /// Rebuilds every day slot with a fresh grid of 24 by max_cameras disabled, uncached hours,
        /// so calling it again discards all loaded flags. The hour index comes first and the camera
        /// index second, and every other method indexes the grid that way.
        /// </summary>
        public void _ImageTable(int max_cameras)
        {
            _max_cameras = max_cameras;
            for (int day = 0; day < _days.Length; day++)
            {
                _days[day] = new Days();
                _days[day].Hours = new Hours[24, _max_cameras];
                for (int camera = 0; camera < _max_cameras; camera++)
                {
                    for (int hour = 0; hour < 24; hour++)
                    {
                        _days[day].Hours[hour, camera] = new Hours(false);
                    }
                }
            }
        }

        //---------------------------------------------------------------------
        public int GetMaximumCameras()
        {
            return _max_cameras;
        }

        #endregion // Construction

        #region -=- Private Methods -=-

        //---------------------------------------------------------------------
        private bool _IsAnyTrue(bool[] data)
        {
            bool is_true = false;

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == true)
                {
                    is_true = true;
                    break;
                }
            }

            return is_true;
        }

        //---------------------------------------------------------------------
        private bool _IsAnyTrue(bool[,] data)
        {
            // Returns true if any cell in either dimension is set; an empty array gives false.
            bool is_true = false;

            for (int i = 0; i <= data.GetUpperBound(0); i++)
            {
                for (int j = 0; j <= data.GetUpperBound(1); j++)
                {
                    if (data[i, j] == true)
                    {
                        is_true = true;
                        break;
                    }
                }
            }

            return is_true;
        }

        #endregion // Private Methods

        #region -=- Adding -=-

        // Add the days of a month
        //---------------------------------------------------------------------
        public void Add(bool[] days)
        {
            // Entries beyond the 32 slots are ignored, and a shorter list leaves the remaining
            // days untouched. Each assignment marks that day as cached through the Enabled setter.
            for (int i = 0; i < days.Length; i++)
            {
                if (i < _days.Length)
                    _days[i].Enabled = days[i];
            }
        }

        //---------------------------------------------------------------------
        public void Add(DateTime date, bool[,] hours)
        {
            int day = date.Day - 1;
            // The day counts as having images when any hour of any camera in the grid is set.
            _days[day].Enabled = _IsAnyTrue(hours); // day is there, no hours data

            // The input's first dimension is hours and its second is cameras, and both are
            // clipped: a [24, 40] grid on a 32-camera table writes only cameras 0 to 31. Cameras
            // that the input does not cover keep their earlier flags and cached state.
            int length_1 = hours.GetUpperBound(1) + 1;
            if (length_1 > _max_cameras)
                length_1 = _max_cameras;

            int length_0 = hours.GetUpperBound(0) + 1;
            if (length_0 > 24)
                length_0 = 24;

            for (int camera = 0; camera < length_1; camera++)
            {
                for (int hour = 0; hour < length_0; hour++)
                {
                    _days[day].Hours[hour, camera].Enabled = hours[hour, camera];
                }
            }
        }

        //---------------------------------------------------------------------
        public void Add(DateTime date, bool[] hours, int camera)
        {
            int day = date.Day - 1;
            // camera is not clipped, so it must be below GetMaximumCameras(); hour entries past 24
            // are ignored. One camera's hours can enable the day but not hide other cameras' hours.
            _days[day].Enabled = (_days[day].Enabled == true || _IsAnyTrue(hours));

            int length = hours.GetUpperBound(0) + 1;
            if (length > 24)
                length = 24;

            for (int hour = 0; hour < length; hour++)
            {
                _days[day].Hours[hour, camera].Enabled = hours[hour];
            }
        }

        //---------------------------------------------------------------------
        public void Add(DateTime date, int camera, bool[] minute)
        {
            int day = date.Day - 1;
            int hour = date.Hour;
            _days[day].Enabled = (_days[day].Enabled == true || _IsAnyTrue(minute));
            // The hour is marked enabled and cached whatever the minute flags hold.
            _days[day].Hours[hour, camera].Enabled = true;
            // Array assignment stores the caller's array itself, so later changes the caller makes
            // to it show up here. The Minutes setter also sets MinutesCached.
            _days[day].Hours[hour, camera].Minutes = minute;
            _days[day].Hours[hour, camera].MinutesCached = true;
        }

        #endregion // Adding

        #region -=- Getting -=-

        // Get all the days in a month
        //---------------------------------------------------------------------
        public bool[] GetDays()
        {
            // Returns a new array of all 32 slot flags, so changing it does not affect the table.
            bool[] days = new bool[_days.Length];
            for (int i = 0; i < _days.Length; i++)
            {
                days[i] = _days[i].Enabled;
            }
            return days;
        }

        //---------------------------------------------------------------------
        public bool AreDaysCached()
        {
            // Starts true and stops at the first slot never written, so the result is true only
            // when all 32 slots have had Enabled set at least once.
            bool cached = true;
            for (int i = 0; i < _days.Length; i++)
            {
                cached = _days[i].Cached;
                if (cached == false)
                    break;
            }
            return cached;
        }

        //---------------------------------------------------------------------
        public bool AreDaysCached(DateTime date)
        {
            // A day is cached once its Enabled flag has been written, whether to true or to false.
            return _days[date.Day - 1].Cached;
        }

        //---------------------------------------------------------------------
        public bool[] GetHours(DateTime date, int camera)
        {
            int day = date.Day - 1; // date.Day is 1->31, my arrays are based on 0->30
            // A fresh array on each call; it stays all false when the day is disabled, even if
            // hour data was stored.
            bool[] hours = new bool[24];

            // If I disable a day (ex: 2/4/2004), that means all days and times have been
            // disabled for that day, this makes it so I don't have to look up through
            // the hours
            if (_days[day].Enabled == true)
            {
                for (int i = 0; i < hours.Length; i++)
                {
                    hours[i] = _days[day].Hours[i, camera].Enabled;
                }
            }

            return hours;
        }

        //---------------------------------------------------------------------
        public bool AreHoursCached(DateTime date, int camera)
        {
            bool cached = false;
            int day = date.Day - 1;
            // Needs the day itself to be cached and then all 24 hour entries for this camera. An
            // uncached day or any uncached hour gives false.
            if (_days[day].Cached == true)
            {
                for (int i = 0; i <= _days[day].Hours.GetUpperBound(0); i++)
                {
                    cached = _days[day].Hours[i, camera].Cached;
                    if (cached == false)
                        break;
                }
            }
            return cached;
        }

        //---------------------------------------------------------------------
        public bool[] GetMinutes(DateTime date, int camera)
        {
            int day = date.Day - 1; // date.Day is 1->31, my arrays are based on 0->30
            int hour = date.Hour;
            // This is the default result when the day or hour is disabled: a new array of 60 false
            // flags.
            bool[] minutes = new bool[60];

            // If I disable a day (ex: 2/4/2004), that means all days and times have been
            // disabled for that day, this makes it so I don't have to look up through
            // the hours
            if (_days[day].Enabled == true)
            {
                if (_days[day].Hours[hour, camera].Enabled == true)
                {
                    // Returns the hour's own stored array, not a copy, so writing into the result
                    // changes the table.
                    minutes = _days[day].Hours[hour, camera].Minutes;
                }
            }

            return minutes;
        }

        //---------------------------------------------------------------------
        public bool AreMinutesCached(DateTime date, int camera)
        {
            bool cached = false;
            int day = date.Day - 1;
            int hour = date.Hour;

            // Minutes count as cached only when the day is cached and minute data was stored for
            // that hour and camera through Add or the Minutes setter.
            if (_days[day].Cached == true)
            {
                cached = _days[day].Hours[hour, camera].MinutesCached;
            }

            return cached;
        }

        //---------------------------------------------------------------------
        // You don't get into the array itself, you just see if it exists
        public bool DayHasImages(DateTime date)
        {
            // Builds the full day list and indexes it, so the result is the day's Enabled flag
            // alone.
            return GetDays()[date.Day - 1];
        }

        //---------------------------------------------------------------------
        public bool HourHasImages(DateTime date, int camera)
        {
            // Goes through GetHours, so a disabled day yields false for every hour.
            return GetHours(date, camera)[date.Hour];
        }

        //---------------------------------------------------------------------
        public bool HourHasImages(DateTime date)
        {
            bool has = false;
            // Returns true as soon as any camera has this hour enabled; otherwise it tries every
            // camera up to the maximum.
            for (int camera = 0; camera < _max_cameras; camera++)
            {
                has = HourHasImages(date, camera);
                if (has == true)
                    break;
            }

            return has;
        }
        //---------------------------------------------------------------------
        public bool HourHasImages(DateTime from_date, DateTime to_date, int camera)
        {
            bool has = false;

            // Both ends must fall on the same date and to must not be earlier than from; otherwise
            // the result is false.
            if (to_date.Date == from_date.Date && to_date >= from_date)
            {
                // Counts the hours of the day from one end to the other: 10:30 to 12:10 gives 2,
                // and the loop checks 10:30, 11:30 and 12:30.
                int hours = to_date.Hour - from_date.Hour;
                for (int i = 0; i <= hours; i++)
                {
                    has = HourHasImages(from_date.AddHours(i), camera);
                    if (has == true)
                        break;
                }
            }

            return has;
        }
        //---------------------------------------------------------------------
        public bool MinuteHasImages(DateTime date, int camera)
        {
            // GetMinutes hides the minutes of a disabled day or hour, so those minutes read false.
            return GetMinutes(date, camera)[date.Minute];
        }
        //---------------------------------------------------------------------
        public bool MinuteHasImages(DateTime from_date, DateTime to_date, int camera)
        {
            bool has = false;

            if (to_date.Date == from_date.Date && to_date >= from_date)
            {
                // Counts the minutes of the day from one end to the other: 10:05:30 to 10:08:10
                // gives 3, and the loop checks minutes 5 through 8 inclusive.
                int minutes = (int)to_date.TimeOfDay.TotalMinutes - (int)from_date.TimeOfDay.TotalMinutes;

                for (int i = 0; i <= minutes; i++)
                {
                    has = MinuteHasImages(from_date.AddMinutes(i), camera);
                    if (has == true)
                        break;
                }
            }

            return has;
        }

        #endregion // Getting

        #region -=- Converting Strings  -=-

        //---------------------------------------------------------------------
        public string ToString(bool[] b, string delimiter, string true_text, string false_text)
        {
            string s = string.Empty;

            for (int i = 0; i < b.Length; i++)
            {
                // The delimiter goes before every entry after the first: {true, false, true} with
                // the defaults becomes 1,0,1.
                if (!string.IsNullOrEmpty(s))
                    s += delimiter;

                s += (b[i] == true) ? true_text : false_text;
            }

            return s;
        }

        //---------------------------------------------------------------------
        public string ToString(bool[] b)
        {
            return ToString(b, ",", "1", "0");
        }

        //---------------------------------------------------------------------
        public bool[] FromString(string delimited_string, string delimiter, string true_text, string false_text)
        {
            string[] delimiters = new string[1];
            delimiters[0] = delimiter;

            // StringSplitOptions.None keeps empty entries, so 1,,1 gives three flags with the
            // middle one false.
            string[] s = delimited_string.Split(delimiters, StringSplitOptions.None);

            bool[] flags = new bool[s.Length];
            for (int i = 0; i < flags.Length; i++)
            {
                flags[i] = false;
                // Any token other than true_text becomes false, so false_text is never compared
                // and unknown tokens read as false.
                if (s[i] == true_text)
                    flags[i] = true;
            }

            return flags;
        }

        //---------------------------------------------------------------------
        public bool[] FromString(string delimited_string)
        {
            return FromString(delimited_string, ",", "1", "0");
        }

        #endregion // Converting Strings

        #region -=- Date/Time Comparisons -=-

        //---------------------------------------------------------------------
        private int _GetLowestIndexTrue(bool[] time)
        {
            int index = -1;

            // Walks from the end to the start and overwrites index at each set flag, so the last
            // write is the lowest set index. No set flag leaves -1, and {false, true, true} gives
            // 1.
            for (int i = time.Length - 1; i >= 0; i--)
            {
                if (time[i])
                    index = i;
            }

            return index;
        }

        //---------------------------------------------------------------------
        public bool IsOnOrAfterOldestTimeWithRecording(DateTime date, int camera)
        {
            bool is_on_or_after = false;

            // First look through the days
            int day = _GetLowestIndexTrue(GetDays());

            // No recorded day gives false. Only the day number is compared, so date is taken to be
            // in this table's month. A later day is true at once, and the same day goes on to
            // compare hours.
            if (day > -1)
            {
                if (date.Day >= (day + 1))
                {
                    if (date.Day == (day + 1))
                    {
                        // Then look through the hours
                        int hour = _GetLowestIndexTrue(GetHours(date, camera));

                        // Hours come from GetHours for the given camera, so a day with no recorded
                        // hour leaves the result false. A later hour is true, and the same hour
                        // goes on to compare minutes.
                        if (hour > -1)
                        {
                            if (date.Hour >= hour)
                            {
                                if (date.Hour == hour)
                                {
                                    // Then look through the minutes
                                    int minute = _GetLowestIndexTrue(GetMinutes(date, camera));

                                    if (minute > -1)
                                    {
                                        // With a lowest recorded minute of 12, minute 12 and later
                                        // give true, and 11 and earlier give false.
                                        is_on_or_after = date.Minute >= minute;
                                    }
                                }
                                else
                                    is_on_or_after = true;
                            }
                        }
                    }
                    else
                        is_on_or_after = true;
                }
            }

            return is_on_or_after;
        }

        #endregion // Date/Time Comparisons

        //============================================================================
        [Serializable()]
        private class Hours
        {
            /// <summary>
            /// Add can replace this with the caller's array, so its length is whatever that caller
            /// passed.
            /// </summary>
            private bool[] _Minutes;
            private bool _Enabled = false;
            private bool _Cached;
            private bool _MinutesCached;

            //---------------------------------------------------------------------
            public bool Enabled
            {
                get
                {
                    return _Enabled;
                }
                set
                {
                    _Enabled = value;
                    // Any write, true or false, marks the hour as loaded. The constructor sets the
                    // field directly, so new entries stay uncached.
                    Cached = true;
                }
            }

            //---------------------------------------------------------------------
            public bool[] Minutes
            {
                get
                {
                    return _Minutes;
                }
                set
                {
                    _Minutes = value;
                    // Assigning a new array marks the minutes as loaded; writing into the existing
                    // array through the getter does not.
                    MinutesCached = true;
                }
            }

            //---------------------------------------------------------------------
            public bool Cached
            {
                get { return _Cached; }
                set { _Cached = value; }
            }

            //---------------------------------------------------------------------
            public bool MinutesCached
            {
                get { return _MinutesCached; }
                set { _MinutesCached = value; }
            }

            //---------------------------------------------------------------------
            public Hours(bool enabled)
            {
                Cached = false;

                _Minutes = new bool[60];
                _Enabled = enabled;
                for (int i = 0; i < 60; i++)
                {
                    // Writes go through the getter into the array just allocated, so MinutesCached
                    // stays false.
                    Minutes[i] = false;
                }
            }
        }

        //============================================================================
        [Serializable()]
        private class Days
        {
            private bool _Enabled = false;
            /// <summary>
            /// Sized 24 by camera count in _ImageTable, with the hour as the first index and the
            /// camera as the second.
            /// </summary>
            private Hours[,] _Hours;
            private bool _Cached;

            //---------------------------------------------------------------------
            public bool Enabled
            {
                get
                {
                    return _Enabled;
                }
                set
                {
                    _Enabled = value;
                    // As with hours, writing Enabled is what makes a day count as cached.
                    Cached = true;
                }
            }

            //---------------------------------------------------------------------
            public Hours[,] Hours
            {
                get { return _Hours; }
                set { _Hours = value; }
            }

            //---------------------------------------------------------------------
            public bool Cached
            {
                get { return _Cached; }
                set { _Cached = value; }
            }

            //---------------------------------------------------------------------
            public Days()
            {
                Cached = false;
            }
        }
    }
}
