/*
 * Checks the selected equipment and cabinet configuration, sends a receiving card's data by
 * connection mode, and commits it with a solid step. Each method reports an ErrorCode and a
 * message through out parameters and returns false at the first failed check. Send and
 * SendSolidData read the connection mode and broadcast flag from the shared
 * SelectedEquipmentManager and close the splash screen whatever the outcome. SendSolidData indexes
 * the first selected equipment without checking, so the selection check in ValidEquipment or
 * ValidataData needs to pass first.
 */
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.Screen.Composite;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.HardwareWrapper.HWConfigAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using System.Collections.Generic;

using LangStrResource;

namespace PDlayer.Send
{
    public class ValidataScanBd : AbstractService<ValidataScanBd>
    {
        #region Public Methods

        /// <summary>
        /// Fails first on a null or empty selection, then when AuthorizingSolid returns false. Both
        /// failures report errorEquipment.
        /// </summary>
        public bool ValidEquipment(out ErrorCode code, out string errorStr)
        {
            code = ErrorCode.normal;
            errorStr = string.Empty;

            if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null || Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
            {
                code = ErrorCode.errorEquipment;
                errorStr = ModeBase.GetLangStrEx("请先选择设备！", "CabinetStr_PleaseSelectEq");
                return false;
            }

            if (!Singleton.NormalSingleton<EquipmentAuthorizingService>.Instance.AuthorizingSolid())
            {
                code = ErrorCode.errorEquipment;
                errorStr = ModeBase.GetLangStrEx("请确认是否有验证权限!", "CabinetStr_PleaseIsCheck");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 发送之前 数据验证
        /// </summary>
        /// <returns>验证通过  or 验证失败</returns>
        public bool ValidataData(ReceiverCard receiverCard, out ErrorCode code, out string errorStr)
        {
            code = ErrorCode.normal;
            errorStr = string.Empty;
            int error = 0;

            // 是否连接设备
            if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null || Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
            {
                code = ErrorCode.errorEquipment;
                errorStr = ModeBase.GetLangStrEx("请先选择设备！", "CabinetStr_PleaseSelectEq");
                return false;
            }

            // CheckIsExistCabinet reports the reason through error: 0 means no cabinet is
            // configured, 1 means no data group, and any other value means an incomplete group.
            // Because error starts at 0, a failure that leaves it unchanged is reported as
            // unconfigured.
            if (!CabinetHelper.CheckIsExistCabinet(receiverCard.ConstData.CabinetConstructionInfo, ref error))
            {
                //检查是否配置箱体
                if (error == 0)
                {
                    code = ErrorCode.errorEquipment;
                    errorStr = ModeBase.GetLangStrEx("箱体信息未配置，不能验证", "Cabinte_FailTip");
                }
                //检查是否配置箱体数据组
                //检查箱体数据组是否配置完整
                else if (error == 1)
                {
                    code = ErrorCode.errorCabinetDataGroup;
                    errorStr = ModeBase.GetLangStrEx("箱体信息未配置数据组，不能验证", "Cabinte_FailTip1");
                }
                else
                {
                    code = ErrorCode.errorCabinetDataGroup;
                    errorStr = ModeBase.GetLangStrEx("箱体信息未配置完整，不能验证", "Cabinte_FailTip2");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="code"></param>
        /// <param name="errorStr"></param>
        /// <returns></returns>
        public bool Send(ReceiverCard receiverCard, out ErrorCode code, out string errorStr)
        {
            code = ErrorCode.normal;
            errorStr = string.Empty;
            var netState = false;
            // A mode other than the three listed leaves netState false, so it ends as
            // errorNetworking. Controller and direct connections share the packet path, and the
            // save flag keeps its default of false.
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ControllerConnection:
                case EquipmentConnectionMode.DirectConnection:
                    netState = NormalSingleton<ScanBdPropertySendData>.Instance.SendDirectConnectionData(receiverCard);
                    break;

                case EquipmentConnectionMode.BinConnection:
                    netState = NormalSingleton<ScanBdPropertySendData>.Instance.SendBinData(receiverCard);
                    break;
            }

            // Runs on both success and failure, before the result is checked.
            Splasher.Close();

            if (netState == false)
            {
                code = ErrorCode.errorNetworking;
                errorStr = ModeBase.GetLangStrEx("下发失败，请检查网卡连接状态！", "Cabinte_FailTip3");
                return false;
            }

            return true;
        }

        public bool SendSolidData(out ErrorCode code, out string errorStr)
        {
            code = ErrorCode.normal;
            errorStr = string.Empty;
            var sendIndex = (int)Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0].Index;
            // Starts true, so here a mode other than the three listed counts as success, unlike in
            // Send.
            var netState = true;
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.ControllerConnection:
                case EquipmentConnectionMode.DirectConnection:
                    // With broadcast, the send result is used and a fixed 15-second sleep follows.
                    // Otherwise the send result is discarded, and success depends only on the
                    // CheckOneScannerState call afterwards.
                    if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsBroadcast)
                    {
                        netState = NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendData(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0xA, -1, 0, 0, 0, 0, Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsBroadcast);
                        System.Threading.Thread.Sleep(15000);
                    }
                    else
                    {
                        NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendData(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0xA, -1, 0, 0, 0, 0, Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsBroadcast);
                        netState = NormalSingleton<PollingScannerAccessor>.Instance.CheckOneScannerState(15, 1000);
                    }

                    break;

                case EquipmentConnectionMode.BinConnection:

                    // Every selected Id is collected, but the IP address comes only from the first
                    // selected equipment.
                    var equip = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0];
                    var ids = new List<ulong>();
                    Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.ForEach(r => ids.Add(r.Id));
                    netState = Singleton.NormalSingleton<XxControllerCabinetController>.Instance.PutSolid(equip.IpAddress, ids);
                    break;
            }

            Splasher.Close();

            if (netState == false)
            {
                code = ErrorCode.errorNetworking;
                // Unlike the other messages, this one is a fixed string and is not looked up
                // through GetLangStrEx.
                errorStr = "固化失败，请检查网卡连接状态！";
                return false;
            }

            return true;
        }

        #endregion Public Methods
    }
}
