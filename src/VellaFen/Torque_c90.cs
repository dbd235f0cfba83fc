/*
 * Turns two raw torque readings into needle angles and eases them toward those targets by 1/8 of
 * the gap per update call. updateValues must run first to fill the raw fields.
 */
namespace SolvoRio.Models.VellaFen
{
    public class Torque_c90
    {
        public static bool updated = false;

        static int torqueOffset1 = 0x8fC;
        static int torqueResult1 = 0;
        static int torqueOffset2 = 0x9A4;
        static int torqueResult2 = 0;

        static double angleObjectiuAgulla1 = 0;
        public static double angleActualAgulla1 = 0;

        static double angleObjectiuAgulla2 = 0;
        public static double angleActualAgulla2 = 0;

        public static double difAgulla = 0;

        /// <summary>
        /// Actualitzem els valors: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(torqueOffset1, ref torqueResult1);
            PeltaFen.Read(torqueOffset2, ref torqueResult2);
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
            
            
            // Linear scale with a 60 offset: a raw value of 0 gives 60, 8192 gives 0.5 * 150 + 60
            // = 135, and 16384 gives 210. There is no clamping.
            angleObjectiuAgulla1 = torqueResult1 / (float)0x4000 * 150 + 60;
            angleObjectiuAgulla2 = torqueResult2 / (float)0x4000 * 150 + 60;

            easing();
        }


        static void easing()
        {
            difAgulla = angleObjectiuAgulla1 - angleActualAgulla1;//diferencia
            // Both needles share difAgulla as scratch space; it is public, so after this method it
            // holds the second needle's last gap.
            angleActualAgulla1 += difAgulla / 8;

            difAgulla = angleObjectiuAgulla2 - angleActualAgulla2;//diferencia
            angleActualAgulla2 += difAgulla / 8;
        }
        public string test()
        {
            return "";
        }
    }
}
