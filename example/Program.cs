/*
 * Runs the scan-board send flow once against the simulated card and prints the result of each
 * step. It fills the shared equipment singleton and builds a receiver card whose cabinet has one
 * module in one data group. It then validates the card and sends it in direct mode and then in bin
 * mode. Solid data is sent only if the equipment check passes. After each stage it reads the
 * packet count, bin count or commit flag back from SimulatedCard.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Plugins;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;

namespace PDlayer.Send.Example
{
    public class Program
    {
        public static void Main()
        {
            // The singleton is process-wide, so this list and the connection modes set below are
            // the same state that any other reader of Instance sees.
            var equipment = NormalSingleton<SelectedEquipmentManager>.Instance;
            equipment.SelectedEquipmentList = new List<EquipmentInfo>() { new EquipmentInfo() { Id = 1, IpAddress = "127.0.0.1" } };

            var cabinet = new CabinetConstructionInfo() { VsFreMax = 60 };
            cabinet.FilePropertySet.Name = "Cabinet 500x500";
            cabinet.PropertySet.Weight = 7.5f;
            cabinet.PropertySet.WidthPhysicalSize = 500;
            cabinet.PropertySet.HeightPhysicalSize = 500;
            // One module and a group that names module index 0 are what
            // CabinetHelper.CheckIsExistCabinet needs; drop either and it returns false.
            cabinet.ModuleInfos.Add(new ModuleInfo());
            cabinet.DataGroups.Add(new DataGroupInfo() { ModuleIndexes = { 0 } });
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo = cabinet;
            // SimulatedCard.PanelSize stores each size low byte first, so 256 becomes 0x00, 0x01.
            card.VarData.Width = 256;
            card.VarData.Height = 256;
            card.VarData.DisplayParam.BrightPercent = 50;
            card.ChipList.Add(new DriverChipPlugin());

            var validata = NormalSingleton<ValidataScanBd>.Instance;
            ErrorCode code;
            string error;
            Print("ValidataData", validata.ValidataData(card, out code, out error), code, error);

            equipment.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            Print("Send (direct)", validata.Send(card, out code, out error), code, error);
            Console.WriteLine("packets received: " + SimulatedCard.Packets.Count);

            equipment.SelectedEquipmentConnectionMode = EquipmentConnectionMode.BinConnection;
            Print("Send (bin)", validata.Send(card, out code, out error), code, error);
            Console.WriteLine("bins received: " + SimulatedCard.Bins.Count);

            bool isValid = validata.ValidEquipment(out code, out error);
            Print("ValidEquipment", isValid, code, error);
            if (isValid)
            {
                Print("SendSolidData", validata.SendSolidData(out code, out error), code, error);
            }
            Console.WriteLine("committed: " + SimulatedCard.IsCommitted);
        }

        private static void Print(string step, bool result, ErrorCode code, string error)
        {
            Console.WriteLine(step + ": " + result + ", " + code + (error.Length > 0 ? ", " + error : ""));
        }
    }
}
