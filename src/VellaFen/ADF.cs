/*
 * Drives two needles, the ADF needle and the OBS card, from raw values read through PeltaFen.
 * updateValues reads the raw needle, OBS and avionics voltage. update then sets loaded and calls
 * updatePositions, which turns them into target angles and has easing move each shown angle part
 * of the way there. If update runs without a prior updateValues, the needles ease toward targets
 * from the last read, or from zero.
 */
using System;
using SolvoRio.Interface;

namespace SolvoRio.Models.VellaFen
{
    public class ADF
    {

        private static int adfAgullaOffset = 3178;
        private static Int16 adfAgullaResult = 0;

        private static int obsOffset = 3180;
        private static Int16 obsResult = 0;

        private static int avionicsVoltageOffset = 10268;
        private static int avionicsVoltageResult = 0;

        public static bool updated = false;
        private static double adfAgulla = 0;//Output
        private static float angleObjectiuAdfAgulla = 0;
        public static float angleActualAdfAgulla = 0;
        private static float difAdfAgulla = 0;
        public static float anlgeActualAdfAgulla_Temp = 0;

        private static float angleObjectiuObs = 0;
        public static float angleActualObs = 0;
        private static float difObs = 0;
        public static float anlgeActualObs_Temp = 0;

        public static bool loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(adfAgullaOffset, ref adfAgullaResult);
            PeltaFen.Read(obsOffset, ref obsResult);
            PeltaFen.Read(avionicsVoltageOffset, ref avionicsVoltageResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            // With no avionics voltage, the needle target is 0. Otherwise each raw unit is 0.0055
            // degrees and negative results wrap, so -1000 gives -5.5 and then 354.5.
            if (avionicsVoltageResult > 0)
            {
                adfAgulla = (adfAgullaResult) * 0.0055;
                if (adfAgulla < 0)
                {
                    adfAgulla = 360 + adfAgulla;
                }
            }
            else
            {
                adfAgulla = 0;
            }
            // The OBS card turns opposite to the raw value: 30 gives 330.
            angleObjectiuObs = 360 - obsResult; 

            angleObjectiuAdfAgulla = (float)adfAgulla;

            easing();
        }
        /// <summary>
        /// Both needles take the short way across 0/360. Actual 350 with target 10 gives a step of
        /// +20, not -340, and actual 10 with target 350 gives -20. Only these window pairs wrap:
        /// above 320 against below 20, and below 80 against above 320.
        /// </summary>
        private static void easing()
        {
            if (angleActualObs > 320 && angleActualObs <= 360 && (angleObjectiuObs >= 0 && angleObjectiuObs < 20))
            {
                difObs = 360 - angleActualObs + angleObjectiuObs;
            }
            else if (angleActualObs < 80 && angleActualObs >= 0 && (angleObjectiuObs <= 360 && angleObjectiuObs > 320))
            {
                difObs = 0 - angleActualObs - (360 - angleObjectiuObs);
            }
            else
            {
                difObs = angleObjectiuObs - angleActualObs;
            }

            // The OBS closes a quarter of the gap per call, so the 350-to-10 case shows 355 next;
            // the result is folded back into the range 0 to 360.
            anlgeActualObs_Temp = anlgeActualObs_Temp + (difObs / 4);

            if (anlgeActualObs_Temp > 360)
            {
                anlgeActualObs_Temp = anlgeActualObs_Temp - 360;
            }
            else if (anlgeActualObs_Temp < 0)
            {
                anlgeActualObs_Temp = 360 + anlgeActualObs_Temp;
            }

            angleActualObs = anlgeActualObs_Temp;


            if (angleActualAdfAgulla > 320 && angleActualAdfAgulla <= 360 && (angleObjectiuAdfAgulla >= 0 && angleObjectiuAdfAgulla < 20))
            {
                difAdfAgulla = 360 - angleActualAdfAgulla + angleObjectiuAdfAgulla;
            }
            else if (angleActualAdfAgulla < 80 && angleActualAdfAgulla >= 0 && (angleObjectiuAdfAgulla <= 360 && angleObjectiuAdfAgulla > 320))
            {
                difAdfAgulla = 0 - angleActualAdfAgulla - (360 - angleObjectiuAdfAgulla);
            }
            else
            {
                difAdfAgulla = angleObjectiuAdfAgulla - angleActualAdfAgulla ;
            }

            // The ADF needle closes an eighth of the gap per call, so it settles more slowly than
            // the OBS.
            anlgeActualAdfAgulla_Temp = anlgeActualAdfAgulla_Temp + (difAdfAgulla / 8);

            if (anlgeActualAdfAgulla_Temp > 360)
            {
                anlgeActualAdfAgulla_Temp = anlgeActualAdfAgulla_Temp - 360;                      
            }
            else if (anlgeActualAdfAgulla_Temp < 0)
            {
                anlgeActualAdfAgulla_Temp = 360+ anlgeActualAdfAgulla_Temp;
            }
            
            // The _Temp field carries the running value, and angleActualAdfAgulla is a copy of it
            // after each step.
            angleActualAdfAgulla = anlgeActualAdfAgulla_Temp;
        }


        public String test()
        {
            return "ADF: " + adfAgulla.ToString() + " - " + angleActualAdfAgulla.ToString() + "-" + angleActualObs.ToString() + Environment.NewLine; 
        }
    }
}
