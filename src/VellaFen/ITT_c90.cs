/*
 * Turns two temperature readings into needle angles with a floor of 117 and eases the public
 * angles toward them. The fields are protected, so subclasses share the same static state.
 * updateValues reads the values, and update sets loaded and runs updatePositions, which ends in
 * easing.
 */
using System.Windows.Forms;

namespace SolvoRio.Models.VellaFen
{
	/// <summary>
	/// Descripción breve de ITT.
	/// </summary>
	public class ITT_c90
	{
		public static bool updated = false;

		protected static int ittOffset1 = 0x2038;
		protected static double ittResult1 = 0;
		protected static int ittOffset2 = 0x2138;
		protected static double ittResult2 = 0;

		protected static double ittResult1Deg = 0;
		protected static double ittResult2Deg = 0;

		protected static double angleObjectiuAgulla1 = 0;
		public static double angleActualAgulla1 = 0;
		protected static double angleObjectiuAgulla2 = 0;
		public static double angleActualAgulla2 = 0;
		public static double difAgulla = 0;

		public static bool loaded = false;

		public static void updateValues() {
			PeltaFen.Read(ittOffset1, ref ittResult1);
			PeltaFen.Read(ittOffset2, ref ittResult2);
		}

		public static void update(){
			loaded = true;
			updatePositions();
		}

		public static void updatePositions(){
			// Example: a reading of 1358.67 gives 900 / 1.8 - 103.5 = 396.5. The next step turns
			// that into 396.5 * 0.275 + 103.5 ≈ 212.54.
			ittResult1Deg = ((ittResult1 - 458.67) / 1.8f) - 103.5;
			ittResult2Deg = ((ittResult2 - 458.67) / 1.8f) - 103.5;

			angleObjectiuAgulla1 = (ittResult1Deg * 0.275f) + 103.5;
			angleObjectiuAgulla2 = (ittResult2Deg * 0.275f) + 103.5;

			if (angleObjectiuAgulla1 < 117) angleObjectiuAgulla1 = 117;
			if (angleObjectiuAgulla2 < 117) angleObjectiuAgulla2 = 117;

			easing();

		}

		protected static void easing(){
			// Both needles share difAgulla, so after a call it holds the second needle's gap.
			difAgulla = angleObjectiuAgulla1 - angleActualAgulla1;
			angleActualAgulla1 = angleActualAgulla1 + (difAgulla / 8);

			difAgulla = angleObjectiuAgulla2 - angleActualAgulla2;
			angleActualAgulla2 = angleActualAgulla2 + (difAgulla / 8);
		}

		public string test (){
			string text = "";
			return text;
		}
	}
}
