using System.Linq;
using Nova.DMLayer.Object.TemperatureCalibration;
using Nova.SampleFrameWork.Common;
using Xunit;

namespace PDlayer.Send.Tests
{
    public class ScanBdPropertySendDataTests : CardTests
    {
        private static ScanBdPropertySendData Sender => NormalSingleton<ScanBdPropertySendData>.Instance;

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
    }
}
