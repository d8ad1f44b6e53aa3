/*
 * Flat record of the card's stored cabinet and chip information, kept on ReceiverCard.NcpSpace.
 * ConvertMode packs it into a 512-byte image, fills it from the cabinet and card settings, and
 * copies it back. Sizes are kept as scaled integers, as the conversions in the tests show.
 */
namespace Nova.DMLayer.Object.ScanBoard.Mode
{
    public class NcPSoftSpaceMode
    {
        public byte NCPValidTag { get; set; }
        public byte NCPSoftSpaceVerision { get; set; }
        public byte NcpMajorVerSion { get; set; }
        public byte NcpMinorVerSion { get; set; }
        public byte NcpReviseVerSion { get; set; }
        public byte NcpModifiedVerSion { get; set; }
        public byte NCPStatus { get; set; }
        public byte NcpLastVersion { get; set; }
        public string ManufactureName { get; set; }
        public string CabinetName { get; set; }
        /// <summary>
        /// Weight in hundredths: 12.5 is stored as 1250.
        /// </summary>
        public ushort CabinetWeight { get; set; }
        /// <summary>
        /// Point spacing in thousandths: 2.5 is stored as 2500.
        /// </summary>
        public ushort CabinetSpacing { get; set; }
        /// <summary>
        /// Width and height in tenths: 50.5 is stored as 505.
        /// </summary>
        public ushort CabinetWidth { get; set; }
        public ushort CabinetHigh { get; set; }
        /// <summary>
        /// Power and VsFreMax in hundredths: 15000 reads back as 150 and 6000 as 60.
        /// </summary>
        public ushort CabinetPower { get; set; }
        public string ReceiveCardName { get; set; }
        public string DriverICName { get; set; }
        public string DecodeICName { get; set; }
        public byte DisplayLatency { get; set; }
        public ushort VsFreMax { get; set; }
        public byte PowerApplyNum { get; set; }
        public byte CabinetFan { get; set; }
        public byte DotDetectMode { get; set; }
        public byte ScanCount { get; set; }
        public byte GammaLumRatio { get; set; }
        public byte CabinetLCDSupport { get; set; }
        public byte SmartLedTemperatureSupport { get; set; }
        public byte SmartLedtVoltageSupport { get; set; }
        public byte TempCalibrationSupport { get; set; }
        public byte DetectPointSupport { get; set; }
        public byte VirtualMode { get; set; }
        public byte VirtualType { get; set; }
        public byte IsSupportVolDetection { get; set; }
        public ushort ColorTmpSpeedEnable { get; set; }
        public ushort ColorTemperature { get; set; }
        public byte ModeID { get; set; }
    }
}
