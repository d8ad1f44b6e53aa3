// Stand-in: the one simulated receiving card behind every device stand-in. It keeps in order the
// packets and bin arrays that reach it, and whether a commit did; switched off, it takes nothing.
using System.Collections.Generic;
using System.Linq;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.ScanBoard;

namespace Nova.SILayer.HardwareWrapper
{
    public static class SimulatedCard
    {
        public static bool IsPowered { get; set; } = true;
        public static List<PackageRequest> Packets { get; } = new List<PackageRequest>();
        public static List<byte[]> Bins { get; } = new List<byte[]>();
        public static bool IsCommitted { get; set; }

        public static bool Receive(PackageRequest packet)
        {
            if (!IsPowered)
            {
                return false;
            }
            Packets.Add(packet);
            if (packet.TagAddr == 0xA && packet.DataFour.SequenceEqual(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }))
            {
                IsCommitted = true;
            }
            return true;
        }

        public static bool ReceiveBin(byte[] bin)
        {
            if (IsPowered)
            {
                Bins.Add(bin);
            }
            return IsPowered;
        }

        public static bool Commit()
        {
            IsCommitted |= IsPowered;
            return IsPowered;
        }

        public static byte[] Read(int length)
        {
            return IsPowered ? new byte[length] : null;
        }

        public static byte[] PanelSize(ReceiverCard card)
        {
            int width = card.VarData.Width, height = card.VarData.Height;
            return new byte[] { (byte)width, (byte)(width >> 8), (byte)height, (byte)(height >> 8) };
        }
    }
}
