using System.Collections.Generic;
using System.IO;

namespace PDLayer.Bin
{
    public static class BinParamAccessor
    {
        /// <summary>
        /// Packs each block as register address, data length, sleep time and timeout, four bytes
        /// each and low byte first, followed by its data.
        /// </summary>
        public static void GetArrayByBlockList(List<Block> blocks, out byte[] data)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                foreach (var block in blocks)
                {
                    writer.Write(block.RegisterAddr);
                    writer.Write(block.Data.Length);
                    writer.Write(block.SleepTime);
                    writer.Write(block.Timeout);
                    writer.Write(block.Data);
                }
                writer.Flush();
                data = stream.ToArray();
            }
        }
    }
}
