/*
 * Turns the cabin altitude and cabin difference readings into two needle angles. updateValues
 * reads three raw values. update sets loaded and calls updatePositions, which scales them into
 * targets, and easing moves each needle half the remaining gap per call.
 */
using System;
using SolvoRio.Interface;

namespace SolvoRio.Models.VellaFen
{    
        public class AltCabin
    {

        private static int altCabinOffset = 0x318;  //{792}
        public static int altCabinResult = 0;
        public static int altCabinToken = 0;

        private static int altCabinDifOffset = 0x324; //{804}
        public static float altCabinDifResult = 0;
        public static int altCabinDifToken = 0;

        private static int altimeterOffset = 13092;
        public static int altimeterResult = 0;
        public static int altimeterToken = 0;

        public static bool updated = false;

        private static float angleObjectiuAgulla1 = 0;
        private static float angleObjectiuAgulla2 = 0;

        public static float angleActualAgulla1 = 0;
        public static float angleActualAgulla2 = 0;

        private static float dif = 0;
        public static bool loaded = false;
        public static void updateValues()
        {
            PeltaFen.Read(altCabinOffset, ref altCabinResult);
            PeltaFen.Read(altCabinDifOffset, ref altCabinDifResult);
            PeltaFen.Read(altimeterOffset, ref altimeterResult);
        }
        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        public static void updatePositions()
        {
            // Needle 2 follows cabin altitude at 0.00914 degrees per unit, so 10000 gives 91.4;
            // needle 1 follows the difference at 0.0516, so 100 gives 5.16.
            angleObjectiuAgulla2 = altCabinResult * 0.0091400f;
            angleObjectiuAgulla1 = altCabinDifResult * 0.0516000f;

            easing();
        }

        private static void easing()
        {
            // Halving means a target of 100 from 0 shows 50, then 75. The single dif field is
            // reused for both needles, so afterward it holds needle 2's gap.
            dif = angleObjectiuAgulla1 - angleActualAgulla1;
            {
                angleActualAgulla1 = angleActualAgulla1 + dif / 2;
            }

            dif = angleObjectiuAgulla2 - angleActualAgulla2;
            {
                angleActualAgulla2 = angleActualAgulla2 + dif / 2;
            }
        }

        public String test()
        {
            return "AltCabin test";
        }
    }
}
