/*
 * A short caller of the library: fills a MonthTable with two months of flags and prints what it
 * answers.
 */
namespace SafeGuard.Server.Bratelio.ClientUtilities.Example
{
    #region Using Directives

    using System;

    #endregion // Using Directives

    //============================================================================
    public static class Program
    {
        //---------------------------------------------------------------------
        public static void Main()
        {
            // A MonthTable holds one ImageTable per month. Each date below serves twice: as the
            // key for its month in months, and as a day, hour or minute position inside that
            // month's ImageTable.
            MonthTable months = new MonthTable();
            DateTime march_5 = new DateTime(2004, 3, 5);
            DateTime april_2 = new DateTime(2004, 4, 2);

            // Day flags as the server sends them: day 5 of March and day 2 of April have images.
            ImageTable march = new ImageTable(2);
            // FromString reads comma-separated "1" and "0" entries. Day n sits at index n-1, so
            // the fifth entry here flags 5 March.
            march.Add(march.FromString("0,0,0,0,1"));
            ImageTable april = new ImageTable(2);
            // The second entry is index 1, which stands for 2 April.
            april.Add(april.FromString("0,1"));

            // Camera 0 recorded in hour 10 of 5 March, at minutes 12 and 40.
            bool[] hours = new bool[24];
            hours[10] = true;
            // This overload takes the day, 24 hour flags, then the camera, and fills in camera 0's
            // hours for 5 March.
            march.Add(march_5, hours, 0);
            bool[] minutes = new bool[60];
            minutes[12] = true;
            minutes[40] = true;
            // The minute overload puts the camera before the flag array. It is keyed by the hour's
            // start, here 10:00.
            march.Add(march_5.AddHours(10), 0, minutes);

            // months keeps the ImageTable instance itself, so flags added to march after this call
            // still show through months.
            months.Add(march_5, march);
            months.Add(april_2, april);

            Console.WriteLine("Months held: " + months.Count);
            Console.WriteLine("Images on 5 March: " + months.HasImages(march_5));
            // The range crosses from March into April. The April table's flag for day 2 makes the
            // answer true.
            Console.WriteLine("Images from 30 March to 2 April: " + months.HasImages(new DateTime(2004, 3, 30), april_2));
            // ToString writes the flags back as "1" and "0" joined by ",", so hour 10 appears as
            // the eleventh entry.
            Console.WriteLine("Hours of camera 0 on 5 March: " + march.ToString(march.GetHours(march_5, 0)));
            Console.WriteLine("Images at 10:00 on 5 March, camera 0: " + march.HourHasImages(march_5.AddHours(10), 0));
            Console.WriteLine("Images at 10:12 on 5 March, camera 0: " + march.MinuteHasImages(march_5.AddHours(10).AddMinutes(12), 0));
            // Only minutes 12 and 40 were flagged, so minute 13 answers false.
            Console.WriteLine("Images at 10:13 on 5 March, camera 0: " + march.MinuteHasImages(march_5.AddHours(10).AddMinutes(13), 0));
            Console.WriteLine("Days of March cached: " + months.AreDaysCached(march_5));
            Console.WriteLine("5 March cached: " + months.IsDayCached(march_5));
            // Only camera 0's hours were added to a two-camera table. The MonthTable tests expect
            // this to stay false until every camera's hours are added.
            Console.WriteLine("Hours of 5 March cached for all cameras: " + months.AreHoursCached(march_5));
            Console.WriteLine("Minutes of 10:00 on 5 March cached, camera 0: " + months.AreMinutesCached(march_5.AddHours(10), 0));
            // No minutes were ever added for camera 1, so this answers false.
            Console.WriteLine("Minutes of 10:00 on 5 March cached, camera 1: " + months.AreMinutesCached(march_5.AddHours(10), 1));
        }
    }
}
