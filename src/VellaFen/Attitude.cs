/*
 * Turns raw attitude readings into positions and angles for an attitude display. Pitch and
 * flight-director pitch become X/Y offsets rotated by their bank angles, bank angles are kept in
 * degrees from 0 to 360, and a byte reading drives a central indicator. updateValues reads every
 * raw value and sets updated. update runs updatePositions only when updated is set, and
 * updatePositions clears it at the end, so easing advances at most once per read. The public
 * Actual fields are the eased outputs, and the Objectiu fields are the targets that easing moves
 * them toward.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class Attitude
    {
        #region VARIABLES

        /// <summary>
        /// Set by updateValues and cleared at the end of updatePositions; update checks it, so the
        /// display only moves after new data has been read.
        /// </summary>
        public static bool updated = false;

        #region LECTURES
        /// <summary>
        /// Each offset is passed to PeltaFen.Read in updateValues together with the matching Result
        /// field, which is filled by ref.
        /// </summary>
        public static int pitchOffset = 12144;
        public static Double pitchResult = 0;

        public static int bankOffset = 12152;
        public static Double bankResult = 0;

        public static int flightDirectorActiveOffset = 12000;
        public static int flightDirectorActiveResult = 0;

        public static int pitchFDOffset = 12008;
        public static Double pitchFDResult = 0;

        public static int bankFDOffset = 12016;
        public static Double bankFDResult = 0;

        public static int avioOffset = 20481;
        public static byte avioResult = 0;
        #endregion

        private static Double posicioPitch = 0;
        private static Double angleBank = 0;
        private static Double posicioPitchFD = 0;
        private static Double angleBankFD = 0;
        private static Double posicioAvio = 0;
        private static Double posicioAvioAnterior = 0;
        private static Double incrementPosicioAvio = 0;

        private static Double posicioPitchX = 0;
        private static Double posicioPitchY = 0;

        private static Double posicioPitchXFD = 0;
        private static Double posicioPitchYFD = 0;

        public static float posicioObjectiuPitchX = 0;
        public static float posicioActualPitchX = 0;
        private static float difPitchX = 0;

        public static float posicioObjectiuPitchY = 0;
        public static float posicioActualPitchY = 0;
        private static float difPitchY = 0;

        private static float angleObjectiuBank = 0;
        public static float angleActualBank = 0;
        private static float difBank = 0;
        /// <summary>
        /// The _Temp field accumulates the eased bank angle and is wrapped into 0..360 before being
        /// copied to angleActualBank, so the public angle is only ever assigned a wrapped value.
        /// </summary>
        public static float angleActualBank_Temp = 0;

        public static float posicioObjectiuPitchFDX = 0;
        public static float posicioActualPitchFDX = 0;
        private static float difPitchFDX = 0;

        public static float posicioObjectiuPitchFDY = 0;
        public static float posicioActualPitchFDY = 0;
        private static float difPitchFDY = 0;

        private static float angleObjectiuBankFD = 0;
        public static float angleActualBankFD = 0;
        private static float difBankFD = 0;
        public static float angleActualBankFD_Temp = 0;

        private static float posicioObjectiuAvio = 0;
        public static float posicioActualAvio = 0;
        private static float difAvio = 0;

        public static float posicioIndicadorCentralObjectiu = 0;
        public static float posicioIndicadorCentralActual = 0;
        private static float difIndicador = 0;

        public static Boolean flightDirectorActive = false;

        public static bool loaded = false;
        #endregion
        #region ACTUALITZAR VALORS

        /// <summary>
        /// Reads pitch, bank, both flight-director values, the indicator byte and the active flag,
        /// then marks the set as fresh for the next update call.
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(pitchOffset, ref pitchResult);
            PeltaFen.Read(bankOffset, ref bankResult);

            PeltaFen.Read(pitchFDOffset, ref pitchFDResult);
            PeltaFen.Read(bankFDOffset, ref bankFDResult);

            PeltaFen.Read(avioOffset, ref avioResult);

            PeltaFen.Read(flightDirectorActiveOffset, ref flightDirectorActiveResult);

            updated = true;
        }

 
        public static void update()
        {
            loaded = true;

            // If nothing has been read since the last computation, this call only sets loaded and
            // nothing eases.
            if (updated)
                updatePositions();
        }


        #endregion

        #region ACTUALITZAR POSICIONS
        /// <summary>
        /// Computes all targets from the latest readings, then calls easing once. The central
        /// indicator target is avioResult * 40 / 255 in integer arithmetic, mapping 0..255 to
        /// 0..40: 128 gives 5120 / 255 = 20, and the fraction is dropped before the value is stored
        /// as a float.
        /// </summary>
        public static void updatePositions()
        {
            ////// Posicio indicador central
            posicioIndicadorCentralObjectiu = avioResult * 40 / 255;

            // True only when the raw value is exactly 1; any other value, including other non-zero
            // ones, counts as inactive.
            flightDirectorActive = (flightDirectorActiveResult == 1);

            ////// BANK
            angleBank = bankResult;
            // Negative bank readings are shifted by 360, so -30 becomes 330; the quadrant tests
            // below and the bank easing both work on the 0..360 range.
            if (angleBank < 0)
            {
                angleBank = 360 + angleBank;
            }


            ////// PITCH
            posicioPitch = pitchResult / 30;

            // Pitch is scaled so that ±30 maps to ±1, and anything beyond is clamped: 15 gives 0.5
            // and 45 gives 1.
            if (posicioPitch > 1)
            {
                posicioPitch = 1;
            }
            else if (posicioPitch < -1)
            {
                posicioPitch = -1;
            }


            double nouangleBank = angleBank * (Math.PI / 180);

            // Each of the four quadrant branches works out to X = p·sin(bank) and Y = p·cos(bank),
            // which rotates the pitch offset by the bank angle. For bank 30° and pitch 15, p = 0.5
            // gives X = 0.25 and Y ≈ 0.433. The exact axis angles are excluded here and set
            // directly afterwards. A radian value that falls in none of the ranges leaves X and Y
            // at their previous values.
            if (nouangleBank != 0 & nouangleBank != Math.PI / 2 & nouangleBank != Math.PI & nouangleBank != 3 * Math.PI / 2)
            {
                if ((nouangleBank > 0 & nouangleBank < Math.PI / 2) || (nouangleBank < -3 * Math.PI / 2 & nouangleBank > -2 * Math.PI))
                {
                    posicioPitchY = posicioPitch * Math.Cos(nouangleBank);
                    posicioPitchX = posicioPitch * Math.Sin(nouangleBank);
                }
                else if ((nouangleBank > Math.PI / 2 & nouangleBank < Math.PI) || (nouangleBank < -Math.PI & nouangleBank > -3 * Math.PI / 2))
                {
                    posicioPitchY = -(posicioPitch * Math.Sin(nouangleBank - (Math.PI / 2)));
                    posicioPitchX = posicioPitch * Math.Cos(nouangleBank - (Math.PI / 2));
                }
                else if ((nouangleBank > Math.PI & nouangleBank < 3 * Math.PI / 2) || (nouangleBank < -Math.PI / 2 & nouangleBank > -Math.PI))
                {
                    posicioPitchY = posicioPitch * Math.Cos(nouangleBank);
                    posicioPitchX = posicioPitch * Math.Sin(nouangleBank);
                }
                else if ((nouangleBank > 3 * Math.PI / 2 & nouangleBank < 2 * Math.PI) || (nouangleBank < 0 & nouangleBank > -Math.PI / 2))
                {
                    posicioPitchY = posicioPitch * Math.Sin(nouangleBank - (Math.PI / 2));
                    posicioPitchX = posicioPitch * Math.Cos(nouangleBank - (Math.PI / 2));
                    posicioPitchY = -1 * posicioPitchY;
                }
            }


            // The exact axis cases produce the same results as the formulas, but without
            // floating-point residue such as a tiny non-zero sin(π). Bank 0 puts the whole offset
            // on Y, 180° flips it, 90° moves it to +X and 270° moves it to -X.
            if (nouangleBank == 0)
            {
                posicioPitchX = 0;
                posicioPitchY = 1 * posicioPitch;
            }

            if (nouangleBank == Math.PI || nouangleBank == -Math.PI)
            {
                posicioPitchX = 0;
                posicioPitchY = 1 * posicioPitch;
                posicioPitchY = -1 * posicioPitchY;
            }

            if (nouangleBank == Math.PI / 2 || nouangleBank == -3 * Math.PI / 2)
            {
                posicioPitchX = 1 * posicioPitch;
                posicioPitchY = 0;
            }

            if (nouangleBank == 3 * Math.PI / 2 || nouangleBank == -Math.PI / 2)
            {
                posicioPitchX = 1 * posicioPitch;
                posicioPitchY = 0;
                posicioPitchX = -1 * posicioPitchX;
            }


            ////// BANK
            angleBankFD = bankFDResult;
            // Applies the same normalization, clamping and rotation as for the main pitch and bank
            // to the flight-director readings, using separate fields.
            if (angleBankFD < 0)
            {
                angleBankFD = 360 + angleBankFD;
            }


            ////// PITCH
            posicioPitchFD = pitchFDResult / 30;

            if (posicioPitchFD > 1)
            {
                posicioPitchFD = 1;
            }
            else if (posicioPitchFD < -1)
            {
                posicioPitchFD = -1;
            }


            double nouangleBankFD = angleBankFD * (Math.PI / 180);

            if (nouangleBankFD != 0 & nouangleBankFD != Math.PI / 2 & nouangleBankFD != Math.PI & nouangleBankFD != 3 * Math.PI / 2)
            {
                if ((nouangleBankFD > 0 & nouangleBankFD < Math.PI / 2) || (nouangleBankFD < -3 * Math.PI / 2 & nouangleBankFD > -2 * Math.PI))
                {
                    posicioPitchYFD = posicioPitchFD * Math.Cos(nouangleBankFD);
                    posicioPitchXFD = posicioPitchFD * Math.Sin(nouangleBankFD);
                }
                else if ((nouangleBankFD > Math.PI / 2 & nouangleBankFD < Math.PI) || (nouangleBankFD < -Math.PI & nouangleBankFD > -3 * Math.PI / 2))
                {
                    posicioPitchYFD = -(posicioPitchFD * Math.Sin(nouangleBankFD - (Math.PI / 2)));
                    posicioPitchXFD = posicioPitchFD * Math.Cos(nouangleBankFD - (Math.PI / 2));
                }
                else if ((nouangleBankFD > Math.PI & nouangleBankFD < 3 * Math.PI / 2) || (nouangleBankFD < -Math.PI / 2 & nouangleBankFD > -Math.PI))
                {
                    posicioPitchYFD = posicioPitchFD * Math.Cos(nouangleBankFD);
                    posicioPitchXFD = posicioPitchFD * Math.Sin(nouangleBankFD);
                }
                else if ((nouangleBankFD > 3 * Math.PI / 2 & nouangleBankFD < 2 * Math.PI) || (nouangleBankFD < 0 & nouangleBankFD > -Math.PI / 2))
                {
                    posicioPitchYFD = posicioPitchFD * Math.Sin(nouangleBankFD - (Math.PI / 2));
                    posicioPitchXFD = posicioPitchFD * Math.Cos(nouangleBankFD - (Math.PI / 2));
                    posicioPitchYFD = -1 * posicioPitchYFD;
                }
            }


            if (nouangleBankFD == 0)
            {
                posicioPitchXFD = 0;
                posicioPitchYFD = 1 * posicioPitchFD;
            }

            if (nouangleBankFD == Math.PI || nouangleBankFD == -Math.PI)
            {
                posicioPitchXFD = 0;
                posicioPitchYFD = 1 * posicioPitchFD;
                posicioPitchYFD = -1 * posicioPitchYFD;
            }

            if (nouangleBankFD == Math.PI / 2 || nouangleBankFD == -3 * Math.PI / 2)
            {
                posicioPitchXFD = 1 * posicioPitchFD;
                posicioPitchYFD = 0;
            }

            if (nouangleBankFD == 3 * Math.PI / 2 || nouangleBankFD == -Math.PI / 2)
            {
                posicioPitchXFD = 1 * posicioPitchFD;
                posicioPitchYFD = 0;
                posicioPitchXFD = -1 * posicioPitchXFD;
            }


            ////// AVIO
            if (posicioAvioAnterior != posicioAvio)
            {
                // The increment is one hundredth of the gap, taken the short way across a 0..255
                // wrap. Previous 250 and new 5 give ((255 - 250) + 5) / 100 = 0.1. Previous 10 and
                // new 250 give (0 - 10 - 5) / 100 = -0.15.
                if (posicioAvioAnterior > 220 & posicioAvioAnterior <= 255 & posicioAvio >= 0 & posicioAvio < 20)
                {
                    incrementPosicioAvio = ((255 - posicioAvioAnterior) + posicioAvio) / 100;
                }
                else if (posicioAvioAnterior < 80 & posicioAvioAnterior >= 0 & posicioAvio <= 255 & posicioAvio > 235)
                {
                    incrementPosicioAvio = (0 - posicioAvioAnterior - (255 - posicioAvio)) / 100;
                }
                else
                {
                    incrementPosicioAvio = (posicioAvio - posicioAvioAnterior) / 100;
                }
                posicioAvioAnterior = posicioAvio;
            }

            posicioAvio = posicioAvio + incrementPosicioAvio;

            // The accumulated value is clamped to -1..1 before it becomes the easing target.
            if (posicioAvio > 1)
            {
                posicioAvio = 1;
            }
            else if (posicioAvio < -1)
            {
                posicioAvio = -1;
            }


            ////// updatePositions

            posicioObjectiuPitchX = (float)posicioPitchX;
            // Targets are narrowed to float here; only the Objectiu fields feed easing, and the
            // double working values stay private.
            posicioObjectiuPitchY = (float)posicioPitchY;

            posicioObjectiuPitchFDX = (float)posicioPitchXFD;
            posicioObjectiuPitchFDY = (float)posicioPitchYFD;

            angleObjectiuBank = (float)angleBank;
            angleObjectiuBankFD = (float)angleBankFD;

            posicioObjectiuAvio = (float)posicioAvio;

            easing();

            // Cleared only after easing has run, so the next update call waits for another
            // updateValues call.
            updated = false;
        }
        #endregion

        #region EASING
        /// <summary>
        /// Each output moves a fixed fraction of its remaining gap per call. Pitch X/Y and
        /// flight-director bank move by one third. Flight-director pitch, bank and the avio
        /// position move by one eighth. The central indicator moves by one quarter.
        /// </summary>
        private static void easing()
        {
            difPitchX = posicioObjectiuPitchX - posicioActualPitchX;
            posicioActualPitchX = posicioActualPitchX + (difPitchX / 3);

            difPitchY = posicioObjectiuPitchY - posicioActualPitchY;
            posicioActualPitchY = posicioActualPitchY + (difPitchY / 3);


            difPitchFDX = posicioObjectiuPitchFDX - posicioActualPitchFDX;
            posicioActualPitchFDX = posicioActualPitchFDX + (difPitchFDX / 8);

            difPitchFDY = posicioObjectiuPitchFDY - posicioActualPitchFDY;
            posicioActualPitchFDY = posicioActualPitchFDY + (difPitchFDY / 8);


            difIndicador = posicioIndicadorCentralObjectiu - posicioIndicadorCentralActual;
            posicioIndicadorCentralActual = posicioIndicadorCentralActual + (difIndicador / 4);


            // Bank gaps that cross 0/360 are taken the short way: actual 350 with target 10 gives
            // (360 - 350) + 10 = 20 rather than -340, and actual 10 with target 350 gives -10 - 10
            // = -20. The windows are asymmetric (above 320 to below 20, and below 80 to above
            // 320); pairs outside them use the plain difference.
            if (angleActualBank > 320 & angleActualBank <= 360 & angleObjectiuBank >= 0 & angleObjectiuBank < 20)
            {
                difBank = (360 - angleActualBank) + angleObjectiuBank;
            }
            else if (angleActualBank < 80 & angleActualBank >= 0 & angleObjectiuBank <= 360 & angleObjectiuBank > 320)
            {
                difBank = (0 - angleActualBank) - (360 - angleObjectiuBank);
            }
            else
            {
                difBank = angleObjectiuBank - angleActualBank;
            }

            if (angleActualBankFD > 320 & angleActualBankFD <= 360 & angleObjectiuBankFD >= 0 & angleObjectiuBankFD < 20)
            {
                difBankFD = (360 - angleActualBankFD) + angleObjectiuBankFD;
            }
            else if (angleActualBankFD < 80 & angleActualBankFD >= 0 & angleObjectiuBankFD <= 360 & angleObjectiuBankFD > 320)
            {
                difBankFD = (0 - angleActualBankFD) - (360 - angleObjectiuBankFD);
            }
            else
            {
                difBankFD = angleObjectiuBankFD - angleActualBankFD;
            }


            // The stepped angle is wrapped back into range, so 362.5 becomes 2.5 and -4 becomes
            // 356. angleActualBank takes the wrapped value, which keeps the wrap tests above
            // reading consistent state on the next call.
            angleActualBank_Temp = angleActualBank_Temp + (difBank / 8);
            if (angleActualBank_Temp > 360)
            {
                angleActualBank_Temp = angleActualBank_Temp - 360;
            }
            else if (angleActualBank_Temp < 0)
            {
                angleActualBank_Temp = 360 + angleActualBank_Temp;
            }

            angleActualBank = angleActualBank_Temp;


            // Flight-director bank uses the same wrap but a faster one-third step.
            angleActualBankFD_Temp = angleActualBankFD_Temp + (difBankFD / 3);
            if (angleActualBankFD_Temp > 360)
            {
                angleActualBankFD_Temp = angleActualBankFD_Temp - 360;
            }
            else if (angleActualBankFD_Temp < 0)
            {
                angleActualBankFD_Temp = 360 + angleActualBankFD_Temp;
            }

            angleActualBankFD = angleActualBankFD_Temp;


            difAvio = posicioObjectiuAvio - posicioActualAvio;
            posicioActualAvio = posicioActualAvio + (difAvio / 8);
        }
        #endregion

        #region TEST
        /// <summary>
        /// Reports the raw pitch scale, bank and avio values next to their eased counterparts; each
        /// bank pair and avio pair is concatenated with no separator.
        /// </summary>
        public string test()
        {
            return "ATTITUDE: " + posicioPitch.ToString() + " - " + angleBank.ToString() + angleActualBank.ToString() + " - " + posicioAvio.ToString() + posicioActualAvio.ToString() + Environment.NewLine;
        }
        #endregion





    }
}
