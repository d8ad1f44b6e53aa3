namespace SI.ControllerMode
{
    public enum EquipmentConnectionMode
    {
        None,
        CXController,
        MXController,
        DirectConnection,
        ControllerConnection,
        BinConnection
    }
}
