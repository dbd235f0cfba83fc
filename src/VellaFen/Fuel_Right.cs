/*
 * Turns two raw readings into two needle targets and eases the shown angles toward them, all in
 * static fields. updateValues fills fuelRightResult and battResult through PeltaFen.Read. update
 * then sets loaded and runs updatePositions, which uses only the last-read values, so the reads
 * must come first for fresh output.
 */
using System;
using System.Windows.Forms;

namespace SolvoRio.Models.VellaFen
{
	/// <summary>
	/// Descripción breve de Fuel_Right.
	/// </summary>
	public class Fuel_Right
	{
		public static bool updated = false;

		private static int fuelRightOffset = 2964;
		private static int fuelRightResult = 0;
        private static int battOffset = 10268;
        private static int battResult = 0;
        private static double fuelRightAgulla = 0;
        private static bool batt = true;
		private static float angleObjectiuFuelRight = 0;
		public static float angleActualFuelRight = 0;
		private static float difFuelRight = 0;
		
		public static bool loaded = false;

        private static float angleObjectiuFuelKingAirRight = 0;
		public static float angleActualFuelKingAirRight = 0;

		public static void updateValues() {
			PeltaFen.Read(fuelRightOffset, ref fuelRightResult);
            PeltaFen.Read(battOffset, ref battResult);
		}

		public static void update(){
			loaded = true;
			updatePositions();
		}

		public static void updatePositions(){
            // Any non-zero battery reading counts as on.
            batt = Convert.ToBoolean(battResult);
            if (batt)
            {
                // Example: a reading of 8388608 gives 100 * 0.73 + 3 = 76, the top clamp, and 0
                // gives 3.
                fuelRightAgulla = ((fuelRightResult / 83886.08) * 0.73) + 3;
                if (fuelRightAgulla < 3) fuelRightAgulla = 3;
                else if (fuelRightAgulla > 76) fuelRightAgulla = 76;
            }
            else if (!batt) fuelRightAgulla = 0;

            angleObjectiuFuelRight = (float)fuelRightAgulla;
            // This ignores the battery state. For example, 0 gives -105 and 8388608 (128 * 65536)
            // gives 90.
            angleObjectiuFuelKingAirRight = ((float)fuelRightResult / 128 / 65536) * 195 - 105;
			easing();

        }

		private static void easing(){
			//FUEL RIGHT
			difFuelRight = angleObjectiuFuelRight - angleActualFuelRight;
			// Each call closes one eighth of the gap, so after eight calls about 66 percent of a
			// step change is shown.
			angleActualFuelRight = angleActualFuelRight + (difFuelRight / 8);

            difFuelRight = angleObjectiuFuelKingAirRight - angleActualFuelKingAirRight;
            angleActualFuelKingAirRight = angleActualFuelKingAirRight + (difFuelRight / 8);
        }

		public string test (){
			string text = "Fuel_Right: " + fuelRightAgulla + " - " + angleActualFuelRight + System.Environment.NewLine;
			return text;
		}
	}
}
