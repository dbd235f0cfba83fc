/*
 * Reads the EGT, two fuel-flow values, the battery, altimeter and mixture values, and eases an EGT
 * needle, a single fuel-flow needle and two Baron fuel-flow needles; update always recomputes.
 * updatePositions picks the targets, including an extra EGT amount chosen from the altimeter and
 * mixture bands. easing then moves each value. The extra EGT moves at most 0.5 per call, the pump
 * offset by 1/128 of its gap, and the single fuel-flow needle by 1/32. The Baron needles move at a
 * fixed 0.25 per call while more than 15 away.
 */
using System;
using System.Linq;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;

namespace SolvoRio.Models.VellaFen
{
    /// <summary>
    /// EGT and fuel-flow needles. When PeltaFen.enganys is set, it adds a boost-pump fuel-flow offset
    /// and a mixture- and altitude-dependent EGT rise with a slow oscillation.
    /// </summary>
    public class Egt_FuelFlow
    {
        #region Offsets
        public static Boolean updated = false;
        private static int egtOffset = 15216;
        private static Double egtResult = 0;
        private static int fuelFlowOffset = 2328;
        private static Double fuelFlowResult = 0;
        private static int fuelFlowOffset2 = 2480;
        private static Double fuelFlowResult2 = 0;
        private static int battOffset = 10268;
        private static int battResult = 0;

        /// <summary>
        /// Compared against 1000 to enable the extra EGT amount.
        /// </summary>
        private static int altimeterOffset = 13092;
        private static int altimeterResult = 0;

        private static int mixtureOffset = 2192;
        private static Int16 mixtureResult = 0;
        #endregion

        #region Posicions agulles
        private static Double egtAgulla = 0.0;
        private static Double fuelFlowAgulla = 0.0;
        private static Double fuelFlowAgullaBaron1 = 0.0;
        private static Double fuelFlowAgullaBaron2 = 0.0;
        private static Boolean batt = true;
        //motor 0
        private static float angleObjectiuEgt = 0.0f;
        public static float angleActualEgt = 0.0f;
        private static float difEgt = 0.0f;
        private static float angleObjectiuFuelFlow = 0.0f;
        public static float angleActualFuelFlow = 0.0f;
        private static float angleObjectiuFuelFlowBaron1 = 0.0f;
        public static float angleActualFuelFlowBaron1 = 0.0f;
        private static float angleObjectiuFuelFlowBaron2 = 0.0f;
        public static float angleActualFuelFlowBaron2 = 0.0f;
        private static float difFuelFlow = 0.0f;


        /// <summary>
        /// Pump offset target and eased value; the target is 1.8 only when enganys is set and the
        /// boost-pump annunciator is on.
        /// </summary>
        private static float incrementPumpObjectiu = 0.0f;
        private static float incrementPumpActual = 0.0f;
        private static float incrementEgtObjectiu = 0.0f;
        private static float incrementEgtActual = 0.0f;
        /// <summary>
        /// Oscillation target: it starts at -7, then easing switches it between -10 and 0.
        /// </summary>
        private static float oscilacioEgtObjectiu = -7.0f;
        private static float oscilacioEgtActual = 0.0f;
        private static Boolean oscilacioEgtFlag = true;


        #endregion

        public static Boolean loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(egtOffset, ref egtResult);
            PeltaFen.Read(fuelFlowOffset, ref fuelFlowResult);
            PeltaFen.Read(fuelFlowOffset2, ref fuelFlowResult2);

            PeltaFen.Read(battOffset, ref battResult);
            PeltaFen.Read(altimeterOffset, ref altimeterResult);
            PeltaFen.Read(mixtureOffset, ref mixtureResult);

        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        private static void updatePositions()
        {

            incrementPumpObjectiu = (PeltaFen.enganys && Anunciator.BoostPump == Anunciator.Estats.on) ? (float)(1.8) : 0;

            // Incrementem temperatura segons gràfiques

            if (altimeterResult >= 1000)
            {
                // Bands at an altimeter value of 1000 and above. Mixture strictly between 8800 and
                // 11000 adds 1000, from 11000 up to 13999 adds 400, and anything else adds 0.
                // Example: mixture 10000 with altimeter 2000 gives 1000.
                if (mixtureResult > 8800 && mixtureResult < 11000)
                {
                    incrementEgtObjectiu = 1000;
                    // The oscillation runs only once the eased increment has reached 980.
                    oscilacioEgtFlag = incrementEgtActual >= 1000-20 ? true : false;
                }
                else if (mixtureResult >= 11000 && mixtureResult < 14000)
                {
                    incrementEgtObjectiu = 400;
                    oscilacioEgtFlag = false;
                }
                else 
                {
                    incrementEgtObjectiu = 0;
                    oscilacioEgtFlag = false;
                }

            }
            else 
            {
                incrementEgtObjectiu = 0;
                oscilacioEgtFlag = false;
            }
            

            // Uses the eased increment, not its target. Example: 1000 plus an increment of 1000
            // gives 2000 / -45 ≈ -44.4; the result is clamped to [-91, 0].
            egtAgulla = (egtResult + incrementEgtActual) / -45;
            if (egtAgulla > 0)
            {
                egtAgulla = 0;
            }
            else if (egtAgulla < -91)
            {
                egtAgulla = -91;
            }

            batt = Convert.ToBoolean(battResult);
            if (batt)
            {

                // Two slopes meeting at 5 → 7: up to 5 the value is multiplied by 1.4, above it
                // becomes (x - 5) × 5.5 + 7. Example: 57.6 gives 10, and with no pump offset that
                // becomes 34.5, within the [0, 93] clamp.
                fuelFlowAgulla = fuelFlowResult / 5.76 + incrementPumpActual;
                if (fuelFlowAgulla <= 5)
                {
                    fuelFlowAgulla *= 1.4;
                }
                else if (fuelFlowAgulla > 5)
                {
                    fuelFlowAgulla = ((fuelFlowAgulla - 5) * 5.5) + 7;
                }
                if (fuelFlowAgulla < 0)
                {
                    fuelFlowAgulla = 0;
                }
                else if (fuelFlowAgulla > 93)
                {
                    fuelFlowAgulla = 93;
                }
                // Linear Baron scale with no pump offset and no clamp: 57.6 gives 10 × 8.6 - 20 =
                // 66.
                fuelFlowAgullaBaron1 = fuelFlowResult / 5.76 * 8.6-20;
                fuelFlowAgullaBaron2 = fuelFlowResult2 / 5.76 * 8.6 - 20;
            }
            else if (!batt)
            {
                // With the battery off only the single needle and the pump target reset; the Baron
                // targets keep their last values.
                fuelFlowAgulla = 0;
                incrementPumpObjectiu = 0;
            }
            angleObjectiuFuelFlow = (float)fuelFlowAgulla;
            angleObjectiuEgt = (float)egtAgulla;
            angleObjectiuFuelFlowBaron1 = (float)fuelFlowAgullaBaron1;
            angleObjectiuFuelFlowBaron2 = (float)fuelFlowAgullaBaron2;


            easing();
        }

        private static void easing()
        {
            if (PeltaFen.enganys)
            {
                if (oscilacioEgtFlag)
                {
                    // Eases 1/96 toward the target, then picks the next one: 0 when at or below
                    // -9.5, -10 otherwise. From rest the first step is toward -7, about -0.073.
                    oscilacioEgtActual += ((oscilacioEgtObjectiu - oscilacioEgtActual) / 96);
                    if (oscilacioEgtActual <= (-1 * 10 + 0.5))
                    {
                        oscilacioEgtObjectiu = 0;
                    }
                    else
                    {
                        oscilacioEgtObjectiu = -1*10;
                    }
                }
                else
                {
                    // Outside the oscillation band the value drops to 0 at once, without easing.
                    oscilacioEgtActual = 0;
                }


                if (incrementEgtObjectiu == 0)
                {
                    // Each step is 1/128 of the gap, limited to 0.5 per call, so falling from 1000
                    // moves at -0.5 per call until the gap is under 64.
                    incrementEgtActual += (float)Math.Max((incrementEgtObjectiu - incrementEgtActual) / 128, -0.5);
                }
                else
                {
                    if ((incrementEgtObjectiu - incrementEgtActual) > 0)
                    {
                        incrementEgtActual += (float)Math.Min((incrementEgtObjectiu - incrementEgtActual) / 128, 0.5);
                    }
                    else
                    {
                        incrementEgtActual += (float)Math.Max((incrementEgtObjectiu - incrementEgtActual) / 128, -0.5);
                    }
                }
                // Added to the increment itself, so negative oscillation accumulates. Once the
                // increment falls below 980, the next updatePositions clears the flag and the
                // oscillation resets to 0, after which the increment climbs back.
                incrementEgtActual += oscilacioEgtActual;
            }



            // Eased on every call, whether or not enganys is set.
            incrementPumpActual += (incrementPumpObjectiu - incrementPumpActual) / 128;

            difEgt = angleObjectiuEgt - angleActualEgt;
            angleActualEgt += difEgt / 8;
            //motor 0
            difFuelFlow = angleObjectiuFuelFlow - angleActualFuelFlow;
            angleActualFuelFlow += difFuelFlow / 32;
            //BARON
            difFuelFlow = angleObjectiuFuelFlowBaron1 - angleActualFuelFlowBaron1;
            // Within 15 of target the needle closes 1/32 of the gap; farther away it moves 0.25
            // per call. Example: a gap of 60 takes 180 calls to come within 15.
            if (Math.Abs(difFuelFlow) < 15) {
                angleActualFuelFlowBaron1 += difFuelFlow / 32;
            }
            else
            {
                angleActualFuelFlowBaron1 += difFuelFlow > 0 ? 0.25f : -0.25f; ;
            }
            difFuelFlow = angleObjectiuFuelFlowBaron2 - angleActualFuelFlowBaron2;
            if (Math.Abs(difFuelFlow) < 15)
            {
                angleActualFuelFlowBaron2 += difFuelFlow / 32;
            }
            else
            {
                angleActualFuelFlowBaron2 += difFuelFlow > 0 ? 0.25f : -0.25f; ;
            }

        }

        public String test()
        {
            // Joins the raw and eased EGT and fuel-flow values into one line.
            return "EGT_FuelFlow: " + egtAgulla.ToString() + " - " + angleActualEgt.ToString() + fuelFlowAgulla.ToString() + " - " + angleActualFuelFlow.ToString() + Environment.NewLine;
        }
    }
}
