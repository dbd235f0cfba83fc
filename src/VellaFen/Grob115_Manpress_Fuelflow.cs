/*
 * Turns two double readings into a manifold-pressure needle angle and a fuel-flow needle angle,
 * then eases the public shown angles toward them. updateValues reads into static fields through
 * PeltaFen.Read. update sets loaded and calls updatePositions, which works out targets from those
 * fields and ends with easing.
 */
using System;
using System.Windows.Forms;

namespace SolvoRio.Models.VellaFen
{
	/// <summary>
	/// Descripción breve de Grob115_Manpress_Fuelflow.
	/// </summary>
	public class Grob115_Manpress_Fuelflow
	{
		public static bool updated = false;

		private static int manifoldPressOffset = 0x37E8;
        private static double manifoldPressResult = 0;
        private static int fuelFlowOffset = 0x918;
        private static double fuelFlowResult = 0;

        private static double manifoldPressAgulla = 0;
        private static double manifoldPressAgullac182 = 0;
        private static double fuelFlowAgulla = 0;
        private static double fuelFlowAgulla2 = 0;
        private static float angleObjectiuManifoldPress = 0;
        public static float angleActualManifoldPress = 0;
        private static float difManifoldPress = 0;
        private static float angleObjectiufuelFlow = 0;
        public static float angleActualfuelFlow = 0;
        private static float diffuelFlow= 0;
        private static float angleObjectiufuelFlow2 = 0;
        public static float angleActualfuelFlow2 = 0;
        private static float diffuelFlow2 = 0;


        private static float angleObjectiuManifoldPressc182 = 0;
        public static float angleActualManifoldPressc182 = 0;
        private static float difManifoldPressc182 = 0;


        private static int engineCombustionOffset = 2196;
        private static short engineCombustionResult=0;

        public static bool loaded = false;

		public static void updateValues() {
            PeltaFen.Read(manifoldPressOffset, ref manifoldPressResult);
            PeltaFen.Read(fuelFlowOffset, ref fuelFlowResult);
            PeltaFen.Read(engineCombustionOffset, ref engineCombustionResult);
		}

		public static void update(){
			loaded = true;
			updatePositions();
		}

		public static void updatePositions(){

            // Example: a reading of 1414.524 gives 20, then (20 - 10) * 6 = 60. The 170 clamp is
            // reached when the first division gives about 38.33.
            manifoldPressAgulla = manifoldPressResult / 70.7262;
            manifoldPressAgulla = (manifoldPressAgulla - 10) * 6;

            if (manifoldPressAgulla > 170) manifoldPressAgulla = 170;
            else if (manifoldPressAgulla < 0) manifoldPressAgulla = 0;

            // This rescales fuelFlowResult in place, so updatePositions expects updateValues to
            // have refreshed it since the last call. A second call with no read in between scales
            // it again.
            fuelFlowResult = fuelFlowResult / 7936.64013671875 * 10000;
            
            // Two slopes: 2/3 of a degree per unit from 15 to 60, giving 0 to 30, then 1.75 per
            // unit above 60 with no upper clamp; e.g. 100 gives 100.
            if (fuelFlowResult < 60)
            {
                // Readings below 15 clamp to 0. The two pieces meet at 30 when the value is 60.
                fuelFlowAgulla = (fuelFlowResult - 15) / 1.5;
                if (fuelFlowAgulla < 0) fuelFlowAgulla = 0;
            }
            else
            {
                fuelFlowAgulla = (fuelFlowResult - 60) * 1.75 + 30;
            }


            angleObjectiuManifoldPress = (float)manifoldPressAgulla;
            angleObjectiufuelFlow = (float)fuelFlowAgulla;
			easing();

        }

		/// <summary>
		/// The fuel-flow angle moves one sixteenth of its gap per call, half the speed of the
		/// manifold needle at one eighth.
		/// </summary>
		private static void easing(){
			difManifoldPress = angleObjectiuManifoldPress - angleActualManifoldPress;
			angleActualManifoldPress = angleActualManifoldPress + (difManifoldPress / 8);

			diffuelFlow = angleObjectiufuelFlow- angleActualfuelFlow;
			angleActualfuelFlow = angleActualfuelFlow + (diffuelFlow / 16);
        }

		public string test (){
            // Shows the unsmoothed and eased values side by side.
            string text = "MANFUEL PRESS: " + manifoldPressAgulla + " - " + angleActualManifoldPress + " - " + fuelFlowAgulla + "-" + angleActualfuelFlow + System.Environment.NewLine;
			return text;
		}
	}
}
