/*
 * Sleeps in chunks of step and trims the last one: 250 with step 100 sleeps 100, 100, then 50.
 */
using System;
using System.Threading;

namespace Nova.SampleFrameWork.Utilities
{
    public static class ThreadNewUtils
    {
        public static void Delay(int milliseconds, int step)
        {
            for (int waited = 0; waited < milliseconds; waited += step)
            {
                Thread.Sleep(Math.Min(step, milliseconds - waited));
            }
        }
    }
}
