/*
 * Converts one temperature reading into two gauge angles and eases each one eighth of the way
 * toward its target per update. The first needle depends on a battery reading and drops to 0 when
 * that reading is zero; the second uses a piecewise scale and ignores the battery. updateValues
 * only stores raw values, and update recomputes from the latest stored ones.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class CHT
    {
        #region VARIABLES
        public static bool updated = false;

        #region LECTURES
        private static int chtOffset = 0x8E8;
        private static Double chtResult = 0;

        private static int battOffset = 0x281C;
        private static int battResult = 0;
        #endregion

        private static Double chtAgulla = 0;

        private static bool batt = true;

        public static float angleObjectiuCht = 0;
        public static float angleActualCht = 0;

        public static float angleObjectiuChtGrob115 = 0;
        public static float angleActualChtGrob115 = 0;

        public static float difCht = 0;

        public static bool loaded = false;
        #endregion
        #region ACTUALITZAR VALORS
            
        public static void updateValues()
        {
            PeltaFen.Read(chtOffset, ref chtResult);
            PeltaFen.Read(battOffset, ref battResult);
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

            // Convert.ToBoolean treats any non-zero integer as true, so only a reading of 0 parks
            // the first needle at 0.
            batt = Convert.ToBoolean(battResult);

            if (batt)
            {
                // (chtResult - 250) / 3.2, clamped to 0..80: 410 gives 50, anything up to 250
                // gives 0, and 506 or more gives 80.
                chtAgulla = (chtResult - 250) / 3.2;

                if (chtAgulla < 0)
                {
                    chtAgulla = 0;
                }
                else if (chtAgulla > 80)
                {
                    chtAgulla = 80;
                }
            }
            else if (!batt)
            {
                chtAgulla = 0;
            }
            angleObjectiuCht = (float)chtAgulla;


            ////////////// GROB 115
            angleObjectiuChtGrob115 = (float)((chtResult - 32) / 1.8f);
            // The raw value goes through (x - 32) / 1.8, the Fahrenheit-to-Celsius formula, and is
            // then mapped piecewise onto 0..80. Below 50 it scales at 0.4 per degree (0..20),
            // 50..150 at 0.2 (20..40), 150..200 at 0.4 (40..60) and 200..300 at 0.2 (60..80). A
            // raw 392 gives 200 and lands at about 60. Results below 0 stay negative.
            if (angleObjectiuChtGrob115 < 50)
            {
                angleObjectiuChtGrob115 = angleObjectiuChtGrob115 * 0.4f;
            }
            else if (angleObjectiuChtGrob115 >= 50 & angleObjectiuChtGrob115 < 150)
            {
                angleObjectiuChtGrob115 = 20 + ((angleObjectiuChtGrob115 - 50) * 0.2f);
            }
            else if (angleObjectiuChtGrob115 >= 150 & angleObjectiuChtGrob115 <= 200)
            {
                angleObjectiuChtGrob115 = 40 + ((angleObjectiuChtGrob115 - 150) * 0.4f);
            }
            else if (angleObjectiuChtGrob115 >= 200 & angleObjectiuChtGrob115 <= 300)
            {
                angleObjectiuChtGrob115 = 60 + ((angleObjectiuChtGrob115 - 200) * 0.2f);
            }
            else if (angleObjectiuChtGrob115 > 300)
            {
                angleObjectiuChtGrob115 = 80;
            }


            easing();
        }
        #endregion

        #region EASING
        private static void easing()
        {
            //easing CHT
            difCht = angleObjectiuCht - angleActualCht;
            angleActualCht = angleActualCht + (difCht / 8);


            //easing Grob 115
            difCht = angleObjectiuChtGrob115 - angleActualChtGrob115;
            // difCht is shared by both gauges, so after this call it holds the second gauge's gap.
            angleActualChtGrob115 = angleActualChtGrob115 + (difCht / 8);
        }
        #endregion

        #region TEST
        public string test()
        {
            return "CHT: " + chtAgulla.ToString() + " - " + angleActualCht.ToString() + Environment.NewLine;
        }
        #endregion
    }
}
