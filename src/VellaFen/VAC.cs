/*
 * Turns one raw reading into two needle targets with different scales, clamping only the first to
 * 0..83. It eases both public actual angles an eighth of the way toward their targets on each
 * update. updateValues must run first to refresh the reading.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class VAC
    {
        #region Vars
        public static bool updated = false;
        #endregion
        #region vars

        private static int vacOffset = 0x0B18;
        private static double vacResult = 0;

        private static double vacAgulla = 0;
        private static double vacAgullaBaron = 0;

        private static float angleObjectiuVac = 0;
        private static float angleObjectiuVacBaron = 0;

        public static float angleActualVac = 0;
        public static float angleActualVacBaron = 0;

        public static float difVac = 0;

        #endregion
        #region Read
        public static bool loaded = false;
        public static void updateValues()
        {

            PeltaFen.Read(vacOffset, ref vacResult);

        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }


        public static void updatePositions()
        {
            // A reading of 5 gives 41.5 for the first needle and 35.8 for the Baron needle. The
            // first is clamped to 0..83, and 83 is reached at 7. The Baron value is not clamped,
            // so readings below 3 make it negative.
            vacAgulla = (vacResult - 3) * 20.75;
            vacAgullaBaron = (vacResult - 3) * 17.9;

            if (vacAgulla < 0)
            {
                vacAgulla = 0;
            }
            else if (vacAgulla > 83)
            {
                vacAgulla = 83;
            }

            angleObjectiuVac = (float)vacAgulla;

            angleObjectiuVacBaron = (float)vacAgullaBaron;

            easing();
        }

        #endregion
        #region Easing

        private static void easing()
        {

            // Both needles share difVac as scratch space and close one eighth of their gap per
            // call.
            difVac = angleObjectiuVac - angleActualVac;
            angleActualVac += difVac / 8;

            difVac = angleObjectiuVacBaron - angleActualVacBaron;
            angleActualVacBaron += difVac / 8;
        }

        #endregion

        #region test
        public string test()
        {
            return "VAC: " + vacAgulla + " - " + angleActualVac + Environment.NewLine;
        }
        #endregion
    }
}
