/*
 * Keeps two stopwatch timestamps and writes the milliseconds elapsed since either one to the debug
 * output. Set a tick with its Update method before printing it, or the time is measured from
 * timestamp zero.
 */
using System.Diagnostics;

namespace Nova.SampleFrameWork.Utilities
{
    public static class PerformanceCountUtils
    {
        private static long timeTick0;
        private static long timeTick1;

        public static void UpdateTimeTick0()
        {
            timeTick0 = Stopwatch.GetTimestamp();
        }

        public static void UpdateTimeTick1()
        {
            timeTick1 = Stopwatch.GetTimestamp();
        }

        public static void PrintTimeTick0()
        {
            PrintTimeSince("Tick0", timeTick0);
        }

        public static void PrintTimeTick1()
        {
            PrintTimeSince("Tick1", timeTick1);
        }

        /// <summary>
        /// Measures from tick 0 to now, like PrintTimeTick0, but under another label.
        /// </summary>
        public static void PrintTimeTick01()
        {
            PrintTimeSince("Tick01", timeTick0);
        }

        private static void PrintTimeSince(string name, long tick)
        {
            Debug.WriteLine(name + ": " + Stopwatch.GetElapsedTime(tick).TotalMilliseconds + " ms");
        }
    }
}
