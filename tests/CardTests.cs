using System.Collections.Generic;
using ChipCommon.Plugins;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PDlayer.Send.Tests
{
    /// <summary>
    /// Each test starts with the simulated card on and empty, and one equipment selected in direct mode.
    /// </summary>
    public abstract class CardTests
    {
        protected CardTests()
        {
            SimulatedCard.IsPowered = true;
            SimulatedCard.IsCommitted = false;
            SimulatedCard.Packets.Clear();
            SimulatedCard.Bins.Clear();
            Select(EquipmentConnectionMode.DirectConnection);
        }

        protected static void Select(EquipmentConnectionMode mode)
        {
            var manager = NormalSingleton<SelectedEquipmentManager>.Instance;
            manager.SelectedEquipmentList = new List<EquipmentInfo>() { new EquipmentInfo() { Id = 7, IpAddress = "127.0.0.1" } };
            manager.SelectedEquipmentConnectionMode = mode;
            manager.IsBroadcast = false;
        }

        protected static ReceiverCard NewCard(DriverChipPlugin chip = null)
        {
            var cabinet = new CabinetConstructionInfo();
            cabinet.ModuleInfos.Add(new ModuleInfo());
            cabinet.DataGroups.Add(new DataGroupInfo() { ModuleIndexes = { 0 } });
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo = cabinet;
            card.ChipList.Add(chip ?? new DriverChipPlugin());
            return card;
        }
    }
}
