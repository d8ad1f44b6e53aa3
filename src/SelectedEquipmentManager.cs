/*
 * Shared selection read through NormalSingleton: the chosen devices, their connection mode and the
 * broadcast flag. The device list starts null until it is assigned.
 */
using System.Collections.Generic;

namespace SI.ControllerMode.Equipment
{
    public class SelectedEquipmentManager
    {
        public List<EquipmentInfo> SelectedEquipmentList { get; set; }
        public EquipmentConnectionMode SelectedEquipmentConnectionMode { get; set; }
        public bool IsBroadcast { get; set; }
    }

    public class EquipmentInfo
    {
        public int Index { get; set; }
        public ulong Id { get; set; }
        public string IpAddress { get; set; }
        public int OutputId { get; set; }
    }
}
