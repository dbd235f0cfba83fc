/*
 * Works out navigation display targets from raw readings: a deviation line offset turned by the
 * OBS angle, the glide slope position, the heading card, the autopilot heading bug, the OBS
 * pointer, from/to and flag states, ground speed and a distance string. updateValues fills the
 * static result fields through PeltaFen.Read. update sets loaded and calls updatePositions, which
 * builds targets from the last reads and then calls easing to move the public shown values toward
 * them. Angles are eased the short way across the 0/360 seam.
 */
using System;
using System.Windows.Forms;

namespace SolvoRio.Models.VellaFen
{
	/// <summary>
	/// Descripción breve de HSI.
	/// </summary>
	public class HSI
	{
		public static bool updated = false;

		private static int liniaOffset = 0x2F88;
		private static double liniaResult = 0;
		private static int gsOffset = 0x0C49;
        private static byte gsResult = 0;
        private static int vor1Offset = 0x300;
        private static short vor1Result = 0;
        private static int ftOffset = 0x2FAD;
		private static byte ftResult = 0;
		private static int groundSpeedOffset = 0x2B4;
		private static int groundSpeedResult = 0;
		private static int navFlagOffset = 0xC52;
		private static int navFlagResult = 0;
		private static int gpshsiOffset = 0x132C;
		private static int gpshsiResult = 0;
		private static int apHeadingOffset = 0x7CC;
		private static short apHeadingResult = 0;
		private static int obsOffset = 0xC4E;
		/// <summary>
		/// This field is public and written straight by PeltaFen.Read, so other code sees the raw
		/// OBS value as soon as updateValues runs.
		/// </summary>
		public static short obsResult = 0;
		private static int headingOffset = 0x2B00;
		private static double headingResult = 0;

		private static double posicioLinia = 0;
		private static double posicioGs = 0;
		private static double indicadorFt = 0;
		private static double indicadorNavFlag = 0;
		private static double apHeadingAngle = 0;
		private static double obsAngle = 0;
		private static double headingAngle = 0;
		private static double posicioLiniaY = 0;
		private static double posicioLiniaX = 0;
		private static bool navFlag = true;

		//HSI
		private static float posicioObjectiuLiniaX = 0;
		public static float posicioActualLiniaX = 0;
		private static float difLiniaX = 0;
		private static float posicioObjectiuLiniaY = 0;
		public static float posicioActualLiniaY = 0;
		private static float difLiniaY = 0;
		private static float posicioObjectiuApHeading = 0;
		public static float posicioActualApHeading = 0;
		private static float difApHeading = 0;
		private static float posicioActualApHeading_Temp = 0;
		public static float posicioObjectiuGs = 0;
		public static float posicioActualGs = 0;

		//indicadors OBS i Heading
		private static float angleObjectiuObs = 0;
		public static float angleActualObs = 0;
		private static float difObs = 0;
		private static float angleActualObs_Temp = 0;
		private static float angleObjectiuHeading = 0;
		public static float angleActualHeading = 0;
		private static float difHeading = 0;
		private static float angleActualHeading_Temp = 0;






		public static bool navFlagEstat = true;

		/// <summary>
		/// updatePositions maps readings 0, 1 and 2 onto these states in that order.
		/// </summary>
		public enum fromToEstatsHSI { res = 0, amunt = 1, avall = 2 }
		public static fromToEstatsHSI fromToHSI = fromToEstatsHSI.amunt;

		public static int groundSpeed = 0;
		private static int vor2BattOffset = 10268;
        private static int vor2BattResult = 0;
        private static int vor2AvionicsOffset = 11904;
        private static int vor2AvionicsResult = 0;
        public static string vor1Distance = "0";
        public static bool loaded = false;
        public static bool batt = false;

        public static void updateValues() {
			PeltaFen.Read(liniaOffset, ref liniaResult);
			PeltaFen.Read(gsOffset, ref gsResult);
			PeltaFen.Read(ftOffset, ref ftResult);
			PeltaFen.Read(navFlagOffset, ref navFlagResult);
			PeltaFen.Read(gpshsiOffset, ref gpshsiResult);
			PeltaFen.Read(apHeadingOffset, ref apHeadingResult);
			PeltaFen.Read(obsOffset, ref obsResult);
			PeltaFen.Read(headingOffset, ref headingResult);
			PeltaFen.Read(groundSpeedOffset, ref groundSpeedResult);
            PeltaFen.Read(vor1Offset, ref vor1Result);
            PeltaFen.Read(vor2BattOffset, ref vor2BattResult);
            PeltaFen.Read(vor2AvionicsOffset, ref vor2AvionicsResult);
        }

		public static void update(){
			loaded = true;
			updatePositions();
		}

		public static void updatePositions(){
			// Both readings must equal exactly 1; any other value leaves batt false.
			batt = ((vor2BattResult == 1) && (vor2AvionicsResult == 1));
            //ground speed
			groundSpeed = (int)(groundSpeedResult * 1.94384449 / 65536);

            //HSI
            vor1Distance = (vor1Result / 10f).ToString("F1");
            // Takes the complement of the heading, e.g. 90 becomes 270.
            headingAngle = 360 - headingResult;
			// Integer division of the short by 182 truncates before the result is stored, e.g.
			// 16384 gives 90, not 90.02. The sum with headingAngle is then wrapped by a single add
			// or subtract of 360.
			apHeadingAngle = apHeadingResult / 182;
			apHeadingAngle = headingAngle + apHeadingAngle;

			if (apHeadingAngle > 360) apHeadingAngle -= 360;
			else if (apHeadingAngle < 0) apHeadingAngle = 360 + apHeadingAngle;
			
			// Example: heading 270 plus OBS 120 is 390. The cast gives overflow 1, leaving 30.
			obsAngle = headingAngle + obsResult;
			//Correcció superant els 360 graus
			int overflow = (int)(obsAngle / 360);
			obsAngle = obsAngle - (360 * overflow);

			//nav flag i glide slope

			//glideslope, Velocitat navflag i bandera greu a la senyal
			if (gsResult <= 119 && gsResult > 0 && navFlagResult != 0) {
				//glide slope
				posicioGs = gsResult / 119.0;
			} else if (gsResult > 119) {
				//glide slope
				posicioGs = (gsResult - 255.0) / 119.0;
			} else if (navFlagResult == 0) {
				// Glide slope cases: 1 to 119 with a non-zero nav flag maps to 0 to 1 (119 gives
				// 1). 120 to 255 maps to zero or below whatever the flag, e.g. 200 gives about
				// -0.462 and 255 gives 0. A zero reading, or a zero flag with 1 to 119, gives 2,
				// outside the ±1 range.
				posicioGs = 2;
			} else {
				posicioGs = 2;
			}

			//from to
			indicadorFt = ftResult;
			
			//navFlag
			indicadorNavFlag = navFlagResult;
			
			//linia
			posicioLinia = liniaResult;
            // Above 127 the result is (255 - x) / 127, e.g. 191 gives 0.504. At 127 and below it
            // is -x / 127, e.g. 64 gives -0.504, so the sign flips across 127/128.
            if (posicioLinia > 127)
            {
                posicioLinia = (255 - posicioLinia) / 127;
            }
            else if (posicioLinia <= 127)
            {
                posicioLinia = -1 * (posicioLinia / 127);
            }

            //conversi a angle
            double angle = obsAngle * 0.017453292519943295;

			//Càlcul de la posició de la linia en x i les coordenades de la fletxa OBS.
			if (angle != 0 & angle != 1.5707963267948966 & angle != 3.141592653589793 & angle != 4.71238898038469) {
				// Each quadrant branch reduces to Y = line * cos(angle) and X = line * sin(angle).
				// For example, in the second quadrant -sin(a - π/2) equals cos(a). The negative
				// ranges match only a negative obsAngle.
				if (angle > 0 & angle < 1.5707963267948966 || angle < -4.71238898038469 & angle > -6.283185307179586) {
					posicioLiniaY = posicioLinia * Math.Cos(angle);
					posicioLiniaX = posicioLinia * Math.Sin(angle);
				} else if (angle > 1.5707963267948966 & angle < 3.141592653589793 || angle < -3.141592653589793 & angle > -4.71238898038469) {
					posicioLiniaY = -(posicioLinia * Math.Sin(angle - 1.5707963267948966));
					posicioLiniaX = posicioLinia * Math.Cos(angle - 1.5707963267948966);
				} else if (angle > 3.141592653589793 & angle < 4.71238898038469 || angle < -1.5707963267948966 & angle > -3.141592653589793) {
					posicioLiniaY = posicioLinia * Math.Cos(angle);
					posicioLiniaX = posicioLinia * Math.Sin(angle);
				} else if (angle > 4.71238898038469 & angle < 6.283185307179586 || angle < 0 & angle > -1.5707963267948966) {
					posicioLiniaY = posicioLinia * Math.Sin(angle - 1.5707963267948966);
					posicioLiniaX = posicioLinia * Math.Cos(angle - 1.5707963267948966);
					posicioLiniaY = -posicioLiniaY;
				}
			}
			// The exact-axis cases give the same (X, Y) pairs: 0 gives (0, L), π gives (0, -L),
			// π/2 gives (L, 0), and 3π/2 gives (-L, 0).
			if (angle == 0) {
				posicioLiniaX = 0;
				posicioLiniaY = posicioLinia;
			}
			if (angle == 3.141592653589793 || angle == -3.141592653589793) {
				posicioLiniaX = 0;
				posicioLiniaY = posicioLinia;
				posicioLiniaY = -posicioLiniaY;
			}
			if (angle == 1.5707963267948966 || angle == -4.71238898038469) {
				posicioLiniaX = posicioLinia;
				posicioLiniaY = 0;
			}
			if (angle == 4.71238898038469 || angle == -1.5707963267948966) {
				posicioLiniaX = posicioLinia;
				posicioLiniaY = 0;
				posicioLiniaX = -posicioLiniaX;
			}
			

			//ft
			if (indicadorFt == 0) {
				// Readings other than 0, 1 or 2 leave fromToHSI at its previous state.
				fromToHSI = fromToEstatsHSI.res;
			} else if (indicadorFt == 1) {
				fromToHSI = fromToEstatsHSI.amunt;
			} else if (indicadorFt == 2) {
				fromToHSI = fromToEstatsHSI.avall;
			}

			// navFlag is true only when the nav flag reading is zero. A GPS reading of exactly 1
			// then forces it false.
			if (indicadorNavFlag == 0) {
				navFlag = true;
			} else if (indicadorNavFlag != 0) {
				navFlag = false;
			}
			if (gpshsiResult == 1) {
				navFlag = false;
			}

			//calculs dels easing
			posicioObjectiuLiniaX = (float)posicioLiniaY;
			//fix per conservar els angles de la linia amb l'OBS correctes.
			posicioObjectiuLiniaY = -(float)posicioLiniaX;

			// With the two assignments above, the line target is the computed point turned a
			// quarter turn: target X takes Y, and target Y takes the negated X.
			posicioObjectiuApHeading = (float)apHeadingAngle;
			angleObjectiuHeading = (float)headingAngle;
			angleObjectiuObs = (float)obsAngle;
			posicioObjectiuGs = (float)posicioGs;

			// Public copy of the private navFlag.
			navFlagEstat = navFlag;

			easing();
		}

		/// <summary>
		/// The line offsets and the heading card close one eighth of the gap per call; the
		/// autopilot bug and the OBS pointer close one half.
		/// </summary>
		private static void easing(){
			//linia
			difLiniaX = posicioObjectiuLiniaX - posicioActualLiniaX;
			posicioActualLiniaX = posicioActualLiniaX + (difLiniaX / 8);

			difLiniaY = posicioObjectiuLiniaY - posicioActualLiniaY;
			posicioActualLiniaY = posicioActualLiniaY + (difLiniaY / 8);

			//apheading
			if (posicioActualApHeading > 320 & posicioActualApHeading <= 360 & (posicioObjectiuApHeading >= 0 & posicioObjectiuApHeading < 20)) {
				// Example: actual 350 and target 10 give 20 instead of -340, so the bug moves
				// forward through 360.
				difApHeading = 360 - posicioActualApHeading + posicioObjectiuApHeading;
			} else if (posicioActualApHeading < 80 & posicioActualApHeading >= 0 & (posicioObjectiuApHeading <= 360 & posicioObjectiuApHeading > 320)) {
				// Example: actual 10 and target 350 give -20. The windows on the actual side are
				// uneven: (320, 360] here and [0, 80) for this case.
				difApHeading = 0 - posicioActualApHeading - (360 - posicioObjectiuApHeading);
			} else {
				difApHeading = posicioObjectiuApHeading - posicioActualApHeading;
			}
			// The step goes into the _Temp accumulator, which is wrapped and then copied to the
			// public value. E.g. 350 + 20 / 2 = 360 stays 360, and the next step toward 10 reaches
			// 365 and wraps to 5.
			posicioActualApHeading_Temp = posicioActualApHeading_Temp + (difApHeading / 2);

			if (posicioActualApHeading_Temp > 360) posicioActualApHeading_Temp -= 360;
			else if (posicioActualApHeading_Temp < 0) posicioActualApHeading_Temp = 360 + posicioActualApHeading_Temp;
			
			posicioActualApHeading = posicioActualApHeading_Temp;


			//obs
			if (angleActualObs > 320 & angleActualObs <= 360 & (angleObjectiuObs >= 0 & angleObjectiuObs < 20)) {
				difObs = 360 - angleActualObs + angleObjectiuObs;
			} else if (angleActualObs < 80 & angleActualObs >= 0 & (angleObjectiuObs <= 360 & angleObjectiuObs > 320)) {
				difObs = 0 - angleActualObs - (360 - angleObjectiuObs);
			} else {
				difObs = angleObjectiuObs - angleActualObs;
			}
			// Same wrap rule and half step as the autopilot bug.
			angleActualObs_Temp = angleActualObs_Temp + (difObs / 2);

			if (angleActualObs_Temp > 360) angleActualObs_Temp -= 360;
			else if (angleActualObs_Temp < 0) angleActualObs_Temp = 360 + angleActualObs_Temp;

			angleActualObs = angleActualObs_Temp;

			//heading
			if (angleActualHeading > 320 & angleActualHeading <= 360 & (angleObjectiuHeading >= 0 & angleObjectiuHeading < 20)) {
				difHeading = 360 - angleActualHeading + angleObjectiuHeading;
			} else if (angleActualHeading < 80 & angleActualHeading >= 0 & (angleObjectiuHeading <= 360 & angleObjectiuHeading > 320)) {
				difHeading = 0 - angleActualHeading - (360 - angleObjectiuHeading);
			} else {
				difHeading = angleObjectiuHeading - angleActualHeading;
			}
			// Same wrap rule with a one-eighth step.
			angleActualHeading_Temp = angleActualHeading_Temp + (difHeading / 8);

			if (angleActualHeading_Temp > 360) angleActualHeading_Temp -= 360;
			else if (angleActualHeading_Temp < 0) angleActualHeading_Temp = 360 + angleActualHeading_Temp;

			angleActualHeading = angleActualHeading_Temp;
		}

		public string test (){
			// Some fields are joined with no separator, e.g. posicioGs runs straight into
			// angleActualObs.
			string text = "HSI: " + posicioLinia + " - " + posicioGs + angleActualObs + " - " + indicadorFt + angleActualHeading + System.Environment.NewLine;
			return text;
		}
	}
}
