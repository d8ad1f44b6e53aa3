/*
 * Checks whether the first selected piece of equipment responds to a data read, retrying a set
 * number of times. CheckOneScannerState picks a retry loop by the selected connection mode. Each
 * loop calls the matching read method until one succeeds, and each read treats any non-empty
 * response as success without inspecting its contents. Direct connections read through the scan
 * board accessor, while CX and MX controllers read through the controller self-test tool using the
 * equipment's IP address, output and index. The equipment and mode both come from the
 * SelectedEquipmentManager singleton.
 */
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper.HWConfigAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerNetworkLayer;
using System;

namespace PDlayer.Send
{
    public class PollingScannerAccessor : AbstractService<PollingScannerAccessor>
    {

        /// <summary>
        /// Reports whether the first selected device answers, by reading through the path that
        /// matches the connection mode; interval is the wait in ms between failed tries.
        /// </summary>
        public bool CheckOneScannerState(int executeCount, int interval = 1000)
        {
            bool result = false;
            // Any mode other than the three listed returns false without reading.
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.None:
                    result = CheckDirectScannerState(interval, executeCount);
                    break;
                case EquipmentConnectionMode.CXController:
                    result = CheckCXScannerState(interval, executeCount);
                    break;
                case EquipmentConnectionMode.MXController:
                    result = CheckMXScannerState(interval, executeCount);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// The parameter order here is (interval, executeCount), the reverse of
        /// CheckOneScannerState. With executeCount 3 and interval 1000, up to three reads are made,
        /// with a delay after each failure including the last. An executeCount of zero or less
        /// returns false at once.
        /// </summary>
        private bool CheckMXScannerState(int interval, int executeCount)
        {
            bool result = false;
            for (int i = 0; i < executeCount; i++)
            {
                result = ReadMXScannerData();
                if (result)
                {
                    break;
                }
                Nova.SampleFrameWork.Utilities.ThreadNewUtils.Delay(interval, 20);
            }
            return result;
        }
        private bool CheckDirectScannerState(int interval, int executeCount)
        {
            bool result = false;
            for (int i = 0; i < executeCount; i++)
            {
                result = ReadDirectScannerData();
                if (result)
                {
                    break;
                }
                Nova.SampleFrameWork.Utilities.ThreadNewUtils.Delay(interval, 20);
            }
            return result;
        }

        private bool CheckCXScannerState(int interval, int executeCount)
        {
            bool result = false;
            for (int i = 0; i < executeCount; i++)
            {
                result = ReadCXScannerData();
                if (result)
                {
                    break;
                }
                Nova.SampleFrameWork.Utilities.ThreadNewUtils.Delay(interval, 20);
            }
            return result;
        }

        /// <summary>
        /// Reads from the first selected entry only. The MX path reads from 0x2000200, while the CX
        /// and direct paths default to 0xA0; each reads 0x100 bytes.
        /// </summary>
        private bool ReadMXScannerData(uint address = 0x2000200, int dataLen = 0x100)
        {
            var equip = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0];
            SelfTestReadRequestV1 readParams = new SelfTestReadRequestV1((int)equip.OutputId, (int)equip.Index, address, dataLen);
            string dataRead = Singleton.NormalSingleton<XxControllerSelfTestToolController>.Instance.GetV1(equip.IpAddress, readParams);
            if (dataRead != null && dataRead.Length > 0)
            {
                return true;
            }
            return false;
        }

        private bool ReadDirectScannerData(uint address = 0xA0, ushort dataLen = 0x100)
        {

            var equip = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0];

            // The direct path gets bytes back instead of a string, and a null or empty result
            // counts as no answer.
            Byte[] data = Singleton.NormalSingleton<FourthGenerationScanBoardAccessor>.Instance.ReadDataWithOffsetAndDevice(address, dataLen, 0, (ushort)equip.Index, "");
            if (data != null && data.Length != 0)
            {
                return true;
            }
            return false;


        }

        private bool ReadCXScannerData(uint address = 0xA0, ushort dataLen = 0x100)
        {
            var equip = Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0];
            SelfTestReadRequestV1 readParams = new SelfTestReadRequestV1((int)equip.OutputId, (int)equip.Index, address, dataLen);
            string dataRead = Singleton.NormalSingleton<XxControllerSelfTestToolController>.Instance.GetV1(equip.IpAddress, readParams);
            if (dataRead != null && dataRead.Length > 0)
            {
                return true;
            }
            return false;

        }
    }
}
