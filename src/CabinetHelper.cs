/*
 * Checks in order that a cabinet has modules, has data groups and has no empty group. The first
 * failed check returns false with error 0, 1 or 2, and success leaves error unchanged.
 */
using System.Linq;

namespace Nova.DMLayer.Object.Cabinet
{
    public static class CabinetHelper
    {
        public static bool CheckIsExistCabinet(CabinetConstructionInfo info, ref int error)
        {
            if (info == null || info.ModuleInfos.Count == 0)
            {
                error = 0;
                return false;
            }
            if (info.DataGroups.Count == 0)
            {
                error = 1;
                return false;
            }
            if (info.DataGroups.Any(group => group.ModuleIndexes.Count == 0))
            {
                error = 2;
                return false;
            }
            return true;
        }
    }
}
