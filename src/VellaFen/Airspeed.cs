/*
 * Maps one raw airspeed reading onto ten dial faces. updateValues reads the raw int. update sets
 * loaded and runs updatePositions, which divides by 128, computes each face's target angle from
 * its own piecewise-linear curve and calls easing. easing moves every face an eighth of the way to
 * its target and refreshes nine radian copies through MathHelper. The faces share only the
 * airspeed field, which the last curve can change.
 */
using System;
using SolvoRio.Interface;

namespace SolvoRio.Models.VellaFen
{
    public static class MathHelper
    {
        /// <summary>
        /// Multiplies by π/180, so 180 gives π and 90 gives π/2.
        /// </summary>
        public static double ToRadians(this double val)
        {
            return (Math.PI / 180) * val;
        }

        /// <summary>
        /// The factor is computed in double and cast to float before the multiply, so the result
        /// has float precision.
        /// </summary>
        public static float ToRadians(this float val)
        {
            return (float)(Math.PI / 180) * val;
        }
    }

    public class Airspeed
    {

        /// <summary>
        /// The raw value is in 1/128 units: updatePositions divides by 128, so 12800 reads as 100.
        /// </summary>
        private static int airspeedOffset = 700;
        private static int airspeedResult = 0;
        private static float airspeed = 0;

        public static bool updated = false;

        /// <summary>
        /// Each face keeps a target angle, a shown angle, the shown angle in radians and the last
        /// gap, all in degrees except the radian copy.
        /// </summary>
        private static float angleObjectiuCessna172Agulla1 = 0;
        public static float angleActualCessna172Agulla1 = 0;
        public static float angleActualCessna172Agulla1Rad = 0;
        public static float difCessna172Agulla1 = 0;

        private static float angleObjectiuCessna182Agulla1 = 0;
        public static float angleActualCessna182Agulla1 = 0;
        public static float angleActualCessna182Agulla1Rad = 0;
        public static float difCessna182Agulla1 = 0;

        private static float angleObjectiuMooneyAgulla1 = 0;
        public static float angleActualMooneyAgulla1 = 0;
        public static float angleActualMooneyAgulla1Rad = 0;
        public static float difMooneyAgulla1 = 0;

        private static float angleObjectiuGenericAgulla1 = 0;
        public static float angleActualGenericAgulla1 = 0;
        public static float angleActualGenericAgulla1Rad = 0;
        public static float difGenericAgulla1 = 0;

        private static float angleObjectiuGeneric400Agulla1 = 0;
        public static float angleActualGeneric400Agulla1 = 0;
        public static float angleActualGeneric400Agulla1Rad = 0;
        public static float difGeneric400Agulla1 = 0;

        private static float angleObjectiuGeneric600Agulla1 = 0;
        public static float angleActualGeneric600Agulla1 = 0;
        public static float angleActualGeneric600Agulla1Rad = 0;
        public static float difGeneric600Agulla1 = 0;

        private static float angleObjectiuBaron58Agulla1 = 0;
        public static float angleActualBaron58Agulla1 = 0;
        public static float angleActualBaron58Agulla1Rad = 0;
        public static float difBaron58Agulla1 = 0;

        private static float angleObjectiuEagletp92 = 0;
        public static float angleActualEagletp92 = 0;
        public static float angleActualEagletp92Rad = 0;
        public static float difEagletp92 = 0;

        private static float angleObjectiuGrob115 = 0;
        public static float angleActualGrob115 = 0;
        public static float angleActualGrob115Rad = 0;
        public static float difGrob115 = 0;

        private static float angleObjectiuKA350Agulla1 = 0;
        public static float angleActualKA350Agulla1 = 0;
        public static float difKA350Agulla1 = 0;
        public static bool loaded = false;
        /// <summary>
        /// updateValues only fills the raw field; nothing moves until update runs.
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(airspeedOffset, ref airspeedResult);
        }
        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        private static void updatePositions()
        {
            // Float division keeps the fraction, so 5000 gives 39.0625.
            airspeed = airspeedResult / 128f;
           
            // This face turns 0.55 degrees per unit up to 40 (22 degrees), then 1.21 per unit from
            // 22, so 100 gives 94.6. Readings from 40 up to, but not including, 41 take the first
            // branch. Readings of 300 and above match no branch, and the target keeps its last
            // value.
            if (airspeed < 41)
            {
                angleObjectiuKA350Agulla1 = airspeed * 0.55f;
            }
            else if (airspeed >= 40 && airspeed < 300)
            {
                angleObjectiuKA350Agulla1 = 22 + (airspeed - 40) * 1.21f;
            }

            // 0.6 per unit up to 40 (24 degrees), 2.4 per unit to 100 (168), 1.6 per unit to 200
            // (328), then a fixed 330; 120 gives 168 + 20 × 1.6 = 200, and negative readings give
            // negative angles. The three faces that follow repeat this curve unchanged.
            if (airspeed < 41)
            {
                angleObjectiuMooneyAgulla1 = airspeed * 0.6f;
            }
            else if (airspeed > 40 && airspeed < 101)
            {
                angleObjectiuMooneyAgulla1 = 24 + (airspeed - 40) * 2.4f;
            }
            else if (airspeed > 100 && airspeed < 201)
            {
                angleObjectiuMooneyAgulla1 = 168 + (airspeed - 100) * 1.6f;
            }
            else if (airspeed > 200)
            {
                angleObjectiuMooneyAgulla1 = 330;
            }

            // Same breakpoints and slopes as the curve above; all four copies must change together
            // to keep these faces alike.
            if (airspeed < 41)
            {
                angleObjectiuCessna172Agulla1 = airspeed * 0.6f;
            }
            else if (airspeed > 40 && airspeed < 101)
            {
                angleObjectiuCessna172Agulla1 = 24 + (airspeed - 40) * 2.4f;
            }
            else if (airspeed > 100 && airspeed < 201)
            {
                angleObjectiuCessna172Agulla1 = 168 + (airspeed - 100) * 1.6f;
            }
            else if (airspeed > 200)
            {
                angleObjectiuCessna172Agulla1 = 330;
            }

            if (airspeed < 41)
            {
                angleObjectiuCessna182Agulla1 = airspeed * 0.6f;
            }
            else if (airspeed > 40 && airspeed < 101)
            {
                angleObjectiuCessna182Agulla1 = 24 + (airspeed - 40) * 2.4f;
            }
            else if (airspeed > 100 && airspeed < 201)
            {
                angleObjectiuCessna182Agulla1 = 168 + (airspeed - 100) * 1.6f;
            }
            else if (airspeed > 200)
            {
                angleObjectiuCessna182Agulla1 = 330;
            }

            if (airspeed < 41)
            {
                angleObjectiuGenericAgulla1 = airspeed * 0.6f;
            }
            else if (airspeed > 40 && airspeed < 101)
            {
                angleObjectiuGenericAgulla1 = 24 + (airspeed - 40) * 2.4f;
            }
            else if (airspeed > 100 && airspeed < 201)
            {
                angleObjectiuGenericAgulla1 = 168 + (airspeed - 100) * 1.6f;
            }
            else if (airspeed > 200)
            {
                angleObjectiuGenericAgulla1 = 330;
            }

            // 0.28 per unit to 80 (22.4), then 22.5 plus 1.125 per unit to 240 (202.5), 204 plus
            // 0.725 per unit to 320 (262), 266 plus 0.7 per unit to 400 (322), then 322. Each band
            // starts from its own base, so the angle steps slightly at 80, 240 and 320; 300 gives
            // 204 + 60 × 0.725 = 247.5.
            if (airspeed < 81)
            {
                angleObjectiuGeneric400Agulla1 = airspeed * 0.28f;
            }
            else if (airspeed > 80 && airspeed < 241)
            {
                angleObjectiuGeneric400Agulla1 = 22.5f + (airspeed - 80) * 1.125f;
            }
            else if (airspeed > 240 && airspeed < 321)
            {
                angleObjectiuGeneric400Agulla1 = 204 + (airspeed - 240) * 0.725f;
            }
            else if (airspeed > 320 && airspeed < 401)
            {
                angleObjectiuGeneric400Agulla1 = 266 + (airspeed - 320) * 0.7f;
            }
            else if (airspeed > 399)
            {
                angleObjectiuGeneric400Agulla1 = 322;
            }

            // Same base angles with wider bands: 0.19 per unit to 120 (22.8), 0.75 to 360 (202.5),
            // 0.52 to 480 (266.4), 0.46 to 600 (321.2), then 322. For 200: 22.5 + 80 × 0.75 =
            // 82.5.
            if (airspeed < 121)
            {
                angleObjectiuGeneric600Agulla1 = airspeed * 0.19f;
            }
            else if (airspeed > 120 && airspeed < 361)
            {
                angleObjectiuGeneric600Agulla1 = 22.5f + (airspeed - 120) * 0.75f;
            }
            else if (airspeed > 360 && airspeed < 481)
            {
                angleObjectiuGeneric600Agulla1 = 204 + (airspeed - 360) * 0.52f;
            }
            else if (airspeed > 480 && airspeed < 601)
            {
                angleObjectiuGeneric600Agulla1 = 266 + (airspeed - 480) * 0.46f;
            }
            else if (airspeed > 599)
            {
                angleObjectiuGeneric600Agulla1 = 322;
            }

            // Airspeed of exactly 135, or between 261 and 262 inclusive, matches no branch, and
            // the target keeps its previous value. 40 gives 10, where the second band starts, and
            // 260 gives 165 + 125 * 1.3 = 327.5.
            if (airspeed < 41)
            {
                angleObjectiuBaron58Agulla1 = airspeed * 0.25f;
            }     
            else if (airspeed > 40 && airspeed < 135)
            {
                angleObjectiuBaron58Agulla1 = 10 + (airspeed - 40) * 1.69f;
            }
            else if (airspeed > 135 && airspeed < 261)
            {
                angleObjectiuBaron58Agulla1 = 165 + (airspeed - 135) * 1.3f;
            }
            else if (airspeed > 261)
            {
                angleObjectiuBaron58Agulla1 = 330;
            }

            // 0.5 per unit to 20 (10), 1.83 per unit to 40 (46.6), 2.48 per unit to 159 (341.72),
            // then 345; the inclusive upper bounds leave no gap between bands.
            if (airspeed <= 20)
            {
                angleObjectiuEagletp92 = airspeed * 0.5f;
            }
            else if (airspeed > 20 && airspeed <= 40)
            {
                angleObjectiuEagletp92 = 10 + (airspeed - 20) * 1.83f;
            }
            else if (airspeed > 40 && airspeed <= 159)
            {
                angleObjectiuEagletp92 = 46.6f + (airspeed - 40) * 2.48f;
            }
            else if (airspeed > 159)
            {
                angleObjectiuEagletp92 = 345;
            }

            // 0.2 per unit up to 35 (7 degrees), then 2 degrees per unit counted from 35 and
            // capped at 200, so 100 gives 130, and 200 or more gives 330.
            if (airspeed <= 35)
            {
                angleObjectiuGrob115 = airspeed * 0.2f;
            }
            else
            {
                // The cap writes to the shared airspeed field, so this block must stay after every
                // other curve; test then shows the capped figure.
                if (airspeed > 200) airspeed = 200;
                angleObjectiuGrob115 = (airspeed - 35) * 2;
            }
            easing();
        }
        private static void easing()
        {
            // Each face closes an eighth of its gap per call: a target of 200 from 0 shows 25,
            // then 46.875.
            difMooneyAgulla1 = angleObjectiuMooneyAgulla1 - angleActualMooneyAgulla1;
            angleActualMooneyAgulla1 = angleActualMooneyAgulla1 + difMooneyAgulla1 / 8;

            difCessna172Agulla1 = angleObjectiuCessna172Agulla1 - angleActualCessna172Agulla1;
            angleActualCessna172Agulla1 = angleActualCessna172Agulla1 + difCessna172Agulla1 / 8;

            difCessna182Agulla1 = angleObjectiuCessna182Agulla1 - angleActualCessna182Agulla1;
            angleActualCessna182Agulla1 = angleActualCessna182Agulla1 + difCessna182Agulla1 / 8;

            difGenericAgulla1 = angleObjectiuGenericAgulla1 - angleActualGenericAgulla1;
            angleActualGenericAgulla1 = angleActualGenericAgulla1 + difGenericAgulla1 / 8;

            difGeneric400Agulla1 = angleObjectiuGeneric400Agulla1 - angleActualGeneric400Agulla1;
            angleActualGeneric400Agulla1 = angleActualGeneric400Agulla1 + difGeneric400Agulla1 / 8;

            difGeneric600Agulla1 = angleObjectiuGeneric600Agulla1 - angleActualGeneric600Agulla1;
            angleActualGeneric600Agulla1 = angleActualGeneric600Agulla1 + difGeneric600Agulla1 / 8;

            difBaron58Agulla1 = angleObjectiuBaron58Agulla1 - angleActualBaron58Agulla1;
            angleActualBaron58Agulla1 = angleActualBaron58Agulla1 + difBaron58Agulla1 / 8;

            difEagletp92 = angleObjectiuEagletp92 - angleActualEagletp92;
            angleActualEagletp92 = angleActualEagletp92 + difEagletp92 / 8;

            difGrob115 = angleObjectiuGrob115 - angleActualGrob115;
            angleActualGrob115 = angleActualGrob115 + difGrob115 / 8;

            difKA350Agulla1 = angleObjectiuKA350Agulla1 - angleActualKA350Agulla1;
            angleActualKA350Agulla1 = angleActualKA350Agulla1 + difKA350Agulla1 / 8;

            // Radian copies are refreshed after every step. The KA350 face has none.
            angleActualMooneyAgulla1Rad = MathHelper.ToRadians(angleActualMooneyAgulla1);
            angleActualCessna172Agulla1Rad = MathHelper.ToRadians(angleActualCessna172Agulla1);
            angleActualCessna182Agulla1Rad = MathHelper.ToRadians(angleActualCessna182Agulla1);
            angleActualGenericAgulla1Rad = MathHelper.ToRadians(angleActualGenericAgulla1);
            angleActualGeneric400Agulla1Rad = MathHelper.ToRadians(angleActualGeneric400Agulla1);
            angleActualGeneric600Agulla1Rad = MathHelper.ToRadians(angleActualGeneric600Agulla1);
            angleActualBaron58Agulla1Rad = MathHelper.ToRadians(angleActualBaron58Agulla1);
            angleActualEagletp92Rad = MathHelper.ToRadians(angleActualEagletp92);
            angleActualGrob115Rad = MathHelper.ToRadians(angleActualGrob115);
        }

        public String test()
        {
            // Reports the airspeed after any cap from the last updatePositions, and the shown
            // angle of the Generic600 face.
            return "Airspeed: " + airspeed.ToString() + " - " + angleActualGeneric600Agulla1.ToString() + Environment.NewLine;
        } 
    }
}
