/*
 * Moves receiving-card cabinet data between the card's objects and a flat 512-byte block.
 * UpdateCardSoft fills the card's NcpSpace from its hardware-read construction data and settings.
 * ConvertSpacetoData then packs that NcpSpace into the block at fixed offsets. GetCabnietData and
 * CommonData split a block into its first 511 bytes and its trailing ModeID byte.
 * UpdateSoftWareInfoToCard runs the other way, dividing the scaled NcpSpace integers back into the
 * construction data, so the scale factors in the two Update methods must match for values to
 * survive a round trip.
 */
using System;
using System.Linq;
using System.Text;
using Common.ImageQuality.CommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard.Mode;
using Nova.SampleFrameWork.Utilities.Converter;
using Nova.DMLayer.Object.ScanBoard;

namespace PDlayer.Send
{
    /// <summary>
    /// Mode转换器
    /// </summary>
    public class ConvertMode
    {
        /// <summary>
        /// 软空间转换到最新的数据
        /// </summary>
        /// <param name="mode">软空间数据结构</param>
        public static Byte[] ConvertSpacetoData(NcPSoftSpaceMode mode)
        {
            // Bytes that no line below assigns stay zero, so gaps such as 0x146–0x14a, 0x150 and
            // 0x154–0x182 are sent as zero.
            Byte[] regValue = new byte[512];
            regValue[0] = mode.NCPValidTag;
            regValue[1] = mode.NCPSoftSpaceVerision;
            regValue[2] = mode.NcpMajorVerSion;
            regValue[3] = mode.NcpMinorVerSion;
            regValue[4] = mode.NcpReviseVerSion;
            regValue[5] = mode.NcpModifiedVerSion;
            regValue[6] = mode.NCPStatus;
            regValue[7] = mode.NcpLastVersion;
            // The two name fields sit at 0xA0 and 0xC0, 32 bytes each, so the cabinet name ends
            // right where CabinetWeight begins at 0xE0; only the cabinet name is encoded as UTF-8.
            SetData(regValue, mode.ManufactureName, 0x20 * 5, 32);
            SetData(regValue, mode.CabinetName, 0x20 * 6, 32, true);
            // Each 16-bit value is stored low byte first, so a CabinetWeight of 1250 puts 0xE2 at
            // 0xe0 and 0x04 at 0xe1.
            regValue[0xe0] = (byte)mode.CabinetWeight;
            regValue[0xe1] = (byte)(mode.CabinetWeight >> 8);
            regValue[0xe2] = (byte)mode.CabinetSpacing;
            regValue[0xe3] = (byte)(mode.CabinetSpacing >> 8);
            regValue[0xe4] = (byte)mode.CabinetWidth;
            regValue[0xe5] = (byte)(mode.CabinetWidth >> 8);
            regValue[0xe6] = (byte)mode.CabinetHigh;
            regValue[0xe7] = (byte)(mode.CabinetHigh >> 8);
            regValue[0xe8] = (byte)mode.CabinetPower;
            regValue[0xe9] = (byte)(mode.CabinetPower >> 8);
            // ReceiveCardName fills 0xea–0xf9, and the two IC names follow at 0x120 and 0x130 with
            // 16 bytes each.
            SetData(regValue, mode.ReceiveCardName, 0xea, 16);
            SetData(regValue, mode.DriverICName, 0x120, 16);
            SetData(regValue, mode.DecodeICName, 0x130, 16);
            regValue[0x140] = mode.DisplayLatency;
            regValue[0x141] = (byte)mode.VsFreMax;
            regValue[0x142] = (byte)(mode.VsFreMax >> 8);
            regValue[0x143] = mode.PowerApplyNum;
            regValue[0x144] = mode.CabinetFan;
            regValue[0x145] = mode.DotDetectMode;
            regValue[0x14b] = mode.CabinetLCDSupport;
            regValue[0x14c] = mode.SmartLedTemperatureSupport;
            regValue[0x14d] = mode.SmartLedtVoltageSupport;
            regValue[0x14e] = mode.TempCalibrationSupport;
            regValue[0x14f] = mode.DetectPointSupport;
            regValue[0x151] = mode.VirtualMode;
            regValue[0x152] = mode.VirtualType;
            regValue[0x153] = mode.IsSupportVolDetection;
            // ColorTmpSpeedEnable is cast to byte, so only its low 8 bits fit the single slot.
            regValue[0x183] = (byte)mode.ColorTmpSpeedEnable;
            regValue[0x1c0] = (byte)mode.ColorTemperature;
            regValue[0x1c1] = (byte)(mode.ColorTemperature >> 8);
            // This byte is a fixed 2, whatever the mode holds.
            regValue[0x1ca] = 2;
            // The last byte carries ModeID, which CommonData reads back and GetCabnietData leaves
            // out.
            regValue[511] = mode.ModeID;
            return regValue;
        }

        /// <summary>
        /// Returns the first 511 bytes of the block, which leaves out the ModeID at 511; data must
        /// hold at least 511 bytes or Array.Copy throws.
        /// </summary>
        public static Byte[] GetCabnietData(Byte[] data)
        {
            byte[] result = new byte[511];
            Array.Copy(data, 0, result, 0, result.Length);
            return result;
        }


        /// <summary>
        /// Wraps the trailing ModeID byte of a block in a one-byte array; data needs at least 512
        /// bytes or the index throws.
        /// </summary>
        public static Byte[] CommonData(Byte[] data)
        {
            byte[] result = new byte[1];
            result[0] = data[511];
            return result;
        }

        /// <summary>
        /// 从硬件读过来的字段初始化显示屏数据中的字段
        /// </summary>
        /// <param name="card">接收卡</param>
        public static void UpdateCardSoft(ReceiverCard card)
        {
             card.NcpSpace.CabinetName = card.ConstData.CabinetConstructionInfo.FilePropertySet.Name;
             // Values are scaled to integers so ConvertSpacetoData can store them as 16-bit
             // fields. A missing weight or power becomes 0.
             card.NcpSpace.CabinetWeight = (ushort)((card.ConstData.CabinetConstructionInfo.PropertySet.Weight ?? 0) * 100);
             // A missing height or width falls back to 0.1, and a missing spacing to 0.001, so
             // each scales to 1 rather than 0.
             card.NcpSpace.CabinetHigh = (ushort)((card.ConstData.CabinetConstructionInfo.PropertySet.HeightPhysicalSize ?? 0.1f) * 10);
             card.NcpSpace.CabinetWidth = (ushort)((card.ConstData.CabinetConstructionInfo.PropertySet.WidthPhysicalSize ?? 0.1f) * 10);
             // The cast truncates: a PointSpacing of 0.0025 becomes 2 and reads back in
             // UpdateSoftWareInfoToCard as 0.002.
             card.NcpSpace.CabinetSpacing = (ushort)((card.ConstData.CabinetConstructionInfo.PropertySet.PointSpacing ?? 0.001f) * 1000);//间距单位为MM
             card.NcpSpace.CabinetPower = (ushort)((card.ConstData.CabinetConstructionInfo.PropertySet.RatedPower ?? 0) * 100);
             card.NcpSpace.VsFreMax = (ushort)(card.ConstData.CabinetConstructionInfo.VsFreMax * 100.0f);
             // These capability bytes are cleared here whatever the hardware reports.
             card.NcpSpace.PowerApplyNum = 0;
             card.NcpSpace.CabinetFan = 0;
             card.NcpSpace.DotDetectMode = 0;
             card.NcpSpace.CabinetLCDSupport = 0;
             card.NcpSpace.SmartLedTemperatureSupport = 0;
             card.NcpSpace.SmartLedtVoltageSupport = 0;
             // Bit 7 marks the scan count as present, so a ScanCountInfo of 16 becomes 0x90.
             if (card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.ScanCountEnable)
             {
                 card.NcpSpace.ScanCount = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.ScanCountInfo | 0x80);
             }
             else
             {
                 card.NcpSpace.ScanCount = 0;
             }

            // Stores the ratio times ten with bit 7 set, so a ratio of 1.5 gives 15 | 128 = 143.
            card.NcpSpace.GammaLumRatio = (byte)((int)(card.VarData.DisplayParam.GammaLumRatio * 10) | 128);
            card.NcpSpace.IsSupportVolDetection = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.IsSupportVolDetection ? 1 : 0);

            // Reset first so the 5 below is set only when a calibration source is usable: the
            // older info needs its switch on and non-empty data, the newer one a successful
            // calculation.
            card.NcpSpace.TempCalibrationSupport = 0;
            // 全色温或快速页面计算算法成功
            if ((card.TempCalibrationInfo != null && card.TempCalibrationInfo.IsSwitchEnable && card.TempCalibrationInfo.Data != null && card.TempCalibrationInfo.Data.Length != 0)
                || (card.TemperatureCalibrationInfoNew != null && card.TemperatureCalibrationInfoNew.CalcSuccess))
            {
                card.NcpSpace.TempCalibrationSupport = 5;
            }

             //色温配置
             card.NcpSpace.ColorTemperature = 0;

            // Set to 5 when any image-engine entry in ChipListImageQuality asks for
            // color-temperature speed-up; a null list or a null config counts as no.
            if (card.ChipListImageQuality?.Values.Where(x => x is ImageEngineCollectInfo).Select(x => x as ImageEngineCollectInfo)
                                                  .Any(x => x.ImageQualityConfig?.IsColorTemperatureSpeedUp ?? false) ?? false)
            {
                card.NcpSpace.ColorTmpSpeedEnable = 5;
            }
            else
            {
                card.NcpSpace.ColorTmpSpeedEnable = 0;
            }
            //如果配置了点检散点，赋值点检散点值
            if(card.DetectPointConfig!=null && card.DetectPointConfig.IsOpenDetectPoint)
            {
                // The high bit is the enable flag and the low bits the type, so type 3 gives 0x83;
                // UpdateSoftWareInfoToCard reads back only the high bit.
                card.NcpSpace.DetectPointSupport = (Byte)(0x80 | (byte)card.DetectPointConfig.DetectPointType);
            }
            else
            {
                card.NcpSpace.DetectPointSupport = 0;
            }
            // Only the first module decides the virtual settings. When it is not in virtual mode,
            // or VirtualModeRGB is null, VirtualMode or VirtualType keeps whatever value it
            // already had.
            if (card.ConstData?.CabinetConstructionInfo?.ModuleInfos[0] != null)
            {
                if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].IsVirtualMode)
                {
                    card.NcpSpace.VirtualMode = (byte)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].VirtualMode;
                    if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].VirtualModeRGB != null)
                    {
                        card.NcpSpace.VirtualType = ConvertsUtils.ConvertRGBV(card.ConstData.CabinetConstructionInfo.ModuleInfos[0].VirtualMode, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].IndexVirtualColor, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].VirtualModeRGB);
                    }
                }
            }

            // ModeID is the chip model index plus one, so index 0 is stored as 1 at byte 511.
            card.NcpSpace.ModeID = (byte)(card.SelectChipModelIndex + 1);
        }

         /// <summary>
         /// Divides by the same factors UpdateCardSoft multiplied by, so a CabinetHigh of 25
         /// becomes 2.5. Scan count, gamma ratio and the other capability bytes are not copied
         /// back.
         /// </summary>
         public static void UpdateSoftWareInfoToCard(ReceiverCard card)
         {
             card.ConstData.CabinetConstructionInfo.FilePropertySet.Name = card.NcpSpace.CabinetName;
             card.ConstData.CabinetConstructionInfo.PropertySet.Weight = card.NcpSpace.CabinetWeight / 100.0f;
             card.ConstData.CabinetConstructionInfo.PropertySet.HeightPhysicalSize = card.NcpSpace.CabinetHigh / 10.0f;
             card.ConstData.CabinetConstructionInfo.PropertySet.WidthPhysicalSize = card.NcpSpace.CabinetWidth / 10.0f;
             card.ConstData.CabinetConstructionInfo.PropertySet.PointSpacing = card.NcpSpace.CabinetSpacing / 1000.0f;
             card.ConstData.CabinetConstructionInfo.PropertySet.RatedPower = card.NcpSpace.CabinetPower / 100.0f;
             card.ConstData.CabinetConstructionInfo.VsFreMax = card.NcpSpace.VsFreMax / 100.0f;
             // Any non-zero byte counts as supported.
             card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.IsSupportVolDetection = (card.NcpSpace.IsSupportVolDetection > 0);
             //version 5后该字段用于显示点检散点配置，其中高bit传递Enable/Disable，低7bits传递显示的点检散点
             card.DetectPointConfig?.IsOpenDetectPoint = (card.NcpSpace.DetectPointSupport & 0x80) == 0x80;
         }

        /// <summary>
        /// Copies str into data at offset, up to maxLength bytes; null or empty leaves the bytes
        /// untouched, which keeps them zero in a fresh block.
        /// </summary>
        private static void SetData(byte[] data, string str, int offset, int maxLength, bool isUTF8 = false)
        {
            // Only the encoding differs between the branches: ASCII turns each non-ASCII character
            // into '?', while UTF-8 may use several bytes per character. Longer text is cut by
            // byte count, not by character, and a field filled exactly gets no terminating zero.
            if (isUTF8)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return;
                }
                byte[] utf8Byte = Encoding.UTF8.GetBytes(str);
                if (utf8Byte.Length > maxLength)
                {
                    Array.Copy(utf8Byte, 0, data, offset, maxLength);
                }
                else
                {
                    Array.Copy(utf8Byte, 0, data, offset, utf8Byte.Length);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(str))
                {
                    return;
                }
                byte[] asciiByte = Encoding.ASCII.GetBytes(str);
                if (asciiByte.Length > maxLength)
                {
                    Array.Copy(asciiByte, 0, data, offset, maxLength);
                }
                else
                {
                    Array.Copy(asciiByte, 0, data, offset, asciiByte.Length);
                }
            }
        }

        /// <summary>
        /// Packs red, green and blue into six bytes, each as low byte then high byte, so a Red of
        /// 0x1234 gives 0x34 then 0x12. A null group yields null rather than an array.
        /// </summary>
        private static byte[] RegValueGroupToBytes(RegValueGroup regValueGroup)
        {
            if (regValueGroup == null)
            {
                return null;
            }

            return new byte[6]
                    {
                        (byte)(regValueGroup.Red & 0xFF),
                        (byte)(regValueGroup.Red >> 8),
                        (byte)(regValueGroup.Green & 0xFF),
                        (byte)(regValueGroup.Green >> 8),
                        (byte)(regValueGroup.Blue & 0xFF),
                        (byte)(regValueGroup.Blue >> 8)
                    };
        }


        /// <summary>
        /// Gains up to 85 are offset by 42 and larger ones by 84, so 85 maps to 127 and 86 to 170,
        /// leaving a jump between the two ranges.
        /// </summary>
        private static ushort CurrentGainToRegValue(ushort gain)
        {
            return gain <= 85 ? (ushort)(gain + 42) : (ushort)(gain + 84);
        }
    }
}
