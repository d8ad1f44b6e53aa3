// Stand-in for the direct and controller link to the receiving card: each packet goes to the
// simulated card. Tag 0x20 (panel size) and tag 0x37 offsets 0 and 511 (soft space) are this
// stand-in's own layout.
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.ScanBoard;

namespace Nova.SILayer.HardwareWrapper.HWConfigAccessor
{
    public class FourthScanBdPropertyCXData
    {
        public void SetSaveFile(bool isSaveFile)
        {
        }

        public bool SendData(byte[] data, int tag, int offset = -1, int timeout = 0, int afterTimeout = 0, int sleepTime = 0, int retryCount = 0, bool isBroadcast = false)
        {
            return SimulatedCard.Receive(new PackageRequest() { TagAddr = tag, DataFour = data, Offset = offset, Timeout = timeout, AfterTimeout = afterTimeout, SleepTime = sleepTime });
        }

        public bool SendScanBoard(ReceiverCard card, bool isSaveFile)
        {
            return SendData(SimulatedCard.PanelSize(card), 0x20);
        }

        public void SendSpaceData(byte[] save, byte[] common, bool isSaveFile)
        {
            SendData(save, 0x37, 0);
            SendData(common, 0x37, 511);
        }

        public void SetPackageList(PackageRequest package)
        {
            SimulatedCard.Receive(package);
        }
    }
}
