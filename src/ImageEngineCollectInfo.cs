/*
 * Holds the image-quality config, which stays null until set.
 */
namespace Common.ImageQuality.CommonData
{
    public class ImageEngineCollectInfo
    {
        public ImageQualityConfig ImageQualityConfig { get; set; }
    }

    public class ImageQualityConfig
    {
        public bool IsColorTemperatureSpeedUp { get; set; }
    }
}
