/*
 * Drives a suction needle and an ammeter needle. updateValues reads ten values and unpacks the
 * lights reading into a BitArray. updatePositions scales suction into -90..5. When
 * PeltaFen.enganys is set, it adjusts the amp reading using magneto, combustion, fuel pump,
 * alternator and battery state. It then scales the amp value into ±46 and calls easing, which
 * moves both public actual angles an eighth of the way per call.
 */
using System;
using System.Collections;

namespace SolvoRio.Models.VellaFen
{
    public class VAC_AMP
    {
        #region Vars

        public static bool updated = false;

        private static int vacOffset = 0x0B18;
        private static double vacResult = 0;

        private static int ampOffset = 0x282C;
        private static double ampResult = 0;

        private static int engineCombustionOffset = 0x0894;
        private static short engineCombustionResult = 0;

        private static int magnetosOffset = 0x0892; // magnetosOffset
        private static short magnetosResult = 0;

        private static int lightsOffset = 0x0D0C; // LightOffset
        private static short lightsResult = 0;
        private static Byte[] lightsResultBytes = new Byte[2];
        private static BitArray lightsResultBits;

        private static int alternatorOffset = 0x3101; // alternatorOffset
        private static byte alternatorResult = 0;

        private static int fuelPumpOffset = 0x3104; // fuelPumpOffset
        private static byte fuelPumpResult = 0;

        private static int pitotHeatOffset = 0x029C; // pitotHeatOffset
        private static byte pitotHeatResult = 0;

        private static double vacAgulla = 0;
        private static double ampAgulla = 0;

        private static int battOffset = 0x281C;
        private static int battResult = 0;

        private static int combustionOffset = 0x0894;
        private static short combustionResult = 0;

        private static float angleObjectiuVac = 0;
        public static float angleActualVac = 0;
        public static float difVac = 0;
        public static float angleObjectiuAmp = 0;
        public static float angleActualAmp = 0;
        public static float difAmp = 0;
        #endregion

        #region Read
        public static bool loaded = false;
        public static void updateValues()
        {

            PeltaFen.Read(vacOffset, ref vacResult);
            PeltaFen.Read(ampOffset, ref ampResult);

            PeltaFen.Read(lightsOffset, ref lightsResult);
            PeltaFen.Read(engineCombustionOffset, ref engineCombustionResult);
            PeltaFen.Read(alternatorOffset, ref alternatorResult);
            PeltaFen.Read(pitotHeatOffset, ref pitotHeatResult);
            PeltaFen.Read(fuelPumpOffset, ref fuelPumpResult);

            PeltaFen.Read(magnetosOffset, ref magnetosResult);

            PeltaFen.Read(battOffset, ref battResult);

            PeltaFen.Read(combustionOffset, ref combustionResult);


            // BitConverter.GetBytes returns the two bytes of the short in machine byte order, and
            // BitArray numbers bits from the lowest bit of the first byte. On a little-endian
            // machine, bit n of the array is therefore bit n of lightsResult.
            lightsResultBytes = BitConverter.GetBytes(lightsResult);
            lightsResultBits = new BitArray(lightsResultBytes);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            // The scale is inverted: a reading of 3 gives 0 and 5 gives -47. A reading of 2 gives
            // 23.5, which is clamped to 5, and -90 is reached at about 6.83.
            vacAgulla = (vacResult - 3) * -23.5;

            if (vacAgulla > 5)
            {
                vacAgulla = 5;
            }
            else if (vacAgulla < -90)
            {
                vacAgulla = -90;
            }

            // These steps change ampResult in place. They rely on updateValues rereading it before
            // each update.
            if (PeltaFen.enganys)
            {
                // Magneto value 4 takes 45 off when combustionResult is 0 and 10 otherwise.
                if (magnetosResult == 4)
                {
                    if (combustionResult == 0)
                    {
                        ampResult -= 45;
                    }
                    else
                    {
                        ampResult -= 10;
                    }
                }

                // A further 8 comes off only when the fuel pump reading is 1, the alternator
                // reading is 0 and the battery reading is 1.
                ampResult -= (fuelPumpResult == 1 && alternatorResult == 0 && battResult == 1) ? 8 : 0;

                // Positive values are multiplied by 25 after the deductions. For example, 50 - 10
                // = 40 becomes 1000, which the clamp below limits to 46.
                if (ampResult > 0)
                {
                    ampResult *= 25;
                }
            }

            // Positive amps swing twice as far per unit as negative ones: 13 gives 20, and -13
            // gives -10.
            if (ampResult >= 0)
            {
                ampAgulla = ((ampResult * 2) / 1.3);
            }
            else
            {
                ampAgulla = ampResult / 1.3; ; //Agulla de intesitats funcionament
            }

            // The 1.5 offset is added only when enganys is off, and it is added before the ±46
            // clamp.
            if (!PeltaFen.enganys)
            {
                ampAgulla += 1.5;
            }

            if (ampAgulla < -46)
            {
                ampAgulla = -46;
            }
            else if (ampAgulla > 46)
            {
                ampAgulla = 46;
            }

            angleObjectiuAmp = (float)ampAgulla;

            angleObjectiuVac = (float)vacAgulla;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {
            difVac = angleObjectiuVac - angleActualVac;
            angleActualVac += difVac / 8;

            difAmp = angleObjectiuAmp - angleActualAmp;
            angleActualAmp += difAmp / 8;
        }

        #endregion

        #region test
        public string test()
        {
            return "VAC_AMP: " + vacAgulla + " - " + angleActualVac + ampAgulla + " - " + angleActualAmp + Environment.NewLine;
        }
        #endregion
    }
}
