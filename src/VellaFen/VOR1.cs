/*
 * Turns course deviation, glideslope deviation, to/from and OBS readings into needle targets, two
 * flag states and an eased card angle for one navigation indicator. updateValues reads six values.
 * If the battery or avionics reading is 0, updatePositions zeroes both deviations and raises both
 * flags. When both readings are 1, it sets the to/from state and glideslope flag from the raw
 * values and scales the deviations. easing moves the needles an eighth of the way and turns the
 * OBS card a quarter of the way per call, going across 0/360 when the two angles lie just either
 * side of it.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class VOR1 //VOR-1
    {
        #region Vars
        public static bool updated = false;

        private static int vor1AvionicsOffset = 0x2E80;
        private static int vor1AvionicsResult = 0;

        private static int vor1CourseOffset = 0x2AAC;
        private static float vor1CourseResult = 0;

        private static int vor1FtOffset = 0x0C4B;
        private static byte vor1FtResult = 0;

        private static int vor1GdiOffset = 0x2AB0;
        private static float vor1GdiResult = 0;

        private static int vor1ObsOffset = 0x0C4E;
        private static short vor1ObsResult = 0;

        private static int vor1BattOffset = 0x281C;
        private static int vor1BattResult = 0;

        private static double courseAgulla = 0;
        private static double gdiAgulla = 0;

        private static double avionics = 0;
        private static double ft = 0;

        private static double obsAgulla = 0;
        private static double Batteria = 0;

        private static float angleObjectiuVor1Course = 0;
        public static float angleActualVor1Course = 0;
        private static float difVor1Course = 0;

        private static float angleObjectiuVor1Gdi = 0;
        public static float angleActualVor1Gdi = 0;
        private static float difVor1Gdi = 0;

        private static float angleObjectiuVor1Obs = 0;
        public static float angleActualVor1Obs = 0;
        private static float difVor1Obs = 0;

        private static float angleActualVor1Obs_Temp = 0;

        public static bool banderaGdiVor1 = true;

        /// <summary>
        /// States used by fromToVor1. bandera is the initial value and is also set whenever power
        /// is off or the course reading is 0.
        /// </summary>
        public enum fromToEstatsVor1 : int
        {
            amunt,
            bandera,
            avall
        }

        public static fromToEstatsVor1 fromToVor1 = fromToEstatsVor1.bandera;
        #endregion

        #region Read
        public static bool loaded = false;
        public static void updateValues()
        {

            PeltaFen.Read(vor1AvionicsOffset, ref vor1AvionicsResult);
            PeltaFen.Read(vor1CourseOffset, ref vor1CourseResult);
            PeltaFen.Read(vor1FtOffset, ref vor1FtResult);
            PeltaFen.Read(vor1GdiOffset, ref vor1GdiResult);
            PeltaFen.Read(vor1ObsOffset, ref vor1ObsResult);
            PeltaFen.Read(vor1BattOffset, ref vor1BattResult);

        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }


        public static void updatePositions()
        {

            courseAgulla = vor1CourseResult;
            gdiAgulla = vor1GdiResult;

            avionics = vor1AvionicsResult;
            ft = vor1FtResult;

            // The OBS reading is reversed for the card: 30 becomes 330, and 0 becomes 360.
            obsAgulla = 360 - vor1ObsResult;

            Batteria = vor1BattResult;

            if ((Batteria == 0) || (avionics == 0))
            {
                fromToVor1 = fromToEstatsVor1.bandera;
                banderaGdiVor1 = true;
                courseAgulla = 0;
                gdiAgulla = 0;
            }
            else if ((Batteria == 1) & (avionics == 1))
            {
                // A course reading of exactly 0 shows the flag. Otherwise ft 1 selects amunt and
                // ft 2 selects avall, and any other ft value leaves the previous state.
                if (courseAgulla == 0)
                {
                    fromToVor1 = fromToEstatsVor1.bandera;
                }
                else if ((ft == 1) & (courseAgulla != 0))
                {
                    fromToVor1 = fromToEstatsVor1.amunt;
                }
                else if ((ft == 2) & (courseAgulla != 0))
                {
                    fromToVor1 = fromToEstatsVor1.avall;
                }

                // The glideslope flag is raised only when the raw glideslope deviation is exactly
                // 0.
                if (gdiAgulla == 0)
                {
                    banderaGdiVor1 = true;
                }
                else
                {
                    banderaGdiVor1 = false;
                }


                // A course of 29 becomes -10 and a glideslope of 84.6 becomes 10. The negative
                // divisor reverses the course needle's direction.
                courseAgulla /= (-2.9);
                gdiAgulla /= 8.46D;
            }

            angleObjectiuVor1Course = (float)courseAgulla;
            angleObjectiuVor1Gdi = (float)gdiAgulla;

            angleObjectiuVor1Obs = (float)obsAgulla;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {

            difVor1Course = angleObjectiuVor1Course - angleActualVor1Course;
            angleActualVor1Course += difVor1Course / 8;

            difVor1Gdi = angleObjectiuVor1Gdi - angleActualVor1Gdi;
            angleActualVor1Gdi += difVor1Gdi / 8;

            // Wrap case: with the card at 350 and a target of 10, the gap is (360 - 350) + 10 =
            // 20, so the card moves forward through 360 instead of back by 340.
            if ((angleActualVor1Obs > 320 & angleActualVor1Obs <= 360) & (angleObjectiuVor1Obs >= 0 & angleObjectiuVor1Obs < 20))
            {
                difVor1Obs = (360 - angleActualVor1Obs) + angleObjectiuVor1Obs;
            }
            else if ((angleActualVor1Obs < 80 & angleActualVor1Obs >= 0) & (angleObjectiuVor1Obs <= 360 & angleObjectiuVor1Obs > 320))
            {
                // Opposite wrap: with the card at 10 and a target of 350, the gap is (0 - 10) -
                // (360 - 350) = -20, so the card moves back through 0.
                difVor1Obs = (0 - angleActualVor1Obs) - (360 - angleObjectiuVor1Obs);
            }
            else
            {
                difVor1Obs = angleObjectiuVor1Obs - angleActualVor1Obs;
            }
            // The card closes a quarter of the gap per call, faster than the one-eighth needles.
            // It works on the _Temp copy so the result is brought back into range before the
            // public angle changes: 350 + 20 / 4 = 355, and a later step past 360 is reduced by
            // 360.
            angleActualVor1Obs_Temp += difVor1Obs / 4;

            if (angleActualVor1Obs_Temp > 360)
            {
                angleActualVor1Obs_Temp -= 360;
            }
            else if (angleActualVor1Obs_Temp < 0)
            {
                angleActualVor1Obs_Temp = 360 + angleActualVor1Obs_Temp;
            }

            angleActualVor1Obs = angleActualVor1Obs_Temp;
        }

        #endregion

        #region test
        public string test()
        {
            return "VOR1: " + courseAgulla + " - " + angleActualVor1Course + " - " + gdiAgulla + "-" + angleActualVor1Gdi + " - " + obsAgulla + "-" + angleActualVor1Obs + Environment.NewLine;
        }
        #endregion
    }

}
