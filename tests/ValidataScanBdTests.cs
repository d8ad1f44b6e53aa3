using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using Xunit;

namespace PDlayer.Send.Tests
{
    public class ValidataScanBdTests : CardTests
    {
        private static ValidataScanBd Validata => NormalSingleton<ValidataScanBd>.Instance;

        [Theory]
        [InlineData(EquipmentConnectionMode.DirectConnection)]
        [InlineData(EquipmentConnectionMode.ControllerConnection)]
        [InlineData(EquipmentConnectionMode.BinConnection)]
        public void SendSolidDataCommitsOnTheCard(EquipmentConnectionMode mode)
        {
            Select(mode);

            Assert.True(Validata.SendSolidData(out ErrorCode code, out string error));
            Assert.Equal(ErrorCode.normal, code);
            Assert.True(SimulatedCard.IsCommitted);
        }
    }
}
