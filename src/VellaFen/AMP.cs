/*
 * Turns two raw readings into eased needle angles for an ammeter and a voltmeter. updateValues
 * fills ampResult and volts_Result through PeltaFen.Read. update marks the gauge loaded and calls
 * updatePositions, which maps the readings to target angles and lets easing move the public
 * angleActual fields toward them. Readings change only when updateValues runs, so update calls in
 * between keep gliding toward the same targets.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class AMP
    {

        private static int ampOffset = 0x282C;
        private static double ampResult = 0;

        private static int volts_Offset = 0x5700;
        private static double volts_Result = 0;

        private static int alternatorOffset = 0x3101;
        private static byte alternatorResult = 0;

        public static bool updated = false;
        private static double ampAgulla = 0;

        private static float angleObjectiuAmp = 0;
        public static float angleActualAmp = 0;
        private static float difAmp = 0;

        private static float angleObjectiuVolts = 0;
        public static float angleActualVolts = 0;
        private static float difVolts = 0;

        public static float volts = 0;

        public static bool loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(ampOffset, ref ampResult); 
            PeltaFen.Read(volts_Offset, ref volts_Result);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            ampAgulla = ampResult;
            if (ampResult > 40) ampResult = 40;
            if (ampResult < -40) ampResult = -40;

            // The needle target equals the reading in degrees, limited to ±46, so a reading of 60
            // aims at 46.
            if (ampAgulla > 46)
            {
                ampAgulla = 46;
            }
            else if (ampAgulla < -46)
            {
                ampAgulla = -46;
            }

            angleObjectiuAmp = (float)ampAgulla;

            if (volts_Result < 12) volts_Result = 12;
            if (volts_Result > 40) volts_Result = 40;
            // Two linear pieces: 12 to 24 volts cover about 40 degrees at 3.33 per volt, then 2.2
            // per volt above 24, so 28 volts gives 40 + 8.8 = 48.8 and the 40-volt limit gives
            // 75.2.
            if (volts_Result > 24)
            {
                angleObjectiuVolts = (float)(40 + ((volts_Result - 24) * 2.2f));
            }
            else
            {
                angleObjectiuVolts = (float)((volts_Result - 12) * 3.33);
            }
            easing();
        }

        private static void easing()
        {
            // Each call closes one eighth of the remaining gap, so from 0 toward 40 the needle
            // shows 5, then 9.375, and settles over repeated calls.
            difAmp = angleObjectiuAmp - angleActualAmp;
            angleActualAmp = angleActualAmp + (difAmp / 8);

            difAmp = angleObjectiuVolts - angleActualVolts;
            angleActualVolts = angleActualVolts + (difAmp / 8);
        }
        public string test()
        {
            return "Amp: " + ampAgulla.ToString() + " - " + angleActualAmp.ToString() + Environment.NewLine;
        }
    }
}
