/*
 * Shared base for the card tests. Its constructor resets the static simulated card and the
 * equipment singleton. Its helpers build a cabinet that passes CabinetHelper, split a bin array
 * back into blocks, and zip tables for ZipUtils. Test parallelization is off for the assembly
 * because every test shares that static state.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using ChipCommon.Plugins;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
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
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test and no
        /// packet, bin or commit carries over.
        /// </summary>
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
            // A fresh list each time, so a selection changed by one test cannot leak into the
            // next.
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

        protected static List<Block> Blocks(byte[] bin)
        {
            var blocks = new List<Block>();
            using (var reader = new BinaryReader(new MemoryStream(bin)))
            {
                // Reverses BinParamAccessor.GetArrayByBlockList: four 32-bit fields, low byte
                // first, then length bytes of data. A truncated tail makes BinaryReader throw.
                while (reader.BaseStream.Position < bin.Length)
                {
                    uint registerAddr = reader.ReadUInt32();
                    int length = reader.ReadInt32();
                    // Initialisers run in the order written, which reads sleep, timeout and data
                    // in stream order.
                    blocks.Add(new Block() { RegisterAddr = registerAddr, SleepTime = reader.ReadInt32(), Timeout = reader.ReadInt32(), Data = reader.ReadBytes(length) });
                }
            }
            return blocks;
        }

        protected static byte[] Zip(params byte[][] tables)
        {
            var stream = new MemoryStream();
            // leaveOpen keeps the stream usable. ToArray comes after disposal, which is when the
            // archive writes its central directory.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                for (int i = 0; i < tables.Length; i++)
                {
                    using (var entry = archive.CreateEntry("table" + i).Open())
                    {
                        entry.Write(tables[i], 0, tables[i].Length);
                    }
                }
            }
            return stream.ToArray();
        }
    }
}
