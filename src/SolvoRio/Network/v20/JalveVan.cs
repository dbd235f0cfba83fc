/*
 * Connects the program to a hub on the local machine over UDP, using three sockets. One socket
 * receives binary data packets that are copied straight into the PeltaFen registry, and one
 * receives text instructions that set flags on Cockpit. The third socket sends subscription and
 * write packets to the hub. A one-second timer marks the connection as lost (estatConnexio = 0)
 * unless data packets keep arriving; each data packet sets it back to 1 and restarts the wait.
 * start must be called before any other member, since it creates the sockets and the timer.
 */
using System;
using System.Linq;
using System.Text;

using System.Net;
using System.Net.Sockets;

using System.Timers;
using SolvoRio.Models.General;

namespace SolvoRio.Network.v20
{
    public class JalveVan
    {
        public static string version = "22-11-2017";
        private static UdpClient udpListen;
        private static UdpClient udpListenInstruccions;
        private static UdpClient udpSend;

        private static int listenPort = 44088;
        private static int listenPortInstruccions = 44090;
        private static bool running = true;

        private static byte[] subscribeStream;

        /// <summary>
        /// This two-byte buffer is shared by every Receive call rather than allocated per packet.
        /// </summary>
        private static byte[] offsetByte = new Byte[2];
        private static System.Timers.Timer timeoutConnection;
        /// <summary>
        /// Every outgoing packet goes to this fixed loopback endpoint.
        /// </summary>
        private static IPEndPoint ipHub = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 43000);


        public static void start(Byte[] subscribeStream, int port = 44088)
        {
            JalveVan.subscribeStream = subscribeStream;
            listenPort = port;
            running = true;
            udpListen = new UdpClient(listenPort);
            // Ports are derived from the data port, e.g. the default 44088 gives 44090 for
            // instructions and 44188 for sending.
            udpListenInstruccions = new UdpClient(listenPort+2);
            udpSend = new UdpClient(listenPort + 100);
            startListen();
            startListenInstruccions();

            // The timer repeats every 1000 ms while enabled, so estatConnexio drops to 0 about one
            // second after the last good data packet.
            timeoutConnection = new System.Timers.Timer();
            timeoutConnection.Elapsed += new ElapsedEventHandler(timeoutConnection_Tick);
            timeoutConnection.Interval = 1000;
            timeoutConnection.Start();
            
        }

        /// <summary>
        /// Resends the byte stream given to start unchanged; it needs start to have run, or udpSend
        /// and subscribeStream are null.
        /// </summary>
        public static void updateSubscription()
        {
            udpSend.Send(subscribeStream, subscribeStream.Length, ipHub);
        }

        public static void stop()
        {
            try
            {
                running = false;
                udpListen.Close();
                udpListenInstruccions.Close();
                udpSend.Close();
                timeoutConnection.Stop();
                // timerUpdateValues is only stopped when it has been created; stop does not create
                // it.
                if (PeltaFen.timerUpdateValues != null)
                {
                    PeltaFen.timerUpdateValues.Stop();
                }
            }
            catch (Exception e)
            { }

        }

        private static bool startListenInstruccions()
        {
            udpListenInstruccions.BeginReceive(new AsyncCallback(ReceiveInstruccions), new object());
            return true;
        }

        private static void ReceiveInstruccions(IAsyncResult ar)
        {
            try
            {
                IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, listenPortInstruccions);
                Byte[] receiveBytes = udpListenInstruccions.EndReceive(ar, ref ipEndPoint);

                String instruccio = Encoding.ASCII.GetString(receiveBytes);

                /*
                 * Format:
                 *  01: Screen Desired
                 *  02: Top Most
                 */

                if (instruccio.IndexOf("01:") != -1) /* Load a new model */
                {
                    // Example: "01:Panel" sets loadScreenName to "Panel" and raises the loadScreen
                    // flag for Cockpit to act on.
                    SolvoRio.Models.General.Cockpit.loadScreenName = instruccio.Substring(3);
                    SolvoRio.Models.General.Cockpit.loadScreen = true;
                }
                else if (instruccio.IndexOf("02:") != -1) /* Set top most value */
                {
                    // Only the character right after the prefix counts: "02:1" gives true, and any
                    // other character gives false.
                    SolvoRio.Models.General.Cockpit.topMostValue = instruccio.Substring(3, 1).Equals("1");
                    SolvoRio.Models.General.Cockpit.topMostChange = true;
                }
                else /* Load a new model - raw method (v1.1) */
                {
                    // Text with neither prefix is taken whole as a screen name.
                    SolvoRio.Models.General.Cockpit.loadScreenName = instruccio;
                    SolvoRio.Models.General.Cockpit.loadScreen = true;
                }
            }
            catch (Exception e)
            { }
            if (running)
                startListenInstruccions();
        }

        private static bool startListen()
        {
            udpListen.BeginReceive(new AsyncCallback(Receive), new object());
            return true;
        }

        private static void Receive(IAsyncResult ar)
        {
            try
            {
                SolvoRio.Models.General.Cockpit.estatConnexio = 1;
                // The timeout is paused while the packet is handled and restarted at the end, so a
                // steady stream keeps the state at 1.
                timeoutConnection.Enabled = false;
                IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, listenPort);
                Byte[] receiveBytes = udpListen.EndReceive(ar, ref ipEndPoint);

                // A data packet is laid out as one type byte, a two-byte offset at bytes 1 and 2,
                // then the payload from byte 3 on. A packet shorter than three bytes throws here
                // and is handled by the catch.
                Byte[] pack = new byte[receiveBytes.Length - 3];
                //Read Packet Offset
                Array.Copy(receiveBytes, 1, offsetByte, 0, 2);
                //Read Packet Data
                Array.Copy(receiveBytes, 3, pack, 0, pack.Length);
                
                // Decoded in the machine's byte order, as BitConverter gives it, and written with
                // WriteDirect, so registry padding is not applied.
                ushort offset = BitConverter.ToUInt16(offsetByte, 0);

                /* Write data package to PeltaFen */
                PeltaFen.WriteDirect(offset, pack);
                timeoutConnection.Enabled = true;
                timeoutConnection.Start();
            }
            catch (Exception e)
            {
                // A bad packet still restarts the timeout, so the connection can drop.
                if (running && timeoutConnection != null)
                    timeoutConnection.Start();
            }
            if (running)
                startListen();
        }

        public static void sendWrite(Int16 offset, Byte[] data)
        {
            // Builds a type-2 packet: byte 0 is 2, bytes 1 and 2 stay zero, the offset goes in
            // bytes 3 and 4, and the data starts at byte 5. Example: 4 data bytes give a 9-byte
            // packet.
            Byte[] buffer = new byte[data.Length + 5];
            Byte[] offsetBuffer = BitConverter.GetBytes(offset);

            buffer[0] = 2; /* type packet */
            Array.Copy(offsetBuffer, 0, buffer, 3, offsetBuffer.Length);
            Array.Copy(data, 0, buffer, 5, data.Length);

            udpSend.Send(buffer, buffer.Length, ipHub);
        }

        /// <summary>
        /// Runs only when no data packet has restarted the timer within its interval.
        /// </summary>
        private static void timeoutConnection_Tick(Object sender, EventArgs e)
        {
            SolvoRio.Models.General.Cockpit.estatConnexio = 0;
        }
    }
}
