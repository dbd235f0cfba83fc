/*
 * Converts oil temperature readings into eased needle angles for three gauge layouts: one general
 * needle, a left and right Baron pair, and a left and right A350 pair. updateValues reads two
 * short readings, two double readings and the battery value. update computes the targets and moves
 * each public angle 1/8 of the way toward its target. The battery reading parks only the general
 * and A350 needles.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class Oil_Temp
    {
        public static bool updated = false;

        static int oilTempOffset = 0x8c0;
        static short oilTempResult = 0;

        static int oilTempOffset2 = 0x958;
        static short oilTempResult2 = 0;


        static int oilTempGeneralOffset = 0x3B78;//SM_ENGINE_OIL_TEMPERATURE (float)
        static double oilTempGeneralResult = 0;

        static int oilTempGeneralOffset2 = 0x3AB8;//SM_ENGINE_OIL_TEMPERATURE (float)
        static double oilTempGeneralResult2 = 0;

        static int battOffset = 0x2828;
        static int battResult = 0;

        static double oilTempAgulla = 0;
        static double oilTempAgullaBaronL = 0;
        static double oilTempAgullaBaronR = 0;


        static bool batt = true;

        static float angleObjectiuOilTemp = 0;
        static float angleObjectiuOilTempBaronL = 0;
        static float angleObjectiuOilTempBaronR = 0;

        static float angleObjectiuOilTempA350L = 0;
        static float angleObjectiuOilTempA350R = 0;

        public static float angleActualOilTemp = 0;
        public static float angleActualOilTempBaronL = 0;
        public static float angleActualOilTempBaronR = 0;

        public static float angleActualOilTempA350L = 0;
        public static float angleActualOilTempA350R = 0;
        static float difOilTemp = 0;
        static float difOilTempBaronR = 0;
        static float difOilTempBaronL = 0;

        /// <summary>
        /// Actualitzem els valors de temperatura d'oli: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(oilTempOffset, ref oilTempResult);
            PeltaFen.Read(oilTempOffset2, ref oilTempResult2);
            PeltaFen.Read(oilTempGeneralOffset, ref oilTempGeneralResult);
            PeltaFen.Read(oilTempGeneralOffset2, ref oilTempGeneralResult2);
            PeltaFen.Read(battOffset, ref battResult);
        }



        public static bool loaded = false;
        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        /// <summary>
        /// Actualitzam la posició dels indicadors
        /// </summary>
        public static void updatePositions()
        {
            // Any nonzero battery value counts as on.
            batt = Convert.ToBoolean(battResult);

            if (batt)
            {
                oilTempAgulla = oilTempResult / 0x75;
                oilTempAgulla *= 1.8;//120+(kelvin*1.8)=temperatura en fahrenheit
                oilTempAgulla += 32;//120+(kelvin*1.8)=temperatura en fahrenheit
                // Example: a raw value of 11700 gives 100, then 212, then (212 - 150) * 0.83 =
                // 51.46. Low readings stop at -3.
                oilTempAgulla = (oilTempAgulla - 150) * 0.83;
                if (oilTempAgulla < -3) { oilTempAgulla = -3; }




                //Baron

                oilTempAgullaBaronL = oilTempResult / 0x75 * 0.583;
                // Baron needles scale linearly from their own engine readings: a raw value of
                // 11700 gives 100 * 0.583 = 58.3.
                oilTempAgullaBaronR = oilTempResult2 / 0x75 * 0.583;



                //A350
                angleObjectiuOilTempA350L = (float)((oilTempGeneralResult - 491.67f) / 1.8f) * 0.625f - 128; //1f = 1DEGC
                // Example: a reading of 581.67 gives 90 / 1.8 = 50, then 50 * 0.625 - 128 =
                // -96.75.
                angleObjectiuOilTempA350R = (float)((oilTempGeneralResult2 - 491.67f) / 1.8f) * 0.625f - 128; //1f = 1DEGC
            }
            else if (!batt)
            {
                // With the battery off, the Baron targets are not touched and keep their last
                // computed values.
                oilTempAgulla = -3;
                angleObjectiuOilTempA350L = -140f;
                angleObjectiuOilTempA350R = -140f;
            }

            angleObjectiuOilTemp = (float)oilTempAgulla;
            angleObjectiuOilTempBaronL = (float)oilTempAgullaBaronL;
            angleObjectiuOilTempBaronR = (float)oilTempAgullaBaronR;



            easing();
        }


        static void easing()
        {
            difOilTemp = angleObjectiuOilTemp - angleActualOilTemp;//diferencia
            angleActualOilTemp += difOilTemp / 8;

            difOilTempBaronL = angleObjectiuOilTempBaronL - angleActualOilTempBaronL;//diferencia
            angleActualOilTempBaronL += difOilTempBaronL / 8;
            difOilTempBaronR = angleObjectiuOilTempBaronR - angleActualOilTempBaronR;//diferencia
            angleActualOilTempBaronR += difOilTempBaronR / 8;


            // The Baron dif fields are reused as scratch space for the A350 needles; each is used
            // right after it is set, so nothing carries over.
            difOilTempBaronL = angleObjectiuOilTempA350L - angleActualOilTempA350L;//diferencia
            angleActualOilTempA350L += difOilTempBaronL / 8;
            difOilTempBaronR = angleObjectiuOilTempA350R - angleActualOilTempA350R;//diferencia
            angleActualOilTempA350R += difOilTempBaronR / 8;
        }

        public string test()
        {
            return 
                "Oil_Temp: " + oilTempAgulla.ToString() + " - " + angleActualOilTemp.ToString() + " - " + Environment.NewLine;
            
        }
    }
}
