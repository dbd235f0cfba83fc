/*
 * Builds tachometer needle targets for several gauge variants from two raw readings. When
 * PeltaFen.enganys is set, it first adjusts the first reading using magneto, altitude and mixture
 * readings. updateValues reads the five inputs. update sets loaded and calls updatePositions,
 * which changes tachometerResult in place, floors it at zero, computes four targets and calls
 * easing. The mixture adjustment is smoothed through incrementTachometerActual. easing moves that
 * value one sixty-fourth of the way to incrementTachometerObjectiu after it has been added, so the
 * reading always gets the value from the previous call.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class Tachometer
    {
        #region Vars

        public static bool updated = false;

        private static int tachometerOffset = 0x2400;
        private static double tachometerResult = 0;
        private static double tachometerAgulla = 0;
        private static double tachometerAgullaBaron1 = 0;
        private static int tachometerOffset2 = 0x2500;
        private static double tachometerResult2 = 0;

        private static int magnetosOffset = 0x0892;
        private static short magnetosResult = 0;

        private static int altimeterOffset = 0x3324;
        private static int altimeterResult = 0;

        private static int mixtureOffset = 0x0890;
        private static short mixtureResult = 0;

        private static double tachometerAgullaBaron2 = 0;

        private static float angleObjectiuTachometer = 0;
        /// <summary>
        /// Target and smoothed offset for the mixture adjustment. Both start at zero, and only the
        /// smoothed value is added to the reading.
        /// </summary>
        private static float incrementTachometerObjectiu = 0;
        private static float incrementTachometerActual = 0;
        private static float angleObjectiuTachometerBaron1 = 0;
        private static float angleObjectiuTachometerBaron2 = 0;
        public static float angleObjectiuTachometerEagletP92 = 0;


        public static float angleActualTachometer = 0;
        public static float angleActualTachometerBaron1 = 0;
        public static float angleActualTachometerBaron2 = 0;
        public static float angleActualTachometerEagletP92 = 0;


        private static float difTachometer = 0;

        #endregion

        #region Read

        public static bool loaded = false;

        public static void updateValues()
        {

            PeltaFen.Read(tachometerOffset, ref tachometerResult);
            PeltaFen.Read(tachometerOffset2, ref tachometerResult2);


            PeltaFen.Read(magnetosOffset, ref magnetosResult);
            PeltaFen.Read(altimeterOffset, ref altimeterResult);
            PeltaFen.Read(mixtureOffset, ref mixtureResult);

        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }


        public static void updatePositions()
        {
            // These steps change tachometerResult itself. They depend on updateValues rereading it
            // before each update; otherwise the subtraction and the increment pile up on the same
            // value.
            if (PeltaFen.enganys)
            {
                // Magneto values 1 and 2 each take 45 off the first reading; any other value
                // leaves it alone.
                if (magnetosResult == 1)
                {
                    tachometerResult -= 45;
                }
                if (magnetosResult == 2)
                {
                    tachometerResult -= 45;
                }
                if (altimeterResult < 1000)
                {
                    //Do nothing
                }
                else
                {
                    // Between 14000 and 16000 the increment falls from 100 to 0 (15000 gives 100 *
                    // 1000 / 2000 = 50). Between 10000 and 14000 it rises from 0 to 100 (12000
                    // gives 50). Below 10000 it is 0, and above 16000 the first formula goes
                    // negative.
                    if (mixtureResult >= 14000)
                    {
                        incrementTachometerObjectiu = (100f * (16000f - mixtureResult) / 2000f);
                    }
                    else if (mixtureResult >= 10000)
                    {
                        incrementTachometerObjectiu = (100f * (mixtureResult - 10000f) / 4000f);
                    }
                    else
                    {
                        incrementTachometerObjectiu = 0;
                    }
                    // This adds incrementTachometerActual, which easing moves towards the target
                    // increment just computed.
                    tachometerResult += incrementTachometerActual;
                }
            }

            // The floor comes after the magneto and mixture changes and applies only to the first
            // reading; tachometerResult2 is used as read.
            if (tachometerResult < 0) tachometerResult = 0;

            // A reading of 1050 gives (1000 / 100) * 7.14 = 71.4. Because of the floor above, the
            // lowest value is (0 - 50) / 100 * 7.14 = -3.57.
            tachometerAgulla = ((tachometerResult - 50) / 100) *  7.14;

            // A reading of 2502 gives 25 * 7.28 = 182 for the Baron needle. The same reading gives
            // 25 * 3.4285 = 85.7125 for the EagletP92 needle in the line below.
            angleObjectiuTachometerBaron1 = (float)(((tachometerResult - 2) / 100) * 7.28);
            angleObjectiuTachometerBaron2 = (float)(((tachometerResult2 - 2) / 100) * 7.28);
            angleObjectiuTachometerEagletP92 = (float)(((tachometerResult - 2) / 100) * 3.4285);

            angleObjectiuTachometer = (float)tachometerAgulla;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {
            // A step of 1/64 means an increment target of 100 starting from 0 reaches only 1.5625
            // after one call, so mixture changes reach the needle gradually.
            incrementTachometerActual += (incrementTachometerObjectiu - incrementTachometerActual) / 64;

            difTachometer = angleObjectiuTachometer - angleActualTachometer;
            angleActualTachometer += difTachometer / 8;

            difTachometer = angleObjectiuTachometerEagletP92 - angleActualTachometerEagletP92;
            angleActualTachometerEagletP92 += difTachometer / 8;

            // Within 15 degrees the Baron needles close 1/32 of the gap per call. Farther away
            // they move a fixed 0.5 degree, so a 100-degree jump takes 170 calls to come within 15
            // and then slows.
            difTachometer = angleObjectiuTachometerBaron1 - angleActualTachometerBaron1;
            if (Math.Abs(difTachometer) < 15)
            {
                angleActualTachometerBaron1 += difTachometer / 32;
            }
            else
            {
                angleActualTachometerBaron1 += difTachometer > 0 ? 0.5f : -0.5f;
            }

            difTachometer = angleObjectiuTachometerBaron2 - angleActualTachometerBaron2;
            if (Math.Abs(difTachometer) < 15)
            {
                angleActualTachometerBaron2 += difTachometer / 32;
            }
            else
            {
                angleActualTachometerBaron2 += difTachometer > 0 ? 0.5f : -0.5f;
            }
        }

        #endregion

        #region Test

        public string test()
        {
            return "Tachometer: " + tachometerAgulla + " - " + angleActualTachometer + Environment.NewLine;
        }
        #endregion
    }
}
