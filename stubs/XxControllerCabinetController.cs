// Stand-in for the controller's cabinet commands: PutSolid commits on the simulated card.
using System.Collections.Generic;
using Nova.SILayer.HardwareWrapper;

namespace SI.ControllerNetworkLayer
{
    public class XxControllerCabinetController
    {
        public bool PutSolid(string ipAddress, List<ulong> ids)
        {
            return SimulatedCard.Commit();
        }
    }
}
