// Stand-in for a driver-chip plug-in: it hands out the packages that it holds, by type.
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Interfaces;

namespace ChipCommon.Plugins
{
    public class DriverChipPlugin : IChipCommon, ICommunication2
    {
        public ChipPlugin ChipPlugin { get; set; } = new ChipPlugin();
        public List<object> CodeChipList { get; set; }
        public int SelectIndex { get; set; }
        public List<object> Packages { get; set; } = new List<object>();

        public List<T> GetPackages<T>()
        {
            return Packages.OfType<T>().ToList();
        }
    }
}
