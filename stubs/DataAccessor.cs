// Stand-in for the bin link to the receiving card: the simulated card receives the bin array.
using SI.ControllerMode;

namespace Nova.SILayer.HardwareWrapper
{
    public class DataAccessor
    {
        public bool SendBinData(byte[] binArray, EquipmentConnectionMode mode, bool isBroadcast)
        {
            return SimulatedCard.ReceiveBin(binArray);
        }
    }
}
