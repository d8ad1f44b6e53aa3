// Stand-in for the panel data of the bin path: the card's panel size as one block at register
// 0x02000020, this stand-in's own layout.
using System.Collections.Generic;
using Nova.DMLayer.Object.ScanBoard;
using PDLayer.Bin;

namespace Nova.SILayer.HardwareWrapper.HWConfigAccessor
{
    public class FourthScanBdPropertyMXData
    {
        public List<Block> GetBlockData(ReceiverCard card)
        {
            return new List<Block>() { SendPackage.GetBlock(SimulatedCard.PanelSize(card), 0x02000020) };
        }
    }
}
