/*
 * Receiver-card model that the conversion and send code use. NcpSpace holds the stored record,
 * ConstData the cabinet and VarData the size and display settings, alongside calibration,
 * image-quality, detect-point and chip plug-in data.
 */
using System.Collections.Generic;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard.Mode;
using Nova.DMLayer.Object.Screen.Composite;
using Nova.DMLayer.Object.TemperatureCalibration;

namespace Nova.DMLayer.Object.ScanBoard
{
    public class ReceiverCard
    {
        public NcPSoftSpaceMode NcpSpace { get; set; } = new NcPSoftSpaceMode();
        public ConstData ConstData { get; set; } = new ConstData();
        public VarData VarData { get; set; } = new VarData();
        /// <summary>
        /// Starts null, as do TemperatureCalibrationInfoNew, ChipListImageQuality and
        /// MutiModeBrightnessOverDive; the other objects start non-null.
        /// </summary>
        public TempCalibrationInfo TempCalibrationInfo { get; set; }
        public TemperatureCalibrationInfoNew TemperatureCalibrationInfoNew { get; set; }
        public Dictionary<string, object> ChipListImageQuality { get; set; }
        public DetectPointConfig DetectPointConfig { get; set; } = new DetectPointConfig();
        public int SelectChipModelIndex { get; set; }
        /// <summary>
        /// Held as object; a DriverChipPlugin in it serves its packages by type.
        /// </summary>
        public List<object> ChipList { get; set; } = new List<object>();
        public MutiModeBrightnessOverDive MutiModeBrightnessOverDive { get; set; }
    }

    public class ConstData
    {
        /// <summary>
        /// Null until set; CabinetHelper treats null as no cabinet and reports error 0.
        /// </summary>
        public CabinetConstructionInfo CabinetConstructionInfo { get; set; }
    }

    public class VarData
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public DisplayParam DisplayParam { get; set; } = new DisplayParam();
    }

    public class DisplayParam
    {
        public float GammaLumRatio { get; set; }
        public float BrightPercent { get; set; }
        public uint Brightness { get; set; }
    }

    public class DetectPointConfig
    {
        public bool IsOpenDetectPoint { get; set; }
        public int DetectPointType { get; set; }
    }
}
