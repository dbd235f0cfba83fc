/*
 * Works out two eased dial angles. The compass card target is 360 minus the heading reading. The
 * indicator target adds the scaled second reading to it and wraps into 0 to 360. updateValues
 * reads both through PeltaFen.Read, and update sets loaded and calls updatePositions, which sets
 * the targets and then easing. Callers read the public angleActual fields.
 */
using System;
using System.Windows.Forms;

namespace SolvoRio.Models.VellaFen
{
	/// <summary>
	/// Descripción breve de Brujola.
	/// </summary>
	public class Heading
	{
		public static bool updated = false;

		private static int headingBrujolaOffset = 0x2B00;
		private static double headingBrujolaResult = 0;
		private static int headingIndicatorOffset = 0x7CC;
		/// <summary>
		/// Read as unsigned, so the added offset spans 0 to about 360.44 (65535 * 0.0055).
		/// </summary>
		private static ushort headingIndicatorResult = 0;

		private static double headingBrujola = 0;
		private static short headingIndicator = 0;

		private static float angleObjectiuHeadingBrujola = 0;
		public static float angleActualHeadingBrujola = 0;
		private static float difHeadingBrujola = 0;
		private static float angleActualHeadingBrujola_temp = 0;

		private static float angleObjectiuHeadingIndicator = 0;
		public static float angleActualHeadingIndicator = 0;
		private static float difHeadingIndicator = 0;
		private static float angleActualHeadingIndicator_temp = 0;

		public static bool loaded = false;

		public static void updateValues() {
			PeltaFen.Read(headingBrujolaOffset, ref headingBrujolaResult);
			PeltaFen.Read(headingIndicatorOffset, ref headingIndicatorResult);
		}

		public static void update(){
			loaded = true;
			updatePositions();
		}

		public static void updatePositions(){
			//heading
			angleObjectiuHeadingBrujola = (float)(360 - headingBrujolaResult);

			//indicador heading
			angleObjectiuHeadingIndicator = angleObjectiuHeadingBrujola + (float)(headingIndicatorResult * 0.0055);

			// Example: a card target of 300 plus 16384 * 0.0055 = 90.11 gives 390.11, wrapped once
			// to 30.11. Only one wrap is applied.
			if (angleObjectiuHeadingIndicator > 360) angleObjectiuHeadingIndicator -= 360;
			else if (angleObjectiuHeadingIndicator < 0) angleObjectiuHeadingIndicator = 360 + angleObjectiuHeadingIndicator;

			easing();

		}

		/// <summary>
		/// Both dials close one eighth of the gap per call, the short way across 0/360. An actual
		/// above 320 with a target below 20 steps up through 360. An actual below 80 with a target
		/// above 320 steps down through 0. Otherwise the plain difference is used.
		/// </summary>
		private static void easing(){
			//brujola
			if (angleActualHeadingBrujola > 320 & angleActualHeadingBrujola <= 360 & (angleObjectiuHeadingBrujola >= 0 & angleObjectiuHeadingBrujola < 20)) {
				// Example: actual 350 and target 10 give a gap of 20, so the temp value becomes
				// 352.5.
				difHeadingBrujola = 360 - angleActualHeadingBrujola + angleObjectiuHeadingBrujola;
			} else if (angleActualHeadingBrujola < 80 & angleActualHeadingBrujola >= 0 & (angleObjectiuHeadingBrujola <= 360 & angleObjectiuHeadingBrujola > 320)) {
				difHeadingBrujola = 0 - angleActualHeadingBrujola - (360 - angleObjectiuHeadingBrujola);
			} else {
				difHeadingBrujola = angleObjectiuHeadingBrujola - angleActualHeadingBrujola;
			}
			// The step goes into the _temp accumulator, which is wrapped once by 360 and then
			// published.
			angleActualHeadingBrujola_temp = angleActualHeadingBrujola_temp + (difHeadingBrujola / 8);

			if (angleActualHeadingBrujola_temp > 360) angleActualHeadingBrujola_temp -= 360;
			else if (angleActualHeadingBrujola_temp < 0) angleActualHeadingBrujola_temp = 360 + angleActualHeadingBrujola_temp;

			angleActualHeadingBrujola = angleActualHeadingBrujola_temp;


			if (angleActualHeadingIndicator > 320 & angleActualHeadingIndicator <= 360 & (angleObjectiuHeadingIndicator >= 0 & angleObjectiuHeadingIndicator < 20)) {
				difHeadingIndicator = 360 - angleActualHeadingIndicator + angleObjectiuHeadingIndicator;
			} else if (angleActualHeadingIndicator < 80 & angleActualHeadingIndicator >= 0 & (angleObjectiuHeadingIndicator <= 360 & angleObjectiuHeadingIndicator > 320)) {
				difHeadingIndicator = 0 - angleActualHeadingIndicator - (360 - angleObjectiuHeadingIndicator);
			} else {
				difHeadingIndicator = angleObjectiuHeadingIndicator - angleActualHeadingIndicator;
			}
			// Same scheme for the indicator, with its own accumulator.
			angleActualHeadingIndicator_temp = angleActualHeadingIndicator_temp + (difHeadingIndicator / 8);

			if (angleActualHeadingIndicator_temp > 360) angleActualHeadingIndicator_temp -= 360;
			else if (angleActualHeadingIndicator_temp < 0) angleActualHeadingIndicator_temp = 360 + angleActualHeadingIndicator_temp;

			angleActualHeadingIndicator = angleActualHeadingIndicator_temp;
		}

		public string test (){
			string text = "Heading: " + headingBrujola + " - " + angleActualHeadingBrujola + "-" + headingIndicator + " - " + angleActualHeadingIndicator + System.Environment.NewLine;
			return text;
		}
	}
}
