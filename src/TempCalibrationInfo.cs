/*
 * Calibration settings for the card; ConvertModeTests expects no support flag when the switch is
 * on but Data is empty.
 */
namespace Nova.DMLayer.Object.TemperatureCalibration
{
    public class TempCalibrationInfo
    {
        public bool IsSwitchEnable { get; set; }
        public byte[] Data { get; set; }
        public byte ThermaCalEn { get; set; }
        public byte ThermaCalBlendPara { get; set; }
    }

    public class TemperatureCalibrationInfoNew
    {
        public bool CalcSuccess { get; set; }
    }
}
