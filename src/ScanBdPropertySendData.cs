/*
 * Builds the property data of a receiving card and sends it in one of two forms. For direct or
 * controller connections, SendDirectConnectionData sends panel, space, brightness,
 * temperature-correction and chip packages through the shared FourthScanBdPropertyCXData
 * singleton, mostly by adding PackageRequest entries with SetPackageList. For bin connections,
 * GetSendBinData builds an ordered list of register Blocks, BinParamAccessor packs them into one
 * byte array, and SendBinData hands that array to DataAccessor. Both paths read the selected chip
 * from receiverCard.ChipList and store the derived Brightness back into the card. Both also depend
 * on the order in which items are added.
 */
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.Screen.Composite;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.HardwareWrapper;
using Nova.SILayer.HardwareWrapper.HWConfigAccessor;
using PDLayer.Bin;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Linq;
using Commom.Helper;
using Nova.DMLayer.Object.TemperatureCalibration;
using ChipCommon.Interfaces;

namespace PDlayer.Send
{
    /// <summary>
    /// ValidataScanBd.Send reaches this class through
    /// NormalSingleton&lt;ScanBdPropertySendData&gt;.Instance.
    /// </summary>
    public class ScanBdPropertySendData : AbstractService<ScanBdPropertySendData>
    {
        /// <summary>
        /// 四代逐点发CX数据  也就是直接连接下发ncp
        /// </summary>
        /// <returns></returns>
        /// 
        public bool SendCxData(ReceiverCard receiverCard, bool isSaveFile = false)
        {
            // Delegates unchanged, so both entry points produce the identical send sequence and
            // return value.
            return this.SendDirectConnectionData(receiverCard, isSaveFile);
        }

        /// <summary>
        /// 四代逐点发CX数据  也就是直接连接下发
        /// </summary>
        /// <returns></returns>
        /// 
        public bool SendDirectConnectionData(ReceiverCard receiverCard, bool isSaveFile = false)
        {
            // SelectChipModelIndex must be a valid index into ChipList or the indexer throws. Both
            // as-casts read the same chip and yield null when it lacks the interface, and every
            // later use checks for that null.
            IChipCommon iChipCommon = receiverCard.ChipList[receiverCard.SelectChipModelIndex] as IChipCommon;

            ICommunication2 communication = receiverCard.ChipList[receiverCard.SelectChipModelIndex] as ICommunication2;

            //发送面板数据 不稳定导致卡固化
            NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetSaveFile(isSaveFile);
            // SetSaveFile stores the save flag on the shared singleton before anything is sent.
            // These two zero bytes go under tag 0x11, the same tag that carries the computed
            // brightness near the end, so that value stays zero while the rest of the data is
            // sent.
            NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendData(new byte[2], 0x11);

            // This result is what the method returns; the outcome of the later space, package and
            // brightness sends does not change it.
            var dataSuccess = NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendScanBoard(receiverCard, isSaveFile);

            //发送NCPSpace数据
            //发送Space数据
            ConvertMode.UpdateCardSoft(receiverCard);
            /*更新数据 兼顾老卡*/
            byte[] bArraySave = ConvertMode.GetCabnietData(ConvertMode.ConvertSpacetoData(receiverCard.NcpSpace));//保存到卡上
            // Both arrays come from the same converted NcpSpace, read after UpdateCardSoft has
            // refreshed the card. SendSpaceData receives both arrays together with the save flag.
            byte[] bArraycommon = ConvertMode.CommonData(ConvertMode.ConvertSpacetoData(receiverCard.NcpSpace));//在线操作

            NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendSpaceData(bArraySave, bArraycommon, isSaveFile);

            //6831解码先下发解码包,然后将基础包数据触发发送(延时发送)
            if (iChipCommon != null && iChipCommon.ChipPlugin.IsSupportFrequency)
            {
                // The same 0xa3 tag is written again at the end of the method with 0x01 and then
                // 0x00. This 0x03 packet is added before the chip packages, which matches the
                // decode-first order the comment above describes.
                NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
                {
                    TagAddr = 0xa3,//解码
                    DataFour = new byte[] { 0x03 },
                    Offset = -1,
                    SleepTime = 3,
                });
            }

            //发送额外的包
            if (communication != null)
            {
                // A null list is skipped without a separate check: i < packages?.Count compares
                // against a null int? and is false.
                var packages = communication.GetPackages<PackageRequest>();
                for (int i = 0; i < packages?.Count; i++)
                {
                    NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(packages[i]);
                };
            }

            // SelectIndex is used without a range check, so it must be a valid index into
            // CodeChipList whenever that list is non-empty.
            if (iChipCommon != null && iChipCommon.CodeChipList?.Count > 0)
            {
                var chip = iChipCommon.CodeChipList[iChipCommon.SelectIndex] as ICommunication2;
                if (chip != null)
                {
                    var packages = chip.GetPackages<PackageRequest>();
                    for (int i = 0; i < packages?.Count; i++)
                    {
                        NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(packages[i]);
                    };
                }
            }

            //发送亮度数据
            receiverCard.VarData.DisplayParam.Brightness = (uint)(receiverCard.VarData.DisplayParam.BrightPercent * 1023f / 100d);
            // BrightPercent maps onto 0..1023. For example, 50% gives 50 * 1023 / 100 = 511.5,
            // truncated to 511 (0x1FF), and is sent low byte first as {0xFF, 0x01}. The direct
            // path stores this 1023-scaled value in DisplayParam.Brightness, while GetSendBinData
            // stores a 4095-scaled one.
            NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendData(new byte[] { (byte)(receiverCard.VarData.DisplayParam.Brightness & 0xFF), (byte)(receiverCard.VarData.DisplayParam.Brightness >> 8 & 0xFF) }, 0x11);

            //发送温度校正包
            var tempCalibrationInfo = receiverCard.TempCalibrationInfo;
            // Nothing is added unless calibration is switched on and compressed data is present.
            // DecompressionData yields a dictionary, and only the value of its first entry is ever
            // sent.
            if (tempCalibrationInfo != null && tempCalibrationInfo.IsSwitchEnable && tempCalibrationInfo.Data != null && tempCalibrationInfo.Data.Length > 0)
            {
                var dicCalibrationData = ZipUtils.DecompressionData(tempCalibrationInfo.Data);
                if (dicCalibrationData.Count > 0)
                {
                    // Three packets are added in a fixed order: the enable and blend bytes under
                    // 0x98, the first decompressed table under 0x3a at offset 0, then 0x01 under
                    // 0x89 with a 300 sleep. Any further dictionary entries are not sent.
                    NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
                    {
                        TagAddr = 0x98,
                        DataFour = new byte[] { tempCalibrationInfo.ThermaCalEn, tempCalibrationInfo.ThermaCalBlendPara },
                        Offset = -1,
                        SleepTime = 3,
                    });

                    //发送table1包
                    NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
                    {
                        TagAddr = 0x3a,
                        DataFour = dicCalibrationData.ElementAt(0).Value,
                        Offset = 0,
                        SleepTime = 3
                    });

                    NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
                    {
                        TagAddr = 0x89,
                        DataFour = new byte[] { 0x01 },
                        Offset = -1,
                        SleepTime = 300
                    });
                }
            }

            // Defaults to two zero bytes, so the 0x37 packet below is added on every call and
            // carries zeros when no over-drive mode applies.
            var overDiveRatio = new byte[2];

            // SelectChipModelIndex is reused as an index into the over-drive list, so that list
            // has to line up with ChipList. The bound check skips an out-of-range index instead of
            // throwing.
            if (receiverCard.MutiModeBrightnessOverDive != null && receiverCard.MutiModeBrightnessOverDive.BrightnessOverDiveList != null && receiverCard.SelectChipModelIndex < receiverCard.MutiModeBrightnessOverDive.BrightnessOverDiveList.Count)//寄存器没有写
            {
                var mode = receiverCard.MutiModeBrightnessOverDive.BrightnessOverDiveList[receiverCard.SelectChipModelIndex].BrightnessOverDive;
                // BrightnessCur is split little-endian; for example, 0x0123 becomes {0x23, 0x01}.
                if (mode.IsBrightnessOverDive)
                {
                    //过载比例
                    overDiveRatio = new byte[] { (byte)(mode.BrightnessCur & 0xFF), (byte)((mode.BrightnessCur >> 8) & 0xFF) };
                }
            }

            // Unlike the other packets, this one uses offset 509 and sets Timeout and
            // AfterTimeout, with no sleep.
            NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
            {
                TagAddr = 0x37,
                DataFour = overDiveRatio,
                Offset = 509,
                Timeout = 3,
                AfterTimeout = 10,
                SleepTime = 0,
            });

            if (isSaveFile)
            {
                // Four 0xFF bytes under tag 0xa are sent after all data, with the larger wait
                // values 5000 and 10000. ValidataScanBd.SendSolidData sends the same bytes under
                // the same tag.
                NormalSingleton<FourthScanBdPropertyCXData>.Instance.SendData(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0xa, -1, 5000, 10000);
            }

            // The final decode switch writes 0x01 with a 3000 sleep, then 0x00 with 1000. Both are
            // added after every other package.
            if (iChipCommon != null && iChipCommon.ChipPlugin.IsSupportFrequency)
            {
                NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
                {
                    //开启解码
                    TagAddr = 0xa3,//解码
                    DataFour = new byte[] { 0x01 },
                    Offset = -1,
                    SleepTime = 3000
                });

                NormalSingleton<FourthScanBdPropertyCXData>.Instance.SetPackageList(new PackageRequest()
                {
                    TagAddr = 0xa3,//解码
                    DataFour = new byte[1],
                    Offset = -1,
                    SleepTime = 1000
                });
            }

            return dataSuccess;
        }

        #region 发送bin数据

        /// <summary>
        /// 四代逐点发bin数据
        /// </summary>
        /// <returns></returns>
        public bool SendBinData(ReceiverCard receiverCard, bool isSaveFile = false)
        {
            // Tick 0 times building the bin array and tick 1 times sending it. PrintTimeTick01
            // reports after both have run.
            PerformanceCountUtils.UpdateTimeTick0();
            var netState = false;
            var binArray = this.GetSendBinData(receiverCard, isSaveFile);
            PerformanceCountUtils.PrintTimeTick0();

            PerformanceCountUtils.UpdateTimeTick1();
            // The connection mode and broadcast flag are read from the shared
            // SelectedEquipmentManager, so the send follows whatever equipment is selected at call
            // time.
            netState = NormalSingleton<DataAccessor>.Instance.SendBinData(binArray, Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode, Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsBroadcast);
            PerformanceCountUtils.PrintTimeTick1();

            PerformanceCountUtils.PrintTimeTick01();
            return netState;
        }

        /// <summary>
        /// Sends an already built array, such as one returned by GetSendBinData, using the same
        /// selection state as the other overload.
        /// </summary>
        public bool SendBinData(byte[] binArray)
        {
            var netState = NormalSingleton<DataAccessor>.Instance.SendBinData(binArray, Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode, Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsBroadcast);
            return netState;
        }

        /// <summary>
        /// Blocks are appended in send order and packed once at the end, so reordering the Add
        /// calls changes the sequence of register writes.
        /// </summary>
        public byte[] GetSendBinData(ReceiverCard receiverCard, bool isSaveFile = false)
        {
            IChipCommon iChipCommon = receiverCard.ChipList[receiverCard.SelectChipModelIndex] as IChipCommon;

            ICommunication2 communication = receiverCard.ChipList[receiverCard.SelectChipModelIndex] as ICommunication2;

            var blocks = new List<Block>();
            //发送面板数据
            blocks.Add(SendPackage.GetBlock(new byte[1] { 0x0 }, 0x010001c6, 50));
            /*因为产生版本蒙版时需下发到卡上，防止灯会闪烁，先发送默认颜色，待色坐标数据发送完成后，才发送参数并触发生效*/
            blocks.Add(SendPackage.GetBlock(new byte[1] { 0x0 }, 0x02000001));
            // These two registers receive the split brightness near the end, so they stay zero
            // until then. Likewise, 0x010001c6 gets 0 here and 1 just before the decode blocks.
            blocks.Add(SendPackage.GetBlock(new byte[1] { 0x0 }, 0x020001E6));

            //发送NCPSpace数据
            //发送Space数据
            blocks.AddRange(NormalSingleton<FourthScanBdPropertyMXData>.Instance.GetBlockData(receiverCard));

            //发送启开关机数据 应该发送给卡数据
            blocks.Add(SendPackage.GetBlock(new byte[2] { (byte)receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StartFan, FloatHelper.DecimalToByte(receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StartFan) }, 0x020000fe));
            // Like the StartFan block above, StopFan is written as two bytes: the integer part
            // from the cast, and a second byte from FloatHelper.DecimalToByte of the same value.
            blocks.Add(SendPackage.GetBlock(new byte[2] { (byte)receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan, FloatHelper.DecimalToByte(receiverCard.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan) }, 0x0200049f));

            //插入
            GetNCPSpaceData(receiverCard, blocks);

            // Adds exactly three blocks, chosen by LowGrayCorrectEn, directly after the two NCP
            // space blocks.
            GetLowGraySwitchData(receiverCard, blocks);

            if (iChipCommon != null && iChipCommon.ChipPlugin.IsSupportFrequency)
            {
                // Decode register 0x010000c1 gets 0x3 here, before the chip packages, and then 0x1
                // and 0x0 at the end. This is the same 3, 1, 0 sequence the direct path writes
                // under tag 0xa3.
                blocks.Add(SendPackage.GetBlock(new byte[1] { 0x3 }, 0x010000c1, 50));//开启解码
            }

            //发送额外的包
            if (communication != null)
            {
                // Unlike the direct path, the chip supplies Block items here and they are added as
                // one group. A null or empty list adds nothing.
                var packages = communication.GetPackages<Block>();
                if (packages?.Count > 0)
                {
                    blocks.AddRange(packages);
                }
            }

            if (iChipCommon != null && iChipCommon.CodeChipList?.Count > 0)
            {
                // SelectIndex must be a valid index into CodeChipList; it is not range-checked.
                var chip = iChipCommon.CodeChipList[iChipCommon.SelectIndex] as ICommunication2;
                if (chip != null)
                {
                    var packages = chip.GetPackages<Block>();
                    if (packages?.Count > 0)
                    {
                        blocks.AddRange(packages);
                    }
                }
            }
            //发送亮度数据
            receiverCard.VarData.DisplayParam.Brightness = (uint)(receiverCard.VarData.DisplayParam.BrightPercent * 4095f / 100d);
            // BrightPercent maps onto 0..4095, and the 12-bit value is split: the high 8 bits go
            // to 0x02000001, and the low 4 bits, moved into the upper nibble, go to 0x020001e6.
            // For example, 50% gives 2047 (0x7FF), which is written as 0x7F and 0xF0.
            blocks.Add(SendPackage.GetBlock(new byte[] { (byte)(receiverCard.VarData.DisplayParam.Brightness >> 4 & 0xFF) }, 0x02000001));
            blocks.Add(SendPackage.GetBlock(new byte[] { (byte)(receiverCard.VarData.DisplayParam.Brightness << 4 & 0xF0) }, 0x020001e6));

            //发送温度校正包
            TempCalibrationInfoData(receiverCard, isSaveFile, blocks);
            // With isSaveFile, 0x01000011 receives 0 with wait values 5000 and 10000. It is placed
            // after the calibration blocks and before the final 0x010001c6 write.
            if (isSaveFile)
            {
                blocks.Add(SendPackage.GetBlock(new byte[] { 0x0 }, 0x01000011, 5000, 10000));
            }

            blocks.Add(SendPackage.GetBlock(new byte[] { 0x1 }, 0x010001c6, 5000));

            if (iChipCommon != null && iChipCommon.ChipPlugin.IsSupportFrequency)
            {
                blocks.Add(SendPackage.GetBlock(new byte[] { 0x1 }, 0x010000c1, 8000));//开启解码
                blocks.Add(SendPackage.GetBlock(new byte[] { 0x0 }, 0x010000c1, 5000));
            }

            byte[] sendData;
            // The packed array comes back through the out parameter and is what
            // SendBinData(ReceiverCard) sends.
            BinParamAccessor.GetArrayByBlockList(blocks, out sendData);
            return sendData;
        }

        /// <summary>
        ///发送低灰切换数据
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="blocks"></param>
        private static void GetLowGraySwitchData(ReceiverCard receiverCard, List<Block> blocks)
        {
            // The null-conditional chain treats any missing part of the path as false, which
            // selects the else branch. Both branches end by writing 1 to 0x01000090 with a 600
            // sleep. TempCalibrationInfoData reads the same flag.
            if (receiverCard?.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true)
            {
                blocks.Add(new Block()
                {
                    Data = new byte[1] { 5 },
                    RegisterAddr = 0x0200049e,
                    SleepTime = 0,
                });
                blocks.Add(new Block()
                {
                    Data = new byte[1] { 16 },
                    RegisterAddr = 0x1B000172,
                    SleepTime = 10,
                });
                blocks.Add(new Block()
                {
                    Data = new byte[1] { 1 },
                    RegisterAddr = 0x01000090,
                    SleepTime = 600,
                });
            }
            else
            {
                blocks.Add(new Block()
                {
                    Data = new byte[1] { 0 },
                    RegisterAddr = 0x0200049e,
                    SleepTime = 0,
                });
                blocks.Add(new Block()
                {
                    Data = new byte[1] { 5 },
                    RegisterAddr = 0x010001c7,
                    SleepTime = 100,
                });
                blocks.Add(new Block()
                {
                    Data = new byte[1] { 1 },
                    RegisterAddr = 0x01000090,
                    SleepTime = 600,
                });
            }
        }

        /// <summary>
        /// 发送NCPspace配置
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="blocks"></param>
        private static void GetNCPSpaceData(ReceiverCard receiverCard, List<Block> blocks)
        {
            /*更新数据 兼顾老卡*/
            ConvertMode.UpdateCardSoft(receiverCard);
            // Produces the same two arrays that SendDirectConnectionData passes to SendSpaceData,
            // here as two blocks with no sleep. The save array goes first to 0x06000200, then the
            // online array to 0x060003FF.
            var block = new Block();
            /*保存到卡上*/
            byte[] bArraySave = ConvertMode.GetCabnietData(ConvertMode.ConvertSpacetoData(receiverCard.NcpSpace));
            block.Data = bArraySave;
            block.RegisterAddr = 0x06000200;
            block.SleepTime = 0;
            blocks.Add(block);
            var blockCommon = new Block();
            ConvertMode.UpdateCardSoft(receiverCard);
            /*在线操作*/
            byte[] bArraycommon = ConvertMode.CommonData(ConvertMode.ConvertSpacetoData(receiverCard.NcpSpace));
            blockCommon.Data = bArraycommon;
            blockCommon.RegisterAddr = 0x060003FF;
            blockCommon.SleepTime = 0;
            blocks.Add(blockCommon);
        }

        /// <summary>
        /// 温度校正数据
        /// </summary>
        private static void TempCalibrationInfoData(ReceiverCard receiverCard, bool isSaveFile, List<Block> blocks)
        {
            // Adds nothing unless calibration is switched on with non-empty data. The save timing
            // block further down depends on that outer check but not on the dictionary being
            // non-empty.
            var tempCalibrationInfo = receiverCard.TempCalibrationInfo;
            //发送温度校正包
            if (tempCalibrationInfo != null && tempCalibrationInfo.IsSwitchEnable && tempCalibrationInfo.Data != null && tempCalibrationInfo.Data.Length > 0)
            {
                var dicCalibrationData = ZipUtils.DecompressionData(tempCalibrationInfo.Data);
                if (dicCalibrationData.Count > 0)
                {
                    // Bit 1 (value 2) of the enable byte follows LowGrayCorrectEn: it is set when
                    // the flag is on and cleared with the 0xFD mask otherwise. For example, a
                    // ThermaCalEn of 0x01 becomes 0x03 when the flag is on and stays 0x01 when it
                    // is off.
                    byte thermaCalEn = tempCalibrationInfo.ThermaCalEn;
                    if (receiverCard.ConstData?.CabinetConstructionInfo?.PropertySet?.FourthCorrectParameter?.LowGrayCorrectEn == true)
                    {
                        thermaCalEn |= 2;
                    }
                    else
                    {
                        thermaCalEn &= 0xfd;
                    }

                    //发送温度校正包
                    blocks.Add(SendPackage.GetBlock(new byte[1] { thermaCalEn }, 0x020001F9, 100));
                    blocks.Add(SendPackage.GetBlock(new byte[1] { tempCalibrationInfo.ThermaCalBlendPara }, 0x020001FA, 100));

                    //发送开始标志
                    blocks.Add(SendPackage.GetBlock(new byte[1] { 0x05 }, 0x01000075, 100));

                    //发送温度校正数据包
                    blocks.Add(SendPackage.GetBlock(dicCalibrationData.ElementAt(0).Value, 0x2C000000, 100));

                    //发送结束标志
                    blocks.Add(SendPackage.GetBlock(new byte[] { 0x05, 0x01, 0x00, 0x00 }, 0x3D000032));

                    //发送温度校正开关结果
                    blocks.Add(SendPackage.GetBlock(new byte[1] { 0x0 }, 0x01000075, 100));
                }

                if (isSaveFile)
                {
                    // The wait grows with pixel count. For a 256x256 card, 1048576 / 65535 is 16,
                    // times 380 gives 6080, and 1048576 / 255 is 4112, times 0.3 gives 1233. The
                    // sum 7313 divided by 4 gives 1828.
                    var timespan = ((int)(receiverCard.VarData.Width * receiverCard.VarData.Height * 16 / 65535 * 380) + (int)(receiverCard.VarData.Width * receiverCard.VarData.Height * 16 / 255 * 0.3)) / 4;
                    // Clamped to the range 1000..100000. For example, a 64x64 card computes (380 +
                    // 77) / 4 = 114 and is raised to 1000.
                    if (timespan < 1000)
                    {
                        timespan = 1000;
                    }
                    if (timespan > 100000)
                    {
                        timespan = 100000;
                    }
                    // The clamped value is the first wait value and 3000 the second, so this final
                    // block waits longer for larger cards.
                    blocks.Add(SendPackage.GetBlock(new byte[1] { 0x0 }, 0x010000A8, timespan, 3000));
                }
            }
        }
        #endregion
    }
}
