/*
 * Listens on a UDP port for text packets that each carry one serialized FsuipcVar. Each packet is
 * decoded and its short value is written into the PeltaFen registry. One asynchronous receive is
 * outstanding at a time, and every callback starts the next one until stop clears the running
 * flag.
 */
using System;
using System.Linq;
using System.Text;

using System.Net;
using System.Net.Sockets;

namespace SolvoRio.Network
{
    public class ReceiverLegacy
    {
        private static UdpClient udpListen;

        private static int listenPort = 55012;
        private static bool running = true;

        public static void start(int port = 55012)
        {
            listenPort = port;
            running = true;
            // Binding throws if the port is already in use; start must run before stop, since stop
            // uses this client.
            udpListen = new UdpClient(listenPort);
            startListen();
        }

        public static void stop()
        {
            try
            {
                running = false;
                udpListen.Close();
            }
            catch (Exception e)
            { }

        }

        private static bool startListen()
        {
            // The state object is unused; Receive calls this again after every packet, including
            // failed ones.
            udpListen.BeginReceive(new AsyncCallback(Receive), new object());
            return true;
        }

        private static void Receive(IAsyncResult ar)
        {
            try
            {

                IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, listenPort);
                Byte[] receiveBytes = udpListen.EndReceive(ar, ref ipEndPoint);

                String packet = Encoding.ASCII.GetString(receiveBytes);

                // The packet is split on '!' and the record is taken from the second piece, so a
                // packet without '!' throws and is silently dropped by the catch.
                String[] dataPack = packet.Split('!');

                Legacy.FsuipcVar fsuipcVarPacket = new Legacy.FsuipcVar();
                // Only resultShort is passed on, so the value reaches the registry as two bytes
                // whatever type the record declares.
                fsuipcVarPacket.populate(dataPack[1]);

                /* Write data package to PeltaFen */
                PeltaFen.Write(fsuipcVarPacket.getOffset(), fsuipcVarPacket.resultShort);
            }
            catch(Exception e)
            { }
            if(running)
                startListen();
        }

    }
}
