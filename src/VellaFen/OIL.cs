/*
 * Turns oil pressure, oil temperature and a battery reading into eased needle angles for a general
 * gauge pair and a Grob 115 pair. updateValues reads the raw values, and update computes the
 * targets and eases the public angles toward them. The battery reading controls only the general
 * needles; the Grob 115 needles are computed either way.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class OIL
    {
        public static bool updated = false;

        static int oilPressOffset = 0x8C2;
        static short oilPressResult = 0;

        static int oilTempOffset = 0x8c0;
        static short oilTempResult = 0;

        static int battOffset = 0x2828;
        static int battResult = 0;

        static double oilPressAgulla = 0;
        static double oilTempAgulla = 0;

        static double oilPressGrob115Agulla = 0;
        static double oilTempGrob115Agulla = 0;

        static bool batt = true;

        static float angleObjectiuOilPress = 0;
        public static float angleActualOilPress = 0;

        static float angleObjectiuGrob115OilPress = 0;
        public static float angleActualGrob115OilPress = 0;

        static float difOilPress = 0;

        static float angleObjectiuOilTemp = 0;
        public static float angleActualOilTemp = 0;

        static float angleObjectiuGrob115OilTemp = 0;
        public static float angleActualGrob115OilTemp = 0;

        static float difOilTemp = 0;

        /// <summary>
        /// Actualitzem els valors de pressió i temperatura d'oli: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(oilPressOffset, ref oilPressResult);
            PeltaFen.Read(oilTempOffset, ref oilTempResult);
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
                // Example for the temperature needle: a raw value of 11703 gives about 100, then
                // 212 after the two steps, then 360 - (212 - 75) * 0.57 ≈ 281.9. Higher
                // temperatures move the needle down from 360.
                oilPressAgulla = oilPressResult / 357.5;
                oilTempAgulla = oilTempResult / 117.028f;
                oilTempAgulla *= 1.8;//120+(kelvin*1.8)=temperatura en fahrenheit
                oilTempAgulla += 32;//120+(kelvin*1.8)=temperatura en fahrenheit
                oilTempAgulla = (360d - ((oilTempAgulla - 75) * 0.57));
            }
            else if (!batt)
            {
                // With the battery off, the pressure needle drops to 0 and the temperature needle
                // goes to 360, the same angle that a reading of 75 gives.
                oilPressAgulla = 0;
                oilTempAgulla = 360;
            }

            angleObjectiuOilPress = (float)oilPressAgulla;
            angleObjectiuOilTemp = (float)oilTempAgulla;

            //CONTROL GROB 115

            //oil temp 
            oilTempGrob115Agulla = oilTempResult / 0x75 * 1.8f + 32f; //1f = 1DEGC

            // Holds the Grob 115 temperature within 40..130 before it is scaled.
            if (oilTempGrob115Agulla > 130) oilTempGrob115Agulla = 130;
            if (oilTempGrob115Agulla < 40) oilTempGrob115Agulla = 40;

            // Above 100 the scale is compressed by 0.7, so 130 becomes 121. After the 40 is
            // subtracted, the needle range runs from 0 to 81.
            if (oilTempGrob115Agulla > 100) oilTempGrob115Agulla = 100 + (oilTempGrob115Agulla - 100) * 0.7f;

            oilTempGrob115Agulla -= 40f;

            //oil press
            oilPressGrob115Agulla = oilPressResult / 297.88;
            

            // Example: a raw pressure of 29788 gives 100 and then 66 after this scaling; this
            // needle is not clamped.
            oilPressGrob115Agulla *= 0.66f;



            angleObjectiuGrob115OilPress = (float)oilPressGrob115Agulla;


            angleObjectiuGrob115OilTemp = (float)oilTempGrob115Agulla;


            easing();
        }


        static void easing()
        {
            difOilPress = angleObjectiuOilPress - angleActualOilPress;//diferencia
            angleActualOilPress += difOilPress / 8;

            difOilPress = angleObjectiuGrob115OilPress - angleActualGrob115OilPress;//diferencia
            angleActualGrob115OilPress += difOilPress / 8;

            difOilPress = angleObjectiuGrob115OilTemp - angleActualGrob115OilTemp;//diferencia
            angleActualGrob115OilTemp += difOilPress / 8;



            // When the target is exactly 0 and the needle is above 0, the needle is pulled toward
            // 360 rather than 0: from 300 it moves by 60 / 8 to 307.5.
            if (angleActualOilTemp > 0 & angleObjectiuOilTemp == 0)
            {
                difOilTemp = (360 - angleActualOilTemp);
            }
            else
            {
                difOilTemp = angleObjectiuOilTemp - angleActualOilTemp;//diferencia

            }
            angleActualOilTemp += difOilTemp / 8;
        }

        public string test()
        {
            return 
                "OIL: " + oilPressAgulla.ToString() + " - " + angleActualOilPress.ToString() +" - "+ angleActualOilTemp.ToString() + Environment.NewLine;
            
        }
    }
}
