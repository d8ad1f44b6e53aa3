/*
 * Names share values, so None equals DirectConnection and BinConnection equals MXController.
 */
namespace SI.ControllerMode
{
    public enum EquipmentConnectionMode
    {
        None = 0,
        DirectConnection = 0,
        CXController = 1,
        ControllerConnection = 1,
        MXController = 2,
        BinConnection = 2
    }
}
