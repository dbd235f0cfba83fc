/*
 * Sets up the registry and starts the hub link, with the cockpit type name in ASCII as its
 * subscription. A 50 ms timer then refreshes registry values on a timer thread. Every 250 ms the
 * main loop steps six gauges, prints their test() lines and the connection state, and echoes each
 * screen or top-most change the hub has flagged on Cockpit. JalveVan.stop runs once the loop ends.
 */
using System;
using System.Text;
using System.Threading;
using SolvoRio;
using SolvoRio.Models.General;
using SolvoRio.Models.VellaFen;
using SolvoRio.Network.v20;

namespace Display
{
    /// <summary>
    /// A display with no screen: it subscribes to the hub, refreshes the registry on a timer and prints
    /// the Cessna 172 gauges, for the number of seconds given as its argument or until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // With no argument this is -1, which means no time limit. An argument of 0 makes end
            // equal to now, so the loop body never runs, and a non-numeric argument makes
            // int.Parse throw.
            int seconds = args.Length > 0 ? int.Parse(args[0]) : -1;
            bool stopping = false;
            // Cancelling the event keeps the process alive, so the loop can end normally and
            // JalveVan.stop still runs.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopping = true; };

            PeltaFen.initialize();
            JalveVan.start(Encoding.ASCII.GetBytes(Cockpit.ct.ToString()));
            JalveVan.updateSubscription();
            PeltaFen.timerUpdateValues = new System.Timers.Timer(50);
            PeltaFen.timerUpdateValues.Elapsed += (sender, e) => PeltaFen.updateAllValues();
            PeltaFen.timerUpdateValues.Start();

            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!stopping && (seconds < 0 || DateTime.Now < end))
            {
                Airspeed.update();
                Attitude.update();
                Altimeter.update();
                TurnCoordinator.update();
                Compass.update();
                VSI.update();
                foreach (string line in new[] { new Airspeed().test(), new Attitude().test(), new Altimeter().test(),
                    new TurnCoordinator().test(), new Compass().test(), new VSI().test() })
                {
                    Console.WriteLine(line.TrimEnd());
                }
                Console.WriteLine("Connection: " + Cockpit.estatConnexio);
                if (Cockpit.loadScreen)
                {
                    Console.WriteLine("Screen: " + Cockpit.loadScreenName);
                    // Clearing the flag prints each hub instruction once rather than on every
                    // pass.
                    Cockpit.loadScreen = false;
                }
                if (Cockpit.topMostChange)
                {
                    Console.WriteLine("Top most: " + Cockpit.topMostValue);
                    Cockpit.topMostChange = false;
                }
                Thread.Sleep(250);
            }
            JalveVan.stop();
        }
    }
}
