/*
 * One register write; BinParamAccessor takes the packed length from Data.
 */
namespace PDLayer.Bin
{
    public class Block
    {
        public byte[] Data { get; set; }
        public uint RegisterAddr { get; set; }
        public int SleepTime { get; set; }
        public int Timeout { get; set; }
    }
}
