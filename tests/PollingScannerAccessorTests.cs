/*
 * Checks that PollingScannerAccessor.CheckOneScannerState finds the simulated card in each
 * connection mode, keeps polling until a card that loses power comes back, and returns false once
 * its tries run out.
 */
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using System.Threading.Tasks;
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

            SimulatedCard.IsPowered = false;
            // The task powers the card back on 1.5 s in, while the check called with (4, 1000) is
            // still polling. Waiting on the task afterwards keeps that power change from landing
            // in a later test.
            var powerOn = Task.Delay(1500).ContinueWith(t => SimulatedCard.IsPowered = true);
            Assert.True(NormalSingleton<PollingScannerAccessor>.Instance.CheckOneScannerState(4, 1000));
            powerOn.Wait();
        }

        [Fact]
        public void CheckOneScannerStateFailsAfterItsTriesWhenTheCardDoesNotAnswer()
        {
            SimulatedCard.IsPowered = false;

            Assert.False(NormalSingleton<PollingScannerAccessor>.Instance.CheckOneScannerState(3, 1));
        }
    }
}
