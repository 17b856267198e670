// Stand-in for the SampQueryApi package, which NuGet does not serve: only the members that the launcher
// calls. It sends the game server's UDP info query to ip:port and reads the players from its answer.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SampQueryApi
{
    public class SampServerInfoData
    {
        public int Players { get; set; }
        public int MaxPlayers { get; set; }
    }

    public class SampQuery
    {
        private readonly IPEndPoint endPoint;

        public SampQuery(in string ip, int port)
        {
            IPAddress address = Dns.GetHostAddresses(ip).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            endPoint = new IPEndPoint(address, port);
        }

        public SampServerInfoData GetServerInfo()
        {
            // "SAMP", the server's IPv4 address, its port (little-endian), then the opcode 'i'
            byte[] packet = new byte[11];
            Encoding.ASCII.GetBytes("SAMP").CopyTo(packet, 0);
            endPoint.Address.GetAddressBytes().CopyTo(packet, 4);
            packet[8] = (byte)(endPoint.Port & 0xFF);
            packet[9] = (byte)(endPoint.Port >> 8);
            packet[10] = (byte)'i';

            using UdpClient client = new UdpClient(AddressFamily.InterNetwork);
            client.Client.ReceiveTimeout = 3000; // a server that does not answer throws instead of freezing the window
            client.Send(packet, packet.Length, endPoint);
            IPEndPoint from = null;
            byte[] answer = client.Receive(ref from);

            // the answer repeats the 11 bytes, then passworded (1 byte), players and max players (2 bytes each)
            using BinaryReader reader = new BinaryReader(new MemoryStream(answer, 11, answer.Length - 11));
            reader.ReadByte();
            return new SampServerInfoData { Players = reader.ReadUInt16(), MaxPlayers = reader.ReadUInt16() };
        }
    }
}
