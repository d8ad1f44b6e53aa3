using System.Linq;
using System.Text;
using Nova.DMLayer.Object.ScanBoard.Mode;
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

            Assert.Equal(512, data.Length);
            Assert.Equal(0x5A, data[0]);
            Assert.Equal(Encoding.UTF8.GetBytes("箱体"), data.Skip(0xC0).Take(6));
            Assert.Equal(new byte[] { 0xE2, 0x04, 0x70, 0x17 }, new[] { data[0xE0], data[0xE1], data[0x141], data[0x142] });
            Assert.Equal(data.Take(511), ConvertMode.GetCabnietData(data));
            Assert.Equal(2, ConvertMode.GetCabnietData(data)[0x1CA]);
            Assert.Equal(new byte[] { 3 }, ConvertMode.CommonData(data));
        }
    }
}
