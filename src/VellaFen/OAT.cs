/*
 * Converts one raw outside air temperature reading into two eased needle angles, one for the
 * general gauge and one for the Grob 115 gauge. updateValues reads the raw value, and update
 * computes both targets and moves the public angles 1/8 of the way toward them.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class OAT
    {
        public static bool updated = false;

        static int oatOffset = 0xE8C;
        static short oatResult = 0;

        static double oatAgulla = 0;

        static float angleObjectiuOat = 0;
        public static float angleActualOat = 0;

        static float angleObjectiuGrob115Oat = 0;
        public static float angleActualGrob115Oat = 0;

        public static float difOat = 0;

        /// <summary>
        /// Actualitzem els valors d'OAT: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(oatOffset, ref oatResult);
        }


        public static bool loaded = false;
        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        /// <summary>
        /// Actualitzam la posició dels indicadors
        /// </summary>
        public static void updatePositions()
        {
            // The general needle is the raw value divided by 341, with no clamping.
            oatAgulla = oatResult / 0x155;

            angleObjectiuOat = (float)oatAgulla;

            // The Grob 115 value is the raw reading divided by 256 and held within -40..60.
            angleObjectiuGrob115Oat = (float)oatResult / 0x100;

            if (angleObjectiuGrob115Oat > 60) angleObjectiuGrob115Oat = 60;
            if (angleObjectiuGrob115Oat < -40) angleObjectiuGrob115Oat = -40;

            // Example: a raw value of 5120 gives 20 and then 20 * 0.78 + 33 = 48.6. The clamped
            // range maps onto 1.8..79.8.
            angleObjectiuGrob115Oat = (angleObjectiuGrob115Oat * 0.78f + 33);


            easing();
        }


        static void easing()
        {
            difOat = angleObjectiuOat - angleActualOat;//diferencia
            angleActualOat += difOat / 8;

            difOat = angleObjectiuGrob115Oat - angleActualGrob115Oat;//diferencia
            angleActualGrob115Oat += difOat / 8;
        }

        public string test()
        {
            return
                "OAT: " + oatAgulla.ToString() + " - " + angleActualOat.ToString() + Environment.NewLine;
        }
    }
}
