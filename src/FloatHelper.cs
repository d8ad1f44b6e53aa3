/*
 * Returns the rounded hundredths of a value's fraction: 12.5 gives 50.
 */
using System;

namespace Commom.Helper
{
    public static class FloatHelper
    {
        public static byte DecimalToByte(float value)
        {
            return (byte)Math.Round((value - (int)value) * 100);
        }
    }
}
