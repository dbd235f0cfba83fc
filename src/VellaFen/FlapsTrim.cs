/*
 * Reads flap, flap position, flap notch count, trim, rudder and aileron values, and eases
 * indicator positions from them; update always recomputes. Flaps become a fraction of 16383, bent
 * into two slopes when ct is Cessna182. Trim becomes a signed fraction, and rudder and aileron are
 * divided by 0.17453. Flaps move at a fixed rate when far from target, the other values one eighth
 * of the gap per call.
 */
using System;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;
using static SolvoRio.Models.General.Cockpit;

namespace SolvoRio.Models.VellaFen
{
    public class FlapsTrim
    {
        
        #region Offsets
        public static Boolean updated = false;

        /// <summary>
        /// Cockpit type that chooses the flap curve; it is private and initialized to Cessna172.
        /// </summary>
        private static CockpitType ct = CockpitType.Cessna172;

        // flaps
        private static int flapOffset = 3036;
        private static Int16 flapResult = 0;
        private static int flapPosOffset = 3040;
        private static Int16 flapPosResult = 0;
        private static int flapNotchesOffset = 15352;
        private static Int16 flapNotchesResult = 0;
        // trim
        private static int trimOffset = 3010;
        private static Int16 trimResult = 0;

        private static int rudderOffset = 11968;
        private static Double rudderResult = 0.0;
        private static int aileronOffset = 11952;
        private static Double aileronResult = 0.0;
        #endregion

        #region Posicions agulles
        private static Double posicioFlap = 0.0;
        
        private static Double posicioTrim = 0.0;
        private static Double posicioRudder = 0.0;
        private static Double posicioAileron = 0.0;

        //Flaps
        private static float posicioObjectiuTrim = 0.0f;
        public static float posicioActualTrim = 0.0f;
        private static float difTrim = 0.0f;

        private static float posicioObjectiuFlaps = 0.0f;
        public static float posicioActualFlaps = 0.0f;
        private static float difFlaps = 0.0f;

        //Aux
        private static float posicioObjectiuRudder = 0.0f;
        public static float posicioActualRudder = 0.0f;
        private static float difRudder = 0.0f;

        private static float posicioObjectiuAileron = 0.0f;
        public static float posicioActualAileron = 0.0f;
        private static float difAileron = 0.0f;

        public static float gaugeSize = 1.0f; // Mida dels indicadors flaps/trim

        /// <summary>
        /// Flap notch count exposed to callers, never below 1.
        /// </summary>
        public static int flapNotches = 1;
        #endregion

        public static bool loaded = false;


        public static void updateValues()
        {
            PeltaFen.Read(rudderOffset, ref rudderResult);
            PeltaFen.Read(aileronOffset, ref aileronResult);

            PeltaFen.Read(flapOffset, ref flapResult);
            PeltaFen.Read(flapPosOffset, ref flapPosResult);
            PeltaFen.Read(flapNotchesOffset, ref flapNotchesResult);

            PeltaFen.Read(trimOffset, ref trimResult);


        }

        public static void update()
        {
            loaded = true;
            updatePositions();
            
        }
        

        public static void updatePositions()
        {
            // A zero or negative notch read becomes 1.
            flapNotches = flapNotchesResult <= 0 ? 1 : flapNotchesResult;

            posicioTrim = trimResult;
            // Example: 0.17453 gives 1.0, and -0.0873 gives about -0.5.
            posicioRudder = (rudderResult / 0.17453);
            posicioAileron = (aileronResult / 0.17453);


            //---- Fer ús de flapPosResult quan es simula cessna o aeroprakt i flapResult quan és el grob115
            if (PeltaFen.enganys)
            {
                // Overwrites the raw flap reading until the next updateValues.
                flapResult = flapPosResult;
            }

            if (ct == CockpitType.Cessna182)
            {
                // Fraction f of 16383. From 0.5001 up it maps to 0.5 + f × 0.5 (f = 1 gives 1.0, f
                // = 0.6 gives 0.8); below that it maps to f × 1.32 (f = 0.5 gives 0.66).
                posicioFlap = flapResult / 16383.0;
                if (posicioFlap >= (0.5000f + 0.0001f))
                {
                    posicioFlap = 0.5 + posicioFlap * 0.5;
                }
                else
                {
                    posicioFlap = posicioFlap * 1.32;
                }
            }
            else
            {
                posicioFlap = flapResult / 16383.0;
            }




            // Inputs with a magnitude up to 16383 flip sign and scale to a fraction: 8192 gives
            // -0.5 and -8192 gives 0.5. Inputs from 16384 up give -1.
            if (posicioTrim >= 49153.0)
            {
                posicioTrim = -1.0 * ((posicioTrim - 65536.0) / 16383.0);
            }
            else if (posicioTrim <= 16383.0)
            {
                posicioTrim = -1.0 * ((posicioTrim) / 16383.0);
            }
            else
            {
                posicioTrim = -1.0;
            }

            posicioObjectiuTrim = (float)posicioTrim;
            posicioObjectiuFlaps = (float)posicioFlap;
            posicioObjectiuRudder = (float)posicioRudder;
            posicioObjectiuAileron = (float)posicioAileron;

            easing();
        }

        private static void easing()
        {
            difTrim = posicioObjectiuTrim - posicioActualTrim;
            posicioActualTrim += difTrim / 8;

            

            difFlaps = posicioObjectiuFlaps - posicioActualFlaps;
            // Within 0.01 of target the flaps close 1/32 of the gap; otherwise they move 0.005 per
            // call, so a full 0 to 1 travel takes about 198 calls before the slow tail.
            if (Math.Abs(difFlaps) < 0.01f)
            {
                posicioActualFlaps += difFlaps / 32;
            }
            else
            {
                posicioActualFlaps += difFlaps > 0 ? 0.005f : -0.005f; ;
            }

            difRudder = posicioObjectiuRudder - posicioActualRudder;
            posicioActualRudder += difRudder / 8;

            difAileron = posicioObjectiuAileron - posicioActualAileron;
            posicioActualAileron += difAileron / 8;
        }

        public String test()
        {
            // Joins the raw and eased trim, flap and rudder values into one line.
            return "FLAPS_TRIM_2: " + posicioTrim.ToString() + " - " + posicioActualTrim.ToString() + " - " + posicioFlap.ToString() + posicioActualFlaps.ToString() + posicioRudder.ToString() + " - " + posicioActualRudder.ToString() + Environment.NewLine;
        }
    }
}
