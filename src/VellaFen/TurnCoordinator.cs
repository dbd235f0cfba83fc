/*
 * Computes two indicator positions, one from a signed 16-bit reading and one from a single byte.
 * When the battery reading is zero, the first position is forced to 0 and on_off is cleared.
 * updateValues reads the three values. update sets loaded and calls updatePositions, which scales
 * and clamps both values and then calls easing. easing moves both toward their targets and snaps
 * the first one when the gap exceeds 45.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class TurnCoordinator
    {
        #region Vars

        public static bool updated = false;

        private static int tcAvioOffset = 0x37C; //16bits signed
        private static short tcAvioResult = 0;
        private static int tcPilotaOffset = 0x36E;
        private static byte tcPilotaResult = 0;
        private static int battOffset = 0x281C;
        private static int battResult = 0;

        private static double tcAvio = 0;
        private static double tcPilota = 0;
        private static bool batt = true;

        private static float angleObjectiuTcAvio = 0;
        public static float angleActualTcAvio = 0;
        public static float difTcAvio = 0;
        public static float angleObjectiuTcPilota = 0;
        public static float angleActualTcPilota = 0;
        public static float difTcPilota = 0;
        public static bool on_off = true;

        #endregion

        #region Read

        public static bool loaded = false;

        public static void updateValues()
        {

            PeltaFen.Read(tcAvioOffset, ref tcAvioResult);
            PeltaFen.Read(tcPilotaOffset, ref tcPilotaResult);

            PeltaFen.Read(battOffset, ref battResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            // The byte is read as two's complement. 0..127 maps to 0..1 and is capped at 0.8.
            // 128..255 maps to negative values (200 gives (200 - 256) / 127 ≈ -0.441), limited at
            // -0.8.
            if (tcPilotaResult >= 0 & tcPilotaResult < 128)
            {
                tcPilota = tcPilotaResult / 127d;
                if (tcPilota > 0.8) { tcPilota = 0.8; }
            }
            else if (tcPilotaResult > 127)
            {
                tcPilota = ((tcPilotaResult - 256) / 127d);
                if (tcPilota < -0.8) { tcPilota = -0.8; }
            }

            // Convert.ToBoolean on an int is true for any non-zero value, so the power-off branch
            // runs only when the reading is 0.
            batt = Convert.ToBoolean(battResult);

            if (batt)
            {
                // Scaled by 24.3 and clamped to ±50: a raw 729 gives 30, and raw values beyond
                // ±1215 hit the limit.
                tcAvio = tcAvioResult / 24.3;
                if (tcAvio < -50)
                {
                    tcAvio = -50;
                }
                else if (tcAvio > 50)
                {
                    tcAvio = 50;
                }
                on_off = true;
            }
            else if (!batt)
            {
                tcAvio = 0;
                on_off = false;
            }

            angleObjectiuTcAvio = (float)tcAvio;

            angleObjectiuTcPilota = (float)tcPilota;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {

            difTcAvio = angleObjectiuTcAvio - angleActualTcAvio;
            // Since targets stay within ±50, a gap over 45 means a move from near one end to the
            // other or a large jump from 0. In that case the needle jumps straight to the target
            // instead of easing.
            if (Math.Abs(difTcAvio) > 45)
            {
                angleActualTcAvio = angleObjectiuTcAvio;
            }
            else angleActualTcAvio += difTcAvio / 8;

            // The second indicator always eases by one eighth, with no snap.
            difTcPilota = angleObjectiuTcPilota - angleActualTcPilota;
            angleActualTcPilota += difTcPilota / 8;

        }

        #endregion

        #region test
        public string test()
        {
            return "TURNCOORDINATOR: " + tcAvio + " - " + angleActualTcAvio + " - " + tcPilota + angleActualTcPilota + Environment.NewLine;
        }
        #endregion
    }
}
