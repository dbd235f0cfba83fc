/*
 * Reads a heading, scales it to a fraction of a turn, and eases the public angleActualCompass
 * toward it by one eighth of the gap per update, taking the short way across the 0/1 wrap. update
 * recomputes from the last stored reading, so the eased value keeps moving between reads.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class Compass
    {
        #region VARIABLES

        public static bool updated = false;

        #region LECTURES
        private static int compassOffset = 0x2cc;
        private static Double compassResult = 0;
        #endregion

        private static Double compass = 0;

        private static float angleObjectiuCompass = 0;
        public static float angleActualCompass = 0;
        private static float difCompass = 0;
        public static float angleActualCompass_Temp = 0;

        public static bool loaded = false;
        #endregion
        #region ACTUALITZAR VALORS

        public static void updateValues()
        {
            PeltaFen.Read(compassOffset, ref compassResult);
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
            compass = compassResult;
            // Dividing by 360 maps a heading in degrees onto 0..1: 90 gives 0.25 and 270 gives
            // 0.75.
            compass = compass / 360;

            angleObjectiuCompass = (float)compass;

            easing();
        }
        #endregion

        #region EASING
        private static void easing()
        {
            // Near the wrap the gap goes the short way: actual 0.95 with target 0.05 gives 1 -
            // 0.95 + 0.05 = 0.1, so the step is +0.0125 instead of -0.1125. The reverse case,
            // actual below 0.1 with target above 0.9, gives a negative gap.
            if (angleActualCompass > 0.9 & angleActualCompass <= 1 & angleObjectiuCompass >= 0 & angleObjectiuCompass < 0.1)
            {
                difCompass = 1 - angleActualCompass + angleObjectiuCompass;
            }
            else if (angleActualCompass < 0.1 & angleActualCompass >= 0 & angleObjectiuCompass <= 1 & angleObjectiuCompass > 0.9)
            {
                difCompass = 0 - angleActualCompass - (1 - angleObjectiuCompass);
            }
            else
            {
                difCompass = angleObjectiuCompass - angleActualCompass;
            }


            angleActualCompass_Temp = angleActualCompass_Temp + (difCompass / 8);
            // The stepped value is wrapped back into 0..1, so 1.02 becomes 0.02 and -0.01 becomes
            // 0.99, and only the wrapped value is copied to angleActualCompass.
            if (angleActualCompass_Temp > 1)
            {
                angleActualCompass_Temp = angleActualCompass_Temp - 1;
            }
            else if (angleActualCompass_Temp < 0)
            {
                angleActualCompass_Temp = 1 + angleActualCompass_Temp;
            }


            angleActualCompass = angleActualCompass_Temp;
        }
        #endregion

        #region TEST
        public string test()
        {
            return "COMPASS: " + compass.ToString() + " - " + angleActualCompass.ToString() + Environment.NewLine;
        }
        #endregion
    }
}
