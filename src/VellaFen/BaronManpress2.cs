/*
 * Converts a short reading from its own offset into an eased needle angle, using the same scale
 * and easing as BaronManpress1. update recomputes from the last value stored by updateValues, so
 * the needle keeps moving between reads.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class BaronManpress2
    {
        #region VARIABLES
        public static bool updated = false;

        #region LECTURES        
        private static int ManpressOffset = 0x958;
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
            // Truncation to short happens before the 9.6 factor: 15360 / 1024 - 10 = 5 gives 48,
            // and any scaled value below zero ends up as 0.
            AgullaAngleObjectiu = (short)((ManpressResult / (float)(1024)) - 10) * 9.6;
            if (AgullaAngleObjectiu < 0) AgullaAngleObjectiu = 0;

            easing();
        }
        #endregion

        #region EASING
        private static void easing()
        {
            diff = AgullaAngleObjectiu - AgullaAngleActual;
            // Within 15 of the target the needle closes 1/32 of the gap per call; farther away it
            // steps a constant 0.5 toward the target, so large changes take many calls.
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
