// Stand-in for the controller's self-test read: the simulated card's bytes as hex text.
using System;
using Nova.SILayer.HardwareWrapper;

namespace SI.ControllerMode.XxController
{
    public class XxControllerSelfTestToolController
    {
        public string GetV1(string ipAddress, SelfTestReadRequestV1 request)
        {
            byte[] data = SimulatedCard.Read(request.Length);
            return data == null ? null : Convert.ToHexString(data);
        }
    }

    public class SelfTestReadRequestV1
    {
        public SelfTestReadRequestV1(int outputId, int index, uint address, int length)
        {
            Length = length;
        }

        public int Length { get; }
    }
}
