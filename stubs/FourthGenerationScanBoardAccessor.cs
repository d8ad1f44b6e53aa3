// Stand-in for the direct read from the receiving card: the simulated card answers with zero bytes.
namespace Nova.SILayer.HardwareWrapper.HWConfigAccessor
{
    public class FourthGenerationScanBoardAccessor
    {
        public byte[] ReadDataWithOffsetAndDevice(uint address, ushort length, int offset, ushort index, string name)
        {
            return SimulatedCard.Read(length);
        }
    }
}
