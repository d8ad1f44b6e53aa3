/*
 * Contracts a chip plug-in fulfils; DriverChipPlugin implements both, and its GetPackages returns
 * only the held packages of type T.
 */
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    public interface IChipCommon
    {
        ChipPlugin ChipPlugin { get; }
        List<object> CodeChipList { get; }
        int SelectIndex { get; }
    }

    public interface ICommunication2
    {
        List<T> GetPackages<T>();
    }

    public class ChipPlugin
    {
        public bool IsSupportFrequency { get; set; }
    }
}
