/*
 * Reads left and right fuel values and a battery value, and eases four angles: a left needle that
 * falls from 360 as fuel rises, a right needle that rises from 0, and two Grob115 angles on a
 * two-slope scale. update always recomputes, and every angle closes one eighth of its gap per
 * call.
 */
using System;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;

namespace SolvoRio.Models.VellaFen
{
    public class Fuel
    {
        #region Offsets
        public static Boolean updated = false;

        // Combustible esquerre
        private static int fuelLeftOffset = 2940;
        /// <summary>
        /// Read as an int and divided by 83886.08 in updatePositions.
        /// </summary>
        private static int fuelLeftResult = 0;
        // Combustible dret
        private static int fuelRightOffset = 2964;
        private static int fuelRightResult = 0;

        // Bateria enceses
        private static int battOffset = 10268;
        private static int battResult = 0;
        #endregion

        #region Posicions agulles
        private static Double fuelLeftAgulla = 0.0;
        private static Double fuelRightAgulla = 0.0;
        private static Boolean batt = true;

        //Esquerre
        private static float angleObjectiuFuelLeft = 0.0f;
        public static float angleActualFuelLeft = 0.0f;
        private static float difFuelLeft = 0.0f;

        private static float angleObjectiuFuelRight = 0.0f;
        public static float angleActualFuelRight = 0.0f;

        private static float angleObjectiuGrob115FuelLeft = 0.0f;
        public static float angleActualGrob115FuelLeft = 0.0f;

        private static float angleObjectiuGrob115FuelRight = 0.0f;
        public static float angleActualGrob115FuelRight = 0.0f;

        //Dret
        
        private static float difFuelRight = 0.0f;
        #endregion

        public static bool loaded = false;


        public static void updateValues()
        {
            PeltaFen.Read(fuelLeftOffset, ref fuelLeftResult);
            PeltaFen.Read(fuelRightOffset, ref fuelRightResult);

            PeltaFen.Read(battOffset, ref battResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        /// <summary>
        /// Scratch value for the Grob115 scale, reused for each side.
        /// </summary>
        private static float aux = 0;
        private static void updatePositions()
        {
            batt = true;
            // Agulla combustible
            if (batt)
            {
                // Combustible esquerra
                fuelLeftAgulla = 360 - ((fuelLeftResult / 83886.08) * 0.93);
                // The raw reading is divided by 83886.08 first, so 4194304 gives 50. The left
                // needle is then 360 - 50 × 0.93 = 313.5, clamped to [268, 360].
                if (fuelLeftAgulla < 268)
                {
                    fuelLeftAgulla = 268;
                }
                else if (fuelLeftAgulla > 360)
                {
                    fuelLeftAgulla = 360;

                }
                // Combustible dret
                fuelRightAgulla = (fuelRightResult / 83886.08) * 0.93;
                // The right side uses the same scale upward: 50 gives 46.5, clamped to [0, 92].
                if (fuelRightAgulla > 92)
                {
                    fuelRightAgulla = 92;
                }
                else if (fuelRightAgulla < 0)
                {
                    fuelRightAgulla = 0;

                }
            }
            else if (!batt)
            {
                fuelLeftAgulla = 360;
                fuelRightAgulla = 0;
            }

            angleObjectiuFuelLeft = (float)fuelLeftAgulla;
            angleObjectiuFuelRight = (float)fuelRightAgulla;

            // Example: raw 40 gives aux 42.5, below 46, so the angle is 42.5 × 1.13 ≈ 48.0. Raw 50
            // gives 52.5, then 55, then (55 - 46) × 0.48 + 51.98 = 56.3.
            aux = (float)(fuelLeftResult / 83886.08) + 2.5f; // + 8 gal reserva -> nonius 3
            if (aux < 46)
            {
                angleObjectiuGrob115FuelLeft = (float)(aux*1.13);
            }
            else {
                aux += 2.5f; // third nonius 
                angleObjectiuGrob115FuelLeft = (float)((aux - 46) * 0.48 + 51.98);
            }

            // Both sides add 2.5 before the split, and again above 46.
            aux = (float)(fuelRightResult / 83886.08) + 2.5f; // + 8 gal reserva -> nonius 3
            if (aux < 46)
            {
                angleObjectiuGrob115FuelRight = (float)(aux * 1.13);
            }
            else
            {
                aux += 2.5f; // third nonius 
                angleObjectiuGrob115FuelRight = (float)((aux - 46) * 0.48 + 51.98);
            }

            angleObjectiuFuelLeft = (float)fuelLeftAgulla;
            angleObjectiuFuelRight = (float)fuelRightAgulla;


            easing();
        }

        private static void easing()
        {
            // A target of exactly 0 with the needle above 0 is treated as 360, so the needle
            // climbs toward 360 instead of swinging back down.
            if (angleActualFuelLeft > 0 & angleObjectiuFuelLeft == 0)
            { 
                difFuelLeft = 360 - angleActualFuelLeft;
            }
            else
            {
                difFuelLeft = angleObjectiuFuelLeft - angleActualFuelLeft;
            }

            angleActualFuelLeft += difFuelLeft / 8;
            
            difFuelRight = angleObjectiuFuelRight - angleActualFuelRight;
            angleActualFuelRight += difFuelRight / 8;

            difFuelLeft = angleObjectiuGrob115FuelLeft - angleActualGrob115FuelLeft;
                angleActualGrob115FuelLeft += difFuelLeft / 8;
            
            difFuelRight = angleObjectiuGrob115FuelRight - angleActualGrob115FuelRight;
            angleActualGrob115FuelRight += difFuelRight / 8;
            
        }

        public String test()
        {
            // Joins the raw left target and both eased needle angles into one line.
            return "FUEL: " + fuelLeftAgulla.ToString()  + " - " + angleActualFuelLeft.ToString() + " - " + angleActualFuelRight.ToString() + Environment.NewLine;
        }
    }
}
