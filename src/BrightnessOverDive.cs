/*
 * Nested holders for brightness settings per mode; the list starts null, while each
 * ModeBrightnessOverDive starts with its own BrightnessOverDive.
 */
using System.Collections.Generic;

namespace Nova.DMLayer.Object.Screen.Composite
{
    public class MutiModeBrightnessOverDive
    {
        public List<ModeBrightnessOverDive> BrightnessOverDiveList { get; set; }
    }

    public class ModeBrightnessOverDive
    {
        public BrightnessOverDive BrightnessOverDive { get; set; } = new BrightnessOverDive();
    }

    public class BrightnessOverDive
    {
        public bool IsBrightnessOverDive { get; set; }
        public int BrightnessCur { get; set; }
    }
}
