/*
 * Checks ConvertMode's three conversions on cards built by CardTests. The first packs a soft-space
 * record into bytes and splits them into parts. The second fills the record from the cabinet, the
 * card settings and the flags. The third copies the record back to the cabinet by dividing the
 * scales out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.ImageQuality.CommonData;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.ScanBoard.Mode;
using Nova.DMLayer.Object.TemperatureCalibration;
using Xunit;

namespace PDlayer.Send.Tests
{
    public class ConvertModeTests : CardTests
    {
        [Fact]
        public void ConvertSpacetoDataPacksTheSavedAndOnlineParts()
        {
            var mode = new NcPSoftSpaceMode() { NCPValidTag = 0x5A, CabinetName = "箱体", CabinetWeight = 1250, VsFreMax = 6000, ModeID = 3 };

            byte[] data = ConvertMode.ConvertSpacetoData(mode);

            // The image is 512 bytes; the first 511 form the saved part, and CommonData gives the
            // online part, here just ModeID 3.
            Assert.Equal(512, data.Length);
            Assert.Equal(0x5A, data[0]);
            // The two characters encode as six UTF-8 bytes at 0xC0.
            Assert.Equal(Encoding.UTF8.GetBytes("箱体"), data.Skip(0xC0).Take(6));
            // Low byte first: weight 1250 is 0x04E2 at 0xE0, and VsFreMax 6000 is 0x1770 at 0x141.
            Assert.Equal(new byte[] { 0xE2, 0x04, 0x70, 0x17 }, new[] { data[0xE0], data[0xE1], data[0x141], data[0x142] });
            Assert.Equal(data.Take(511), ConvertMode.GetCabnietData(data));
            Assert.Equal(2, ConvertMode.GetCabnietData(data)[0x1CA]);
            Assert.Equal(new byte[] { 3 }, ConvertMode.CommonData(data));
        }

        [Fact]
        public void UpdateCardSoftScalesTheCabinetAndSetsTheFlags()
        {
            var card = NewCard();
            card.SelectChipModelIndex = 1;
            var cabinet = card.ConstData.CabinetConstructionInfo;
            cabinet.FilePropertySet.Name = "C1";
            cabinet.PropertySet.Weight = 12.5f;
            cabinet.PropertySet.HeightPhysicalSize = 50.5f;
            cabinet.PropertySet.WidthPhysicalSize = 40f;
            cabinet.PropertySet.PointSpacing = 2.5f;
            cabinet.PropertySet.FunctionFlagPropertySet.ScanCountEnable = true;
            cabinet.PropertySet.FunctionFlagPropertySet.ScanCountInfo = 16;
            // With the virtual lamp at index 3, ConvertRGBV turns RGBR into 0 + 1<<2 + 2<<4 + 3<<6
            // = 228, the VirtualType expected below.
            cabinet.ModuleInfos[0] = new ModuleInfo() { IsVirtualMode = true, VirtualMode = 1, IndexVirtualColor = 3, VirtualModeRGB = "RGBR" };
            card.VarData.DisplayParam.GammaLumRatio = 2.2f;
            card.TemperatureCalibrationInfoNew = new TemperatureCalibrationInfoNew() { CalcSuccess = true };
            card.ChipListImageQuality = new Dictionary<string, object>() { { "chip", new ImageEngineCollectInfo() { ImageQualityConfig = new ImageQualityConfig() { IsColorTemperatureSpeedUp = true } } } };
            card.DetectPointConfig = new DetectPointConfig() { IsOpenDetectPoint = true, DetectPointType = 3 };

            ConvertMode.UpdateCardSoft(card);

            var space = card.NcpSpace;
            Assert.Equal("C1", space.CabinetName);
            // Weight 12.5 becomes 1250, height 50.5 and width 40 become 505 and 400, and spacing
            // 2.5 becomes 2500.
            Assert.Equal(new[] { 1250, 505, 400, 2500 }, new int[] { space.CabinetWeight, space.CabinetHigh, space.CabinetWidth, space.CabinetSpacing });
            // ModeID is expected as 2 with SelectChipModelIndex 1, and as 1 in the next test,
            // where the index stays 0.
            Assert.Equal(new byte[] { 0x90, 0x83, 150, 5, 5, 1, 228, 2 }, new[] { space.ScanCount, space.DetectPointSupport, space.GammaLumRatio, (byte)space.ColorTmpSpeedEnable, space.TempCalibrationSupport, space.VirtualMode, space.VirtualType, space.ModeID });
        }

        [Fact]
        public void UpdateCardSoftStoresMissingSizesAsOneAndClearsTheFlags()
        {
            var card = NewCard();
            // Flags preset to 1 must end at 0, so the update overwrites them rather than keeping
            // the old values.
            card.NcpSpace = new NcPSoftSpaceMode() { ScanCount = 1, DetectPointSupport = 1, ColorTmpSpeedEnable = 1, TempCalibrationSupport = 1 };
            // The switch is on but Data is empty, and the expected TempCalibrationSupport is still
            // 0.
            card.TempCalibrationInfo = new TempCalibrationInfo() { IsSwitchEnable = true, Data = new byte[0] };
            // Entries that are not ImageEngineCollectInfo, or that carry no config, give no
            // colour-temperature speed-up.
            card.ChipListImageQuality = new Dictionary<string, object>() { { "other", "quality" }, { "chip", new ImageEngineCollectInfo() } };

            ConvertMode.UpdateCardSoft(card);

            var space = card.NcpSpace;
            // A null weight is stored as 0 and null sizes as 1.
            Assert.Equal(new[] { 0, 1, 1, 1 }, new int[] { space.CabinetWeight, space.CabinetHigh, space.CabinetWidth, space.CabinetSpacing });
            Assert.Equal(new byte[] { 0, 0, 0, 0, 128, 1 }, new[] { space.ScanCount, space.DetectPointSupport, (byte)space.ColorTmpSpeedEnable, space.TempCalibrationSupport, space.GammaLumRatio, space.ModeID });
        }

        [Fact]
        public void UpdateSoftWareInfoToCardDividesTheScalesBackOut()
        {
            var card = NewCard();
            card.NcpSpace = new NcPSoftSpaceMode() { CabinetName = "C1", CabinetWeight = 1250, CabinetHigh = 505, CabinetWidth = 400, CabinetSpacing = 2500, CabinetPower = 15000, VsFreMax = 6000, IsSupportVolDetection = 1, DetectPointSupport = 0x83 };

            ConvertMode.UpdateSoftWareInfoToCard(card);

            var cabinet = card.ConstData.CabinetConstructionInfo;
            var property = cabinet.PropertySet;
            Assert.Equal("C1", cabinet.FilePropertySet.Name);
            // Each value is the stored integer divided back: 1250 by 100, 505 and 400 by 10, 2500
            // by 1000, and 15000 and 6000 by 100.
            Assert.Equal(new float?[] { 12.5f, 50.5f, 40f, 2.5f, 150f, 60f }, new[] { property.Weight, property.HeightPhysicalSize, property.WidthPhysicalSize, property.PointSpacing, property.RatedPower, cabinet.VsFreMax });
            Assert.True(property.FunctionFlagPropertySet.IsSupportVolDetection);
            // DetectPointSupport 0x83 reads back as detect point on.
            Assert.True(card.DetectPointConfig.IsOpenDetectPoint);

            // A null DetectPointConfig must not stop the call, and the cabinet values stay as
            // copied.
            card.DetectPointConfig = null;
            ConvertMode.UpdateSoftWareInfoToCard(card);
            Assert.Equal(12.5f, property.Weight);
        }
    }
}
