/*
 * Eases two RMI bearing needles and a gyro needle toward values read from PeltaFen. The bearing
 * needles wrap around at 360, so they take the short way across north instead of sweeping back
 * through the whole dial. updateValues must run before update, and each update call moves every
 * needle 1/8 of the remaining gap.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class RMI
    {
        public static bool updated = false;

        static int rmiNav1Offset = 0xC56;
        static short rmiNav1Result = 0;

        static int rmiNav2Offset = 0xC5C;
        static short rmiNav2Result = 0;

        static int gyroOffset = 0x2B00;
        static double gyroResult = 0;

        static double gyroAgulla = 0;

        static float angleObjectiuRmiNav1 = 0;
        public static float angleActualRmiNav1 = 0;

        static float difRmiNav1 = 0;
        /// <summary>
        /// Internal accumulators for the bearing needles. Each easing call updates these and then
        /// copies them into the public angles.
        /// </summary>
        static float angleActualRmiNav1_Temp = 0;

        static float angleObjectiuRmiNav2 = 0;
        public static float angleActualRmiNav2 = 0;

        static float difRmiNav2 = 0;
        static float angleActualRmiNav2_Temp = 0;

        static float angleObjectiuGyro = 0;
        public static float angleActualGyro = 0;

        static float difGyro = 0;

        /// <summary>
        /// Actualitzem els valors del RMI i del giroscopi: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(rmiNav1Offset, ref rmiNav1Result);
            PeltaFen.Read(rmiNav2Offset, ref rmiNav2Result);
            PeltaFen.Read(gyroOffset, ref gyroResult);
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
            // The gyro reading is mirrored, so 90 becomes 270; the gyro needle is eased without
            // wrap-around.
            gyroAgulla = 360 - gyroResult;

            // Raw bearing values become targets directly. The wrap rules in easing expect them
            // within 0..360.
            angleObjectiuRmiNav1 = rmiNav1Result;
            angleObjectiuRmiNav2 = rmiNav2Result;
            angleObjectiuGyro = (float)gyroAgulla;

            easing();
        }


        static void easing()
        {
            // Crossing north forward: from 350 toward 10 the gap is (360 - 350) + 10 = 20 rather
            // than -340, so the needle steps to 352.5.
            if ((angleActualRmiNav1 > 320) & (angleActualRmiNav1 <= 360) & (angleObjectiuRmiNav1 >=0) & (angleObjectiuRmiNav1 < 20))
            {
                difRmiNav1 = (360 - angleActualRmiNav1) + angleObjectiuRmiNav1;
            }
            else if ((angleActualRmiNav1 < 80) & (angleActualRmiNav1 >= 0) & (angleObjectiuRmiNav1 <= 360) & (angleObjectiuRmiNav1 > 320))
            {
                // Crossing north backward: from 10 toward 350 the gap is -10 - 10 = -20, so the
                // needle steps to 7.5 instead of sweeping up through 180.
                difRmiNav1 = (0 - angleActualRmiNav1) - (360 - angleObjectiuRmiNav1);
            }
            else
            {
                difRmiNav1 = angleObjectiuRmiNav1 - angleActualRmiNav1;//diferencia
            }
            angleActualRmiNav1_Temp += difRmiNav1 / 8;

            // Folds the accumulator back into range: 362.5 becomes 2.5, and -2.5 becomes 357.5.
            if (angleActualRmiNav1_Temp > 360)
            {
                angleActualRmiNav1_Temp -= 360;
            }
            else if (angleActualRmiNav1_Temp < 0)
            {
                angleActualRmiNav1_Temp = 360 + angleActualRmiNav1_Temp;
            }

            angleActualRmiNav1 = angleActualRmiNav1_Temp;


            if ((angleActualRmiNav2 > 320) & (angleActualRmiNav2 <= 360) & (angleObjectiuRmiNav2 >= 0) & (angleObjectiuRmiNav2 < 20))
            {
                difRmiNav2 = (360 - angleActualRmiNav2) + angleObjectiuRmiNav2;
            }
            else if ((angleActualRmiNav2 < 80) & (angleActualRmiNav2 >= 0) & (angleObjectiuRmiNav2 <= 360) & (angleObjectiuRmiNav2 > 320))
            {
                difRmiNav2 = (0 - angleActualRmiNav2) - (360 - angleObjectiuRmiNav2);
            }
            else
            {
                difRmiNav2 = angleObjectiuRmiNav2 - angleActualRmiNav2;//diferencia
            }
            angleActualRmiNav2_Temp += difRmiNav2 / 8;

            if (angleActualRmiNav2_Temp > 360)
            {
                angleActualRmiNav2_Temp -= 360;
            }
            else if (angleActualRmiNav2_Temp < 0)
            {
                angleActualRmiNav2_Temp = 360 + angleActualRmiNav2_Temp;
            }

            angleActualRmiNav2 = angleActualRmiNav2_Temp;


            // The gyro needle has no wrap handling, so going from 359 to 1 it sweeps the long way
            // across the dial.
            difGyro = angleObjectiuGyro - angleActualGyro;//diferencia
            angleActualGyro += difGyro / 8;
        }

        public string test()
        {
            return 
                "RMI: " + angleActualRmiNav1.ToString() + " - " + angleActualRmiNav2.ToString() +
                gyroAgulla.ToString() + angleActualGyro.ToString()+Environment.NewLine;
            
        }
    }
}
