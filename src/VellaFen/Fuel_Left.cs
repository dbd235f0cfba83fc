/*
 * Left-tank counterpart that reads fuel and battery values and eases two angles, a standard needle
 * and a King Air needle, by one eighth of the gap per call. The King Air target is computed after
 * the battery check from the fuel value alone.
 */
using System;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;

namespace SolvoRio.Models.VellaFen
{
    public class Fuel_Left
    {
        #region Offsets
        public static Boolean updated = false;

        // Combustible esquerre
        private static int fuelLeftOffset = 2940;
        private static int fuelLeftResult = 0;
        // Bateria enceses
        private static int battOffset = 10268;
        private static int battResult = 0;
        #endregion

        #region Posicions agulles
        private static Double fuelLeftAgulla = 0.0;
        private static Boolean batt = true;

        //Esquerre
        private static float angleObjectiuFuelLeft = 0.0f;
        public static float angleActualFuelLeft = 0.0f;
        private static float angleObjectiuFuelKingAirLeft = 0.0f;
        public static float angleActualFuelKingAirLeft = 0.0f;
        private static float difFuelLeft = 0.0f;
        #endregion

        public static bool loaded = false;


        public static void updateValues()
        {
            PeltaFen.Read(fuelLeftOffset, ref fuelLeftResult);
            PeltaFen.Read(battOffset, ref battResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        public static void updatePositions()
        {
            // Agulla combustible
            batt = Convert.ToBoolean(battResult);
            // Any nonzero battery value counts as on; off sets the standard target to 0.
            if (batt)
            {
                // Example: 4194304 gives 50 × 0.73 + 3 = 39.5; the result is clamped to [3, 76].
                fuelLeftAgulla = (fuelLeftResult / 83886.08)*0.73 + 3;
                if (fuelLeftAgulla < 3)
                {
                    fuelLeftAgulla = 3;
                }
                else if (fuelLeftAgulla > 76)
                {
                    fuelLeftAgulla = 76;

                }
            }
            else if (!batt)
            {
                fuelLeftAgulla = 0 ;
                angleObjectiuFuelKingAirLeft = 0;
            }

            angleObjectiuFuelLeft = (float)fuelLeftAgulla;

            // Divides by 128 × 65536 = 8388608, then maps 0 to -105 and 8388608 to 90; 4194304
            // gives -7.5.
            angleObjectiuFuelKingAirLeft = (fuelLeftResult / 128f / 65536f) * 195f - 105f;


            easing();
        }
        

        private static void easing()
        {
            difFuelLeft = angleObjectiuFuelLeft - angleActualFuelLeft;
            angleActualFuelLeft += difFuelLeft / 8;
            difFuelLeft = angleObjectiuFuelKingAirLeft - angleActualFuelKingAirLeft;
            angleActualFuelKingAirLeft += difFuelLeft / 8;

        }

        public String test()
        {
            // Joins the raw target and the eased standard angle into one line.
            return "FUEL_LEFT: " + fuelLeftAgulla.ToString()  + " - " + angleActualFuelLeft.ToString() + " - " + Environment.NewLine;
        }
    }
}
