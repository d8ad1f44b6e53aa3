/*
 * Result codes that the validation and send methods report through their out parameters.
 */
namespace PDlayer.Send
{
    public enum ErrorCode
    {
        normal = 0,
        errorEquipment = 1,
        errorCabinetConfigure = 2,
        errorCabinetDataGroup = 3,
        errorCabinetComplete = 3,
        errorNetworking = 4
    }
}
