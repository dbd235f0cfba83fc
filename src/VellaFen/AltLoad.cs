/*
 * Reads two raw values through PeltaFen, scales each by 1.3 into a target angle, and eases the
 * public angleActualAltL and angleActualAltR toward those targets on each update call.
 * updateValues only stores the readings, and update recomputes the targets from the last stored
 * readings, so calling update without a new read keeps easing toward the same targets.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class AltLoad
    {
        #region VARIABLES
        public static bool updated = false;

        #region LECTURES
        private static int AltLOffset = 0x2888;
        private static Double AltLResult = 0;

        private static int AltROffset = 0x2898;
        private static Double AltRResult = 0;
        #endregion

        private static float angleObjectiuAltL = 0;
        public static float angleActualAltL = 0;

        private static float angleObjectiuAltR = 0;
        public static float angleActualAltR = 0;

        private static float dif = 0;

        public static bool loaded = false;
        #endregion
        #region ACTUALITZAR VALORS

        public static void updateValues()
        {
            PeltaFen.Read(AltLOffset, ref AltLResult);
            PeltaFen.Read(AltROffset, ref AltRResult);
        }

        public static void update()
        {

            loaded = true;

            updatePositions();

        }
        #endregion

        #region ACTUALITZAR POSICIONS
        public static void updatePositions()
        {

            angleObjectiuAltL = (float)(AltLResult * 1.3);
            angleObjectiuAltR = (float)(AltRResult * 1.3);

            easing();
        }
        #endregion

        #region EASING
        /// <summary>
        /// Each call closes one eighth of the remaining gap, so there is no overshoot: from 0
        /// toward a target of 13 the angle goes to 1.625, then about 3.05, and keeps closing in on
        /// 13.
        /// </summary>
        private static void easing()
        {
            dif = angleObjectiuAltL - angleActualAltL;
            angleActualAltL = angleActualAltL + (dif / 8);


            dif = angleObjectiuAltR - angleActualAltR;
            angleActualAltR = angleActualAltR + (dif / 8);
        }
        #endregion


        #region TEST
        public string test()
        {
            return "";
        }
        #endregion
    }
}
