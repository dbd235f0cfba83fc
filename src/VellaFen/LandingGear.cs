/*
 * Reads three integer gear readings through PeltaFen.Read, and on update copies them unchanged
 * into public double positions. updatePositions does no scaling or smoothing, so the public values
 * follow the last read directly.
 */
using System;
using System.Windows.Forms;

namespace SolvoRio.Models.VellaFen
{
	/// <summary>
	/// Descripción breve de landingGear.
	/// </summary>
	public class LandingGear
	{
		public static bool updated = false;

		private static int lgNoseOffset = 0xBEC;
        private static int lgNoseResult = 0;
        private static int lgLeftOffset = 0xBF4;
        private static int lgLeftResult = 0;
		private static int lgRightOffset = 0xBF0;
		private static int lgRightResult = 0;

		public static double posicioLgNose = 0;
		public static double posicioLgLeft = 0;
		public static double posicioLgRight = 0;

		public static bool loaded = false;

		public static void updateValues() {
			PeltaFen.Read(lgNoseOffset, ref lgNoseResult);
			PeltaFen.Read(lgLeftOffset, ref lgLeftResult);
			PeltaFen.Read(lgRightOffset, ref lgRightResult);
		}

		public static void update(){
			loaded = true;
			updatePositions();
		}

		public static void updatePositions(){
			posicioLgNose = lgNoseResult;
			posicioLgLeft = lgLeftResult;
			posicioLgRight = lgRightResult;

		}

		private static void easing(){
			
		}

		public string test (){
			// Shows the raw readings, which equal the public positions after updatePositions.
			string text = "LANDING_GEAR: " + lgNoseResult + " - " + lgLeftResult + " - " + lgRightResult + System.Environment.NewLine;
			return text;
		}
	}
}
