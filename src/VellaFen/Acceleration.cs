/*
 * Turns one raw double into a needle angle at 20 degrees per unit and eases toward it:
 * updateValues reads the value, and update sets loaded and recomputes. Each call closes a quarter
 * of the gap, so a target of 10 from 0 shows 2.5, then 4.375.
 */
using System;
using SolvoRio.Interface;

namespace SolvoRio.Models.VellaFen
{
    public class Acceleration
    {

        private static int accelerationOffset = 4416;
        private static double accelerationResult = 0;

        public static bool updated = false;

        private static float angleObjectiuAgulla1 = 0;
        public static float angleActualAgulla1 = 0;
        private static float dif = 0;

        public static bool loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(accelerationOffset, ref accelerationResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        private static void updatePositions()
        {
            angleObjectiuAgulla1 = (float)accelerationResult * 20;
            easing();
        }
        private static void easing()
        {
            dif = angleObjectiuAgulla1 - angleActualAgulla1;

            angleActualAgulla1 = angleActualAgulla1 + dif / 4;
        }

        public String test()
        {
            return "Acceleration: ";
        }
    }
}
