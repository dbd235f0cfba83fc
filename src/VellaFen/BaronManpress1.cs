/*
 * Reads one short value through PeltaFen and turns it into a needle angle that eases toward its
 * target on every update call. The needle moves slowly when it is far from the target. update
 * recomputes from the last stored reading, so it can run more often than updateValues.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class BaronManpress1
    {
        #region VARIABLES
        public static bool updated = false;

        #region LECTURES
        private static int ManpressOffset = 0x8c0;
        private static short ManpressResult = 0;
        #endregion

        public static Double AgullaAngleObjectiu = 0;
        public static Double AgullaAngleActual = 0;
        private static Double diff = 0;

        public static bool loaded = false;


        #endregion
        #region ACTUALITZAR VALORS

        public static void updateValues()
        {
            PeltaFen.Read(ManpressOffset, ref ManpressResult);
        }


        public static void update()
        {
            loaded = true;

            updatePositions();
        }

        #endregion
        #region ACTUALITZAR POSICIONS        
        public static void updatePositions()
        {
            // The scaled value is cast to short before multiplying, which drops its fraction:
            // 20480 / 1024 - 10 = 10 gives 96, and 11000 gives 0.74, truncated to 0. Results below
            // zero are clamped to 0.
            AgullaAngleObjectiu = (short)((ManpressResult / (float)(1024)) - 10) * 9.6;
            if (AgullaAngleObjectiu < 0) AgullaAngleObjectiu = 0;

            easing();
        }
        #endregion

        #region EASING
        private static void easing()
        {
            diff = AgullaAngleObjectiu - AgullaAngleActual;
            // Gaps under 15 close by 1/32 of the gap per call; larger gaps move a fixed 0.5 per
            // call, so a 40-degree jump creeps at 0.5 until it is within 15.
            if (Math.Abs(diff) < 15)
            {
                AgullaAngleActual = AgullaAngleActual + (diff / 32);
            }
            else
            {
                AgullaAngleActual = AgullaAngleActual + (diff > 0 ? 0.5f : -0.5f);
            }
        }
        #endregion

        #region TEST
        public string test()
        {
            return "";
        }
        #endregion
    }
}
