// Stand-in for the cockpit hub, the server that feeds the displays. It waits for one display's
// subscription on UDP 127.0.0.1:43000, then sends it what is typed on standard input, a line at a time:
// "OFFSET TYPE VALUE" (TYPE byte, short, int, float or double) as a data packet, and a line starting
// "01:" or "02:" as an instruction.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Hub
{
    public static class Hub
    {
        public static void Main(string[] args)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 43000));
            Console.WriteLine("Hub stand-in waiting for a display on 127.0.0.1:43000");
            IPEndPoint display = null;
            byte[] subscription = udp.Receive(ref display);
            IPEndPoint dataPort = new IPEndPoint(display.Address, display.Port - 100);
            IPEndPoint instructionPort = new IPEndPoint(display.Address, display.Port - 98);
            Console.WriteLine("Subscription \"" + Encoding.ASCII.GetString(subscription) + "\" from " + display);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                byte[] packet;
                IPEndPoint target = dataPort;
                if (line.StartsWith("01:") || line.StartsWith("02:"))
                {
                    packet = Encoding.ASCII.GetBytes(line);
                    target = instructionPort;
                }
                else
                {
                    packet = dataPacket(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    if (packet == null)
                    {
                        Console.WriteLine("Not sent: OFFSET TYPE VALUE, 01:screen or 02:1|0");
                        continue;
                    }
                }
                udp.Send(packet, packet.Length, target);
                Console.WriteLine("Sent " + line);
            }
        }

        private static byte[] dataPacket(string[] words)
        {
            if (words.Length != 3)
                return null;
            try
            {
                ushort offset = words[0].StartsWith("0x")
                    ? ushort.Parse(words[0].Substring(2), NumberStyles.HexNumber)
                    : ushort.Parse(words[0]);
                CultureInfo c = CultureInfo.InvariantCulture;
                byte[] value;
                switch (words[1])
                {
                    case "byte": value = new[] { byte.Parse(words[2]) }; break;
                    case "short": value = BitConverter.GetBytes(short.Parse(words[2])); break;
                    case "int": value = BitConverter.GetBytes(int.Parse(words[2])); break;
                    case "float": value = BitConverter.GetBytes(float.Parse(words[2], c)); break;
                    case "double": value = BitConverter.GetBytes(double.Parse(words[2], c)); break;
                    default: return null;
                }
                byte[] packet = new byte[3 + value.Length];
                packet[0] = 1;
                BitConverter.GetBytes(offset).CopyTo(packet, 1);
                value.CopyTo(packet, 3);
                return packet;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }
    }
}
