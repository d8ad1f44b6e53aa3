// Stand-in for the authorisation service: it always refuses, and nothing can set it.
namespace SI.ControllerMode.Equipment
{
    public class EquipmentAuthorizingService
    {
        public bool AuthorizingSolid()
        {
            return false;
        }
    }
}
