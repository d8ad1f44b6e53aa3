/*
 * Describes a cabinet and is held by ReceiverCard.ConstData: its name, physical properties,
 * function flags, and its modules grouped into data groups. Every nested object and list starts
 * non-null except FourthCorrectParameter. The nullable weight, sizes, spacing and power stay null
 * until set.
 */
using System.Collections.Generic;

namespace Nova.DMLayer.Object.Cabinet
{
    public class CabinetConstructionInfo
    {
        public FilePropertySet FilePropertySet { get; set; } = new FilePropertySet();
        public PropertySet PropertySet { get; set; } = new PropertySet();
        public float VsFreMax { get; set; }
        public List<ModuleInfo> ModuleInfos { get; set; } = new List<ModuleInfo>();
        public List<DataGroupInfo> DataGroups { get; set; } = new List<DataGroupInfo>();
    }

    public class FilePropertySet
    {
        public string Name { get; set; }
    }

    public class PropertySet
    {
        public float? Weight { get; set; }
        public float? HeightPhysicalSize { get; set; }
        public float? WidthPhysicalSize { get; set; }
        public float? PointSpacing { get; set; }
        public float? RatedPower { get; set; }
        public FunctionFlagPropertySet FunctionFlagPropertySet { get; set; } = new FunctionFlagPropertySet();
        public FourthCorrectParameter FourthCorrectParameter { get; set; }
    }

    public class FunctionFlagPropertySet
    {
        public bool ScanCountEnable { get; set; }
        public byte ScanCountInfo { get; set; }
        public bool IsSupportVolDetection { get; set; }
        public float StartFan { get; set; }
        public float StopFan { get; set; }
    }

    public class FourthCorrectParameter
    {
        public bool LowGrayCorrectEn { get; set; }
    }

    public class ModuleInfo
    {
        public bool IsVirtualMode { get; set; }
        public int VirtualMode { get; set; }
        public int IndexVirtualColor { get; set; }
        /// <summary>
        /// ConvertsUtils.ConvertRGBV reads these letters at two bits each; with IndexVirtualColor
        /// 3, RGBR gives 0 + 1&lt;&lt;2 + 2&lt;&lt;4 + 3&lt;&lt;6 = 228.
        /// </summary>
        public string VirtualModeRGB { get; set; }
    }

    public class DataGroupInfo
    {
        /// <summary>
        /// CabinetHelper rejects the cabinet if any group's list here is empty.
        /// </summary>
        public List<int> ModuleIndexes { get; set; } = new List<int>();
    }
}
