/*
 * One packet to the receiving card; SimulatedCard marks a commit on tag 0xA carrying four 0xFF
 * bytes.
 */
namespace Nova.DMLayer.Common.Data
{
    public class PackageRequest
    {
        public int TagAddr { get; set; }
        public byte[] DataFour { get; set; }
        public int Offset { get; set; }
        public int SleepTime { get; set; }
        public int Timeout { get; set; }
        public int AfterTimeout { get; set; }
    }
}
