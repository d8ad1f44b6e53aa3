/*
 * Exercises ScanBdPropertySendData in two ways. One sends packets to the simulated card, and the
 * tests compare the recorded packets' tags, payloads and offsets. The other builds a bin image,
 * which Blocks splits into register blocks so their addresses, data and sleep times can be
 * checked. SimulatedCard.Packets keeps growing across sends, so any test that sends twice clears
 * it first.
 */
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Plugins;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.Screen.Composite;
using Nova.DMLayer.Object.TemperatureCalibration;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
using SI.ControllerMode;
using Xunit;

namespace PDlayer.Send.Tests
{
    public class ScanBdPropertySendDataTests : CardTests
    {
        /// <summary>
        /// These are the tags a card with no temperature table and no frequency chip sends, in send
        /// order. Repeated tags are separate packets.
        /// </summary>
        private static readonly int[] PlainTags = { 0x11, 0x20, 0x37, 0x37, 0x11, 0x37 };

        private static ScanBdPropertySendData Sender => NormalSingleton<ScanBdPropertySendData>.Instance;

        /// <summary>
        /// Turns the recorded packets into their tags, in send order, so a whole sequence can be
        /// compared in one assert.
        /// </summary>
        private static int[] Tags()
        {
            return SimulatedCard.Packets.Select(packet => packet.TagAddr).ToArray();
        }

        [Fact]
        public void SendCxDataSendsTheSpaceAndBrightnessThenCommits()
        {
            var card = NewCard();
            card.VarData.DisplayParam.BrightPercent = 50;

            // With true as the second argument, the run ends with an extra 0xA packet and the card
            // reports a commit.
            Assert.True(Sender.SendCxData(card, true));

            var packets = SimulatedCard.Packets;
            Assert.Equal(PlainTags.Append(0xA), Tags());
            Assert.Equal(new byte[2], packets[0].DataFour);
            Assert.Equal(511, packets[2].DataFour.Length);
            Assert.Equal(new byte[] { 1 }, packets[3].DataFour);
            Assert.Equal(new byte[] { 0xFF, 0x01 }, packets[4].DataFour);
            // This is the packet at offset 509, the one OverdrivePacket picks out. With no
            // overdrive list on the card, its first two bytes are zero.
            Assert.Equal((509, 0, 0), (packets[5].Offset, packets[5].DataFour[0], packets[5].DataFour[1]));
            Assert.True(SimulatedCard.IsCommitted);
        }

        [Fact]
        public void TemperaturePacketsNeedTheSwitchOnAndATable()
        {
            var card = NewCard();
            card.TempCalibrationInfo = new TempCalibrationInfo() { IsSwitchEnable = true, Data = Zip(new byte[] { 7, 8 }), ThermaCalEn = 1, ThermaCalBlendPara = 9 };

            // The switch is on and the table is not empty, so 0x98, 0x3a and 0x89 are sent after
            // the fifth packet. 0x98 carries ThermaCalEn and ThermaCalBlendPara (1, 9), and 0x3a
            // carries the bytes that were given to Zip.
            Sender.SendDirectConnectionData(card);

            var packets = SimulatedCard.Packets;
            Assert.Equal(new[] { 0x11, 0x20, 0x37, 0x37, 0x11, 0x98, 0x3a, 0x89, 0x37 }, Tags());
            Assert.Equal(new byte[] { 1, 9 }, packets[5].DataFour);
            Assert.Equal(new byte[] { 7, 8 }, packets[6].DataFour);
            Assert.Equal(5, card.NcpSpace.TempCalibrationSupport);

            // A table with the switch off and a switched-on but empty table both fall back to the
            // plain sequence.
            foreach (var info in new[] { new TempCalibrationInfo() { Data = Zip(new byte[] { 7, 8 }) }, new TempCalibrationInfo() { IsSwitchEnable = true, Data = Zip() } })
            {
                SimulatedCard.Packets.Clear();
                card.TempCalibrationInfo = info;
                Sender.SendDirectConnectionData(card);
                Assert.Equal(PlainTags, Tags());
            }
        }

        [Fact]
        public void OverdrivePacketCarriesTheCurrentOnlyWhenOnAndListed()
        {
            var card = NewCard();
            // The overdrive packet needs a chip in ChipList and a mode entry. When overdrive is
            // on, BrightnessCur goes out low byte first, so 0x0123 becomes 0x23, 0x01.
            card.ChipList.Add(new DriverChipPlugin());
            card.MutiModeBrightnessOverDive = new MutiModeBrightnessOverDive() { BrightnessOverDiveList = new List<ModeBrightnessOverDive>() { new ModeBrightnessOverDive() } };
            var overDive = card.MutiModeBrightnessOverDive.BrightnessOverDiveList[0].BrightnessOverDive;
            overDive.IsBrightnessOverDive = true;
            overDive.BrightnessCur = 0x0123;
            Assert.Equal(new byte[] { 0x23, 0x01 }, OverdrivePacket(card));

            overDive.IsBrightnessOverDive = false;
            Assert.Equal(new byte[2], OverdrivePacket(card));

            overDive.IsBrightnessOverDive = true;
            // Setting SelectChipModelIndex to 1, past the list's single entry, also gives two zero
            // bytes.
            card.SelectChipModelIndex = 1;
            Assert.Equal(new byte[2], OverdrivePacket(card));
        }

        /// <summary>
        /// Single also asserts that exactly one packet was sent at offset 509.
        /// </summary>
        private static byte[] OverdrivePacket(ReceiverCard card)
        {
            SimulatedCard.Packets.Clear();
            Sender.SendDirectConnectionData(card);
            return SimulatedCard.Packets.Single(packet => packet.Offset == 509).DataFour;
        }

        [Fact]
        public void FrequencyChipGetsDecodePacketsAroundTheChipPackages()
        {
            var codeChip = new DriverChipPlugin() { Packages = { new PackageRequest() { TagAddr = 0x61 } } };
            // The chip's 0x60 package goes out before the code chip's 0x61 package, both after the
            // fourth plain packet.
            var chip = new DriverChipPlugin() { CodeChipList = new List<object>() { codeChip }, Packages = { new PackageRequest() { TagAddr = 0x60 }, SendPackage.GetBlock(new byte[1], 0x60) } };
            chip.ChipPlugin.IsSupportFrequency = true;

            Sender.SendDirectConnectionData(NewCard(chip));

            var packets = SimulatedCard.Packets;
            Assert.Equal(new[] { 0x11, 0x20, 0x37, 0x37, 0xa3, 0x60, 0x61, 0x11, 0x37, 0xa3, 0xa3 }, Tags());
            // The 0xa3 packet ahead of the chip packages starts with 3, and the two 0xa3 packets
            // at the end start with 1 and 0.
            Assert.Equal(new byte[] { 3, 1, 0 }, new[] { packets[4].DataFour[0], packets[9].DataFour[0], packets[10].DataFour[0] });
        }

        [Fact]
        public void GetSendBinDataPacksTheBlocksInSendOrder()
        {
            var card = NewCard();
            card.VarData.DisplayParam.BrightPercent = 10;
            card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StartFan = 45.25f;

            // Fourteen blocks come back, and 0x010001c6 is both the first and the last. The last
            // one's first byte is 1.
            var blocks = Blocks(Sender.GetSendBinData(card));

            Assert.Equal(new uint[] { 0x010001c6, 0x02000001, 0x020001E6, 0x02000020, 0x020000fe, 0x0200049f, 0x06000200, 0x060003FF, 0x0200049e, 0x010001c7, 0x01000090, 0x02000001, 0x020001e6, 0x010001c6 }, blocks.Select(block => block.RegisterAddr));
            // StartFan 45.25f is stored as its whole part and two decimal digits: 45, 25.
            Assert.Equal(new byte[] { 45, 25 }, blocks[4].Data);
            Assert.Equal(new[] { 511, 2 }, new int[] { blocks[6].Data.Length, blocks[6].Data[0x1CA] });
            Assert.Equal(new byte[] { 0, 5, 0x19, 0x90, 1 }, new[] { blocks[8].Data[0], blocks[9].Data[0], blocks[11].Data[0], blocks[12].Data[0], blocks[13].Data[0] });
            // Only block 10, the 0x01000090 block, is checked for its 600 ms sleep.
            Assert.Equal(600, blocks[10].SleepTime);
        }

        [Fact]
        public void LowGraySwitchesItsRegistersAndTheTemperatureEnableBit()
        {
            var card = NewCard();
            card.TempCalibrationInfo = new TempCalibrationInfo() { IsSwitchEnable = true, Data = Zip(new byte[] { 7 }), ThermaCalEn = 0x03 };
            var blocks = Blocks(Sender.GetSendBinData(card));
            // Register 0x020001F9 does not simply copy ThermaCalEn. With low gray off, 0x03 in
            // gives 0x01 out; with low gray on, 0x01 in gives 0x03 out.
            Assert.Equal(new byte[] { 0x01 }, blocks.Single(block => block.RegisterAddr == 0x020001F9).Data);
            Assert.Equal(new byte[] { 7 }, blocks.Single(block => block.RegisterAddr == 0x2C000000).Data);

            // Turning on LowGrayCorrectEn also writes 5 to 0x0200049e and 16 to 0x1B000172, and
            // drops the 0x010001c7 block.
            card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter = new FourthCorrectParameter() { LowGrayCorrectEn = true };
            card.TempCalibrationInfo.ThermaCalEn = 0x01;
            blocks = Blocks(Sender.GetSendBinData(card));
            Assert.Equal(new byte[] { 0x03 }, blocks.Single(block => block.RegisterAddr == 0x020001F9).Data);
            Assert.Equal(new byte[] { 5 }, blocks.Single(block => block.RegisterAddr == 0x0200049e).Data);
            Assert.Equal(new byte[] { 16 }, blocks.Single(block => block.RegisterAddr == 0x1B000172).Data);
            Assert.DoesNotContain(blocks, block => block.RegisterAddr == 0x010001c7);
        }

        /// <summary>
        /// The save block's sleep time rises with panel size. A 16x16 panel sits at the 1000 ms
        /// floor, 256x256 gives 1828 ms, and 4096x4096 hits the 100000 ms cap.
        /// </summary>
        [Theory]
        [InlineData(16, 16, 1000)]
        [InlineData(256, 256, 1828)]
        [InlineData(4096, 4096, 100000)]
        public void SaveWaitGrowsWithThePanelBetweenItsFloorAndCap(int width, int height, int wait)
        {
            var card = NewCard();
            card.VarData.Width = width;
            card.VarData.Height = height;
            card.TempCalibrationInfo = new TempCalibrationInfo() { IsSwitchEnable = true, Data = Zip() };

            var save = Blocks(Sender.GetSendBinData(card, true)).Single(block => block.RegisterAddr == 0x010000A8);

            Assert.Equal(wait, save.SleepTime);
        }

        [Fact]
        public void SendBinDataSendsTheCardsBinOrTheGivenBytes()
        {
            Select(EquipmentConnectionMode.BinConnection);
            var card = NewCard();

            Assert.True(Sender.SendBinData(card));
            Assert.True(Sender.SendBinData(new byte[] { 1, 2 }));

            // SimulatedCard.Bins records each sent image in order. For a card, it is the same
            // bytes GetSendBinData returns; for raw bytes, it is those bytes.
            Assert.Equal(new[] { Sender.GetSendBinData(card), new byte[] { 1, 2 } }, SimulatedCard.Bins);
        }
    }
}
