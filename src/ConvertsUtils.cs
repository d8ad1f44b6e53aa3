namespace Nova.SampleFrameWork.Utilities.Converter
{
    public static class ConvertsUtils
    {
        /// <summary>
        /// Two bits a lamp, first lamp lowest: R is 0, G is 1, B is 2, and the virtual lamp at
        /// indexVirtualColor is 3.
        /// </summary>
        public static byte ConvertRGBV(int virtualMode, int indexVirtualColor, string virtualModeRGB)
        {
            int type = 0;
            for (int i = 0; i < virtualModeRGB.Length; i++)
            {
                int lamp = i == indexVirtualColor ? 3 : "RGB".IndexOf(virtualModeRGB[i]);
                type |= lamp << (i * 2);
            }
            return (byte)type;
        }
    }
}
