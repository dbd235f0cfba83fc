/*
 * Turns oil pressure readings for two engines into eased needle angles, using one scale for the
 * general gauges and another for the A350 gauges, and parks every needle when the battery reading
 * is 0. updateValues must run first to fill the raw fields, then update computes the targets and
 * calls easing. The general needles close 1/4 of their gap per call and the A350 needles 1/8, so
 * the general ones settle faster.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class Oil_Press
    {
        public static bool updated = false;

        static int oilPressOffset = 0x8c2;
        static int oilPressOffset2 = 0x962;
        static short oilPressResult = 0;
        static short oilPressResult2 = 0;

        static int oilPressA350Offset = 0x3B80;
        static int oilPressA350Offset2 = 0x3AC0;
        static double oilPressA350Result = 0;
        static double oilPressA350Result2 = 0;

        static int battOffset = 0x2828;
        static int battResult = 0;

        static double oilPressAgulla = 0;
        static double oilPressAgulla2 = 0;

        static bool batt = true;

        static float angleObjectiuOilPress = 0;
        public static float angleActualOilPress = 0;

        static float angleObjectiuOilPress2 = 0;
        public static float angleActualOilPress2 = 0;

        static float difOilPress = 0;

        static float angleObjectiuA350OilPress = 0;
        public static float angleActualA350OilPress = 0;

        static float angleObjectiuA350OilPress2 = 0;
        public static float angleActualA350OilPress2 = 0;

        /// <summary>
        /// Actualitzem els valors de pressió d'oli: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(oilPressOffset, ref oilPressResult);
            PeltaFen.Read(oilPressOffset2, ref oilPressResult2);
            PeltaFen.Read(oilPressA350Offset, ref oilPressA350Result);
            PeltaFen.Read(oilPressA350Offset2, ref oilPressA350Result2);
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
            // Any nonzero battery value counts as on; the raw pressure fields are still read, but
            // they are ignored while the battery is off.
            batt = Convert.ToBoolean(battResult);

            if (batt)
            {
                // Example: a raw value of 14300 gives 40. Anything above 28600 is held at 80, and
                // negative readings are held at 0.
                oilPressAgulla = oilPressResult / 357.5;

                if (oilPressAgulla > 80)
                {
                    oilPressAgulla = 80;
                }
                else if (oilPressAgulla < 0)
                {
                    oilPressAgulla = 0;
                }

                oilPressAgulla2 = oilPressResult2 / 357.5;

                if (oilPressAgulla2 > 80)
                {
                    oilPressAgulla2 = 80;
                }
                else if (oilPressAgulla2 < 0)
                {
                    oilPressAgulla2 = 0;
                }


                // A350 needles fall as pressure rises: a raw value of 0 gives 140 and 14400 gives
                // 140 - 50 = 90. These needles are not clamped.
                angleObjectiuA350OilPress = (float)oilPressA350Result / -(0x120) + 140;
                angleObjectiuA350OilPress2 = (float)oilPressA350Result2 / -(0x120) + 140;
            }
            else if (!batt)
            {
                // With the battery off, the general needles go to 0 and the A350 needles to 140,
                // the same angle as a zero reading.
                oilPressAgulla = 0;
                oilPressAgulla2 = 0;

                angleObjectiuA350OilPress = 140;
                angleObjectiuA350OilPress2 = 140;
            }

            angleObjectiuOilPress = (float)oilPressAgulla;
            angleObjectiuOilPress2 = (float)oilPressAgulla2;





            easing();
        }


        static void easing()
        {
            difOilPress = angleObjectiuOilPress - angleActualOilPress;//diferencia
            // A divisor of 4 here against 8 for the A350 needles: from 0 toward 40 the first step
            // reaches 10 here, but only 5 on an A350 needle.
            angleActualOilPress += difOilPress / 4;

            difOilPress = angleObjectiuOilPress2 - angleActualOilPress2;//diferencia
            angleActualOilPress2 += difOilPress / 4;

            difOilPress = angleObjectiuA350OilPress - angleActualA350OilPress;//diferencia
            angleActualA350OilPress += difOilPress / 8;

            difOilPress = angleObjectiuA350OilPress2 - angleActualA350OilPress2;//diferencia
            angleActualA350OilPress2 += difOilPress / 8;
        }

        public string test()
        {
            return 
                "Oil_Press: " + oilPressAgulla.ToString() + " - " + angleActualOilPress.ToString() + " - " + Environment.NewLine;
            
        }
    }
}
