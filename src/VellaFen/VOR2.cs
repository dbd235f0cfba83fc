/*
 * Turns course deviation, to/from and OBS readings into a course needle target, a to/from state
 * and an eased card angle for a second navigation indicator. updateValues reads five values. If
 * the battery or avionics reading is 0, updatePositions zeroes the deviation and shows the flag.
 * When both readings are 1, it picks the to/from state and scales the deviation. easing moves the
 * needle an eighth of the way and the card a quarter of the way per call, going across 0/360 when
 * the two angles lie just either side of it.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class VOR2 //VOR-2
    {
        #region Vars
        public static bool updated = false;

        private static int vor2AvionicsOffset = 0x2E80;
        private static int vor2AvionicsResult = 0;

        private static int vor2CourseOffset = 0x2AB4;
        private static float vor2CourseResult = 0;

        private static int vor2FtOffset = 0x0C5B;
        private static byte vor2FtResult = 0;

        private static int vor2ObsOffset = 0x0C5E;
        private static short vor2ObsResult = 0;

        private static int vor2BattOffset = 0x281C;
        private static int vor2BattResult = 0;

        private static double courseAgulla = 0;
        private static double avionics = 0;
        private static double ft = 0;
        private static double obsAgulla = 0;
        private static double Batteria = 0;

        public static float angleObjectiuVor2Course = 0;
        public static float angleActualVor2Course = 0;
        public static float difVor2Course = 0;

        public static float angleObjectiuVor2Obs = 0;
        public static float angleActualVor2Obs = 0;
        public static float difVor2Obs = 0;

        private static float angleActualVor2Obs_Temp = 0;

        /// <summary>
        /// States used by fromToVor2. bandera is the initial value and is also set whenever power
        /// is off or the course reading is 0.
        /// </summary>
        public enum fromToEstatsVor2 : int
        {
            amunt,
            bandera,
            avall
        }

        public static fromToEstatsVor2 fromToVor2 = fromToEstatsVor2.bandera;
        #endregion

        #region Read & update
        public static bool loaded = false;
        public static void updateValues()
        {

            PeltaFen.Read(vor2AvionicsOffset, ref vor2AvionicsResult);
            PeltaFen.Read(vor2CourseOffset, ref vor2CourseResult);
            PeltaFen.Read(vor2FtOffset, ref vor2FtResult);
            PeltaFen.Read(vor2ObsOffset, ref vor2ObsResult);
            PeltaFen.Read(vor2BattOffset, ref vor2BattResult);

        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }


        public static void updatePositions()
        {

            courseAgulla = vor2CourseResult;
            avionics = vor2AvionicsResult;
            ft = vor2FtResult;

            // The OBS reading is reversed for the card: 45 becomes 315, and 0 becomes 360.
            obsAgulla = 360 - vor2ObsResult;

            Batteria = vor2BattResult;

            if ((Batteria == 0) || (avionics == 0))
            {
                fromToVor2 = fromToEstatsVor2.bandera;
                courseAgulla = 0;
            }
            else if ((Batteria == 1) & (avionics == 1))
            {
                // A course reading of exactly 0 shows the flag. Otherwise ft 1 selects amunt and
                // ft 2 selects avall, and any other ft value keeps the previous state.
                if (courseAgulla == 0)
                {
                    fromToVor2 = fromToEstatsVor2.bandera;
                }
                else if ((ft == 1) & (courseAgulla != 0))
                {
                    fromToVor2 = fromToEstatsVor2.amunt;
                }
                else if ((ft == 2) & (courseAgulla != 0))
                {
                    fromToVor2 = fromToEstatsVor2.avall;
                }

                // A course of 42.3 becomes -10. The negative divisor reverses the needle's
                // direction.
                courseAgulla /= (-4.23);
            }

            angleObjectiuVor2Course = (float)courseAgulla;

            angleObjectiuVor2Obs = (float)obsAgulla;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {

            difVor2Course = angleObjectiuVor2Course - angleActualVor2Course;
            angleActualVor2Course += difVor2Course / 8;

            // Wrap case: with the card at 340 and a target of 5, the gap is (360 - 340) + 5 = 25,
            // so the card moves forward through 360.
            if ((angleActualVor2Obs > 320 & angleActualVor2Obs <= 360) & (angleObjectiuVor2Obs >= 0 & angleObjectiuVor2Obs < 20))
            {
                difVor2Obs = (360 - angleActualVor2Obs) + angleObjectiuVor2Obs;
            }
            else if ((angleActualVor2Obs < 80 & angleActualVor2Obs >= 0) & (angleObjectiuVor2Obs <= 360 & angleObjectiuVor2Obs > 320))
            {
                // Opposite wrap: with the card at 5 and a target of 340, the gap is (0 - 5) - (360
                // - 340) = -25, so the card moves back through 0.
                difVor2Obs = (0 - angleActualVor2Obs) - (360 - angleObjectiuVor2Obs);
            }
            else
            {
                difVor2Obs = angleObjectiuVor2Obs - angleActualVor2Obs;
            }
            // A quarter step on the _Temp copy, then a wrap into range before the public angle is
            // set. For example, 5 - 25 / 4 = -1.25 becomes 358.75.
            angleActualVor2Obs_Temp += difVor2Obs / 4;

            if (angleActualVor2Obs_Temp > 360)
            {
                angleActualVor2Obs_Temp -= 360;
            }
            else if (angleActualVor2Obs_Temp < 0)
            {
                angleActualVor2Obs_Temp = 360 + angleActualVor2Obs_Temp;
            }

            angleActualVor2Obs = angleActualVor2Obs_Temp;
        }

        #endregion

        #region test
        public string test()
        {
            return "VOR2: " + courseAgulla + " - " + angleActualVor2Course + " - " + obsAgulla + "-" + angleActualVor2Obs + Environment.NewLine;
        }
        #endregion
    }
}
