/*
 * Drives three altitude needles and two QNH dials. updateValues reads a double altitude and a raw
 * QNH. update sets loaded and calls updatePositions, which clamps and converts the QNH, corrects
 * the altitude, derives every target and calls easing. The unit chosen with setUnitats decides
 * which formula fills angleObjectiuQnh.
 */
using System;
using SolvoRio.Interface;

namespace SolvoRio.Models.VellaFen
{
    public class Altimeter2
    {
        public enum Unitats
        {
            hpa = 0,
            inHG = 1
        }

        private static int Altimeter2Offset = 13488;
        public static double Altimeter2Result = 0;
        public static int Altimeter2Token = 0;
        private static int Altimeter2QnhOffset = 22784;
        private static Int16 Altimeter2QnhResult = 0;

        public static bool updated = false;

        private static float angleObjectiuAgulla1 = 0;
        private static float angleObjectiuAgulla2 = 0;
        private static float angleObjectiuAgulla3 = 0;
        private static float angleObjectiuQnh = 0;
        private static float angleObjectiuQnhHpa = 0;

        public static float angleActualAgulla1 = 0;
        public static float angleActualAgulla2 = 0;
        public static float angleActualAgulla3 = 0;
        public static float angleActualQnh = 0;
        public static float angleActualQnhHpa = 0;

        private static float difAgulla1 = 0;
        private static float difAgulla2 = 0;
        private static float difAgulla3 = 0;

        private static float altimeterAdjusted = 0;

        private static float difQnh = 0;
        public static bool loaded = false;

        public static Unitats unitatActual = Unitats.inHG;
        /// <summary>
        /// An instance method that sets a static field, so the unit changes for every user of the
        /// class.
        /// </summary>
        public void setUnitats(Unitats u)
        {
            unitatActual = u;
        }

        public static void updateValues()
        {
            PeltaFen.Read(Altimeter2Offset, ref Altimeter2Result);
            PeltaFen.Read(Altimeter2QnhOffset, ref Altimeter2QnhResult);

        }
        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        public static void updatePositions()
        {
            // The raw QNH is clamped to 15223..17078 and divided by 16, giving 951.4375 to
            // 1067.375; 16208 gives 1013.
            angleObjectiuQnh = Altimeter2QnhResult;
            if (angleObjectiuQnh > 17078)
                angleObjectiuQnh = 17078;
            if (angleObjectiuQnh < 15223)
                angleObjectiuQnh = 15223;
            angleObjectiuQnh = angleObjectiuQnh / 16;

            // Altitude is scaled by 3.2808399 and shifted down by 27.3 for each unit the QNH falls
            // below 1013; at 1013 there is no shift.
            altimeterAdjusted = (float)(Altimeter2Result * 3.2808399 - (1013 - angleObjectiuQnh) * 27.3);
            // The three needles turn at ratios of 10: an adjusted 1000 gives 3.6, 36 and 360
            // degrees.
            angleObjectiuAgulla1 = altimeterAdjusted / (float)277.77777;
            angleObjectiuAgulla2 = altimeterAdjusted / (float)27.777779;
            angleObjectiuAgulla3 = altimeterAdjusted / (float)2.7777777;

            // Two degrees per hPa above 950: 1013 gives 234. The floor of 120.25 applies in both
            // units.
            angleObjectiuQnhHpa = 360 - ((angleObjectiuQnh - 950) * 2);
            if (angleObjectiuQnhHpa < 120.25)
                angleObjectiuQnhHpa = (float)120.25;

            // The hPa angle is computed before this switch because the inHG case overwrites
            // angleObjectiuQnh. Under hpa, angleObjectiuQnh keeps the QNH figure itself rather
            // than an angle.
            switch (unitatActual)
            {
                case Unitats.hpa:
                    angleObjectiuQnhHpa = 360 - ((angleObjectiuQnh - 950) * 2); 
                    if (angleObjectiuQnhHpa < 120.25)
                        angleObjectiuQnhHpa = (float)120.25;
                    break;
                case Unitats.inHG: 
                    // Scales by 0.029529989, then maps 28.1 to 360 at 100 degrees per unit,
                    // clamped to 19..367: 1013 gives 29.914 and then 178.6.
                    angleObjectiuQnh = angleObjectiuQnh * (float)0.029529989; 
                    angleObjectiuQnh = 360 - ((angleObjectiuQnh - (float)28.1) * 100);
                    if (angleObjectiuQnh > 367)
                    {
                        angleObjectiuQnh = 367;
                    }
                    else if (angleObjectiuQnh < 19)
                    {
                        angleObjectiuQnh = 19;
                    }
                    break;
                default: angleObjectiuQnh = 0; break;
            }

            easing();
        }

        private static void easing()
        {
            // The needles close half their gap per call, and both QNH dials close a quarter;
            // difQnh is reused for the second dial.
            difAgulla1 = angleObjectiuAgulla1 - angleActualAgulla1;
            angleActualAgulla1 = angleActualAgulla1 + difAgulla1 / 2;

            difAgulla2 = angleObjectiuAgulla2 - angleActualAgulla2;
            angleActualAgulla2 = angleActualAgulla2 + difAgulla2 / 2;

            difAgulla3 = angleObjectiuAgulla3 - angleActualAgulla3;
            angleActualAgulla3 = angleActualAgulla3 + difAgulla3 / 2;

            difQnh = angleObjectiuQnh - angleActualQnh;
            angleActualQnh = angleActualQnh + difQnh / 4;

            difQnh = angleObjectiuQnhHpa - angleActualQnhHpa;
            angleActualQnhHpa = angleActualQnhHpa + difQnh / 4;
        }

        public String test()
        {
            return "Altimeter2 test";
        }
    }
}
