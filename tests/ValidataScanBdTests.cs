/*
 * Covers ValidataScanBd's gatekeeping and sending. Each check returns false along with an
 * ErrorCode and a message, and a passing check returns normal with an empty message. Send and
 * SendSolidData follow the selected connection mode and report errorNetworking when the simulated
 * card has no power.
 */
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Xunit;

namespace PDlayer.Send.Tests
{
    public class ValidataScanBdTests : CardTests
    {
        private static ValidataScanBd Validata => NormalSingleton<ValidataScanBd>.Instance;

        [Fact]
        public void ValidEquipmentIsRefusedWithoutAuthorisation()
        {
            // The base setup selects equipment but grants no authorisation, so ValidEquipment is
            // refused with errorEquipment.
            Assert.False(Validata.ValidEquipment(out ErrorCode code, out string error));
            Assert.Equal((ErrorCode.errorEquipment, "请确认是否有验证权限!"), (code, error));
        }

        [Fact]
        public void ValidataDataPassesAConfiguredCabinet()
        {
            Assert.True(Validata.ValidataData(NewCard(), out ErrorCode code, out string error));
            Assert.Equal((ErrorCode.normal, ""), (code, error));
        }

        [Fact]
        public void ChecksFailWithoutSelectedEquipment()
        {
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Clear();

            // An empty selection gives the selection message rather than the authorisation one, so
            // the selection check runs first in both methods.
            Assert.False(Validata.ValidEquipment(out ErrorCode code, out string error));
            Assert.Equal((ErrorCode.errorEquipment, "请先选择设备！"), (code, error));
            Assert.False(Validata.ValidataData(NewCard(), out code, out error));
            Assert.Equal((ErrorCode.errorEquipment, "请先选择设备！"), (code, error));
        }

        [Fact]
        public void ValidataDataNamesWhatTheCabinetLacks()
        {
            var card = NewCard();
            var cabinet = card.ConstData.CabinetConstructionInfo;

            // Each step takes away more of the cabinet. The message tells which is missing: module
            // indexes in a group, any data group (both errorCabinetDataGroup), or the whole
            // cabinet (errorEquipment).
            cabinet.DataGroups[0].ModuleIndexes.Clear();
            Assert.False(Validata.ValidataData(card, out ErrorCode code, out string error));
            Assert.Equal((ErrorCode.errorCabinetDataGroup, "箱体信息未配置完整，不能验证"), (code, error));

            cabinet.DataGroups.Clear();
            Assert.False(Validata.ValidataData(card, out code, out error));
            Assert.Equal((ErrorCode.errorCabinetDataGroup, "箱体信息未配置数据组，不能验证"), (code, error));

            card.ConstData.CabinetConstructionInfo = null;
            Assert.False(Validata.ValidataData(card, out code, out error));
            Assert.Equal((ErrorCode.errorEquipment, "箱体信息未配置，不能验证"), (code, error));
        }

        [Fact]
        public void SendSendsForTheSelectedMode()
        {
            var card = NewCard();

            Assert.True(Validata.Send(card, out ErrorCode code, out string error));
            // Outside bin mode, Send records six packets and no bin image.
            Assert.Equal(6, SimulatedCard.Packets.Count);
            Assert.Empty(SimulatedCard.Bins);

            Select(EquipmentConnectionMode.BinConnection);
            Assert.True(Validata.Send(card, out code, out error));
            // In bin mode, Send adds one bin image, and the packet count stays at six, so no new
            // packets go out.
            Assert.Equal(6, SimulatedCard.Packets.Count);
            Assert.Single(SimulatedCard.Bins);
        }

        [Theory]
        [InlineData(EquipmentConnectionMode.DirectConnection)]
        [InlineData(EquipmentConnectionMode.ControllerConnection)]
        [InlineData(EquipmentConnectionMode.BinConnection)]
        public void SendSolidDataCommitsOnTheCard(EquipmentConnectionMode mode)
        {
            Select(mode);

            // SendSolidData commits the card in all three modes.
            Assert.True(Validata.SendSolidData(out ErrorCode code, out string error));
            Assert.Equal(ErrorCode.normal, code);
            Assert.True(SimulatedCard.IsCommitted);
        }

        [Fact]
        public void SendAndSendSolidDataFailWhenTheCardIsOff()
        {
            SimulatedCard.IsPowered = false;

            Assert.False(Validata.Send(NewCard(), out ErrorCode code, out string error));
            Assert.Equal((ErrorCode.errorNetworking, "下发失败，请检查网卡连接状态！"), (code, error));
            // A solidify failure gets its own message, separate from the send failure, and bin
            // mode gives that same message.
            Assert.False(Validata.SendSolidData(out code, out error));
            Assert.Equal((ErrorCode.errorNetworking, "固化失败，请检查网卡连接状态！"), (code, error));

            Select(EquipmentConnectionMode.BinConnection);
            Assert.False(Validata.SendSolidData(out code, out error));
            Assert.Equal((ErrorCode.errorNetworking, "固化失败，请检查网卡连接状态！"), (code, error));
        }
    }
}
