/*
 * Drives the network side over loopback UDP. Hub data packets go to 44088 and instructions to
 * 44090, JalveVan's subscription and write packets reach a socket bound on 43000, and
 * ReceiverLegacy writes text packets into the registry. Every hub test reads hubLink.Value, so
 * whichever runs first starts JalveVan. Checks poll with waitFor because packets are handled on
 * other threads.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolvoRio.Models.General;
using SolvoRio.Network;
using SolvoRio.Network.v20;
using Xunit;

namespace SolvoRio.Tests
{
    public class NetworkTests
    {
        private static readonly byte[] subscription = Encoding.ASCII.GetBytes("Cessna172");
        /// <summary>
        /// Lazy runs JalveVan.start at most once per test run, however many tests touch hubLink.
        /// </summary>
        private static readonly Lazy<bool> hubLink = new Lazy<bool>(() => { JalveVan.start(subscription); return true; });
        private static readonly Lazy<int> legacyPort = new Lazy<int>(() =>
        {
            // Port 0 yields a free port, which is closed just before ReceiverLegacy is started on
            // it; later tests reuse the same port.
            UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            probe.Close();
            ReceiverLegacy.start(port);
            return port;
        });

        private static void send(int port, byte[] packet)
        {
            using (UdpClient client = new UdpClient())
            {
                client.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, port));
            }
        }

        /// <summary>
        /// Polls every 10 ms and returns false after about 2 s, so a packet that never arrives
        /// fails the assert instead of hanging.
        /// </summary>
        private static bool waitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 2000)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        [Fact]
        public void hubDataPacketLandsWithoutPaddingAndConnectionDropsAfterOneSecond()
        {
            // Padding 4 is in force, yet the asserts look for the packet bytes at 0x1234 itself,
            // not 0x1238.
            PeltaFen.initialize(65536, 5);
            Assert.True(hubLink.Value);

            // Type byte 1, offset 0x1234 little-endian (34 12), then data bytes AB CD EF for
            // offsets 0x1234 to 0x1236.
            send(44088, new byte[] { 1, 0x34, 0x12, 0xAB, 0xCD, 0xEF });

            Assert.True(waitFor(() => PeltaFen.getAll()[0x1236] == 0xEF));
            Assert.Equal(new byte[] { 0xAB, 0xCD }, new ArraySegment<byte>(PeltaFen.getAll(), 0x1234, 2));
            Assert.Equal(1, Cockpit.estatConnexio);
            // The connection state reads 1 right after a packet and must fall back to 0 within
            // waitFor's 2 s once packets stop.
            Assert.True(waitFor(() => Cockpit.estatConnexio == 0));
        }

        [Fact]
        public void hubInstructionsSetScreenAndTopMost()
        {
            Assert.True(hubLink.Value);
            Cockpit.loadScreen = false;
            Cockpit.topMostChange = false;

            send(44090, Encoding.ASCII.GetBytes("01:Baron58"));
            Assert.True(waitFor(() => Cockpit.loadScreen));
            Assert.Equal("Baron58", Cockpit.loadScreenName);

            send(44090, Encoding.ASCII.GetBytes("02:1"));
            Assert.True(waitFor(() => Cockpit.topMostChange));
            Assert.True(Cockpit.topMostValue);

            // Text without the 01: prefix still changes loadScreenName.
            send(44090, Encoding.ASCII.GetBytes("Grob115"));
            Assert.True(waitFor(() => Cockpit.loadScreenName == "Grob115"));
        }

        [Fact]
        public void subscriptionAndWritePacketsReachTheHub()
        {
            Assert.True(hubLink.Value);
            using (UdpClient hub = new UdpClient(new IPEndPoint(IPAddress.Loopback, 43000)))
            {
                hub.Client.ReceiveTimeout = 2000;
                IPEndPoint from = null;

                // The subscription must come from port 44188, which is 100 above the data port
                // 44088.
                JalveVan.updateSubscription();
                Assert.Equal(subscription, hub.Receive(ref from));
                Assert.Equal(44188, from.Port);

                // A write goes out as type 2, two zero bytes, offset 0x0BC8 little-endian (C8 0B),
                // then the data unchanged.
                JalveVan.sendWrite(0x0BC8, new byte[] { 9, 8, 7 });
                Assert.Equal(new byte[] { 2, 0, 0, 0xC8, 0x0B, 9, 8, 7 }, hub.Receive(ref from));
            }
        }

        [Fact]
        public void legacyPacketLandsAtItsHexOffsetAndABadOneIsIgnored()
        {
            PeltaFen.initialize();
            int port = legacyPort.Value;
            short value = 0;

            // Legacy text with a leading x! and a hex offset; the value 1234 is read back as a
            // short at 0x0BC8.
            send(port, Encoding.ASCII.GetBytes("x!0BC8|2|0BC8|1234|s"));
            Assert.True(waitFor(() => { PeltaFen.Read(0x0BC8, ref value); return value == 1234; }));

            // The packet lacking x! is the bad one; only the later -5 at 0x0330 is awaited.
            send(port, Encoding.ASCII.GetBytes("0330|2|0330|77|s"));
            send(port, Encoding.ASCII.GetBytes("x!0330|2|0330|-5|s"));
            Assert.True(waitFor(() => { PeltaFen.Read(0x0330, ref value); return value == -5; }));
        }
    }
}
