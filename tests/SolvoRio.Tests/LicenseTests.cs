/*
 * Runs LicenseService.Manager against the refusing licence stub on a free port and expects a false
 * result after exactly one request. The finally block closes the listener even when an assert
 * fails.
 */
using System.Net;
using System.Net.Sockets;
using SolvoRio.LicenseService;
using Xunit;

namespace SolvoRio.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void checkAsksTheServerOnceAndFailsWhenItRefuses()
        {
            // Binding port 0 lets the system pick a free port, which is released just before the
            // stub listens on it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            LicenseServer.LicenseServer.start(prefix);
            Manager.licenseServer = prefix;
            try
            {
                Assert.False(Manager.checkValidLicense());
                Assert.Equal(1, LicenseServer.LicenseServer.requests);
            }
            finally
            {
                LicenseServer.LicenseServer.stop();
            }
        }
    }
}
