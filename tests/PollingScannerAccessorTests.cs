using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using Xunit;

namespace PDlayer.Send.Tests
{
    public class PollingScannerAccessorTests : CardTests
    {
        [Theory]
        [InlineData(EquipmentConnectionMode.DirectConnection)]
        [InlineData(EquipmentConnectionMode.ControllerConnection)]
        [InlineData(EquipmentConnectionMode.BinConnection)]
        public void CheckOneScannerStateReadsTheCardInEachMode(EquipmentConnectionMode mode)
        {
            Select(mode);

            Assert.True(NormalSingleton<PollingScannerAccessor>.Instance.CheckOneScannerState(1, 1));
        }

        [Fact]
        public void CheckOneScannerStateFailsAfterItsTriesWhenTheCardDoesNotAnswer()
        {
            SimulatedCard.IsPowered = false;

            Assert.False(NormalSingleton<PollingScannerAccessor>.Instance.CheckOneScannerState(3, 1));
        }
    }
}
