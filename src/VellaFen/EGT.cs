/*
 * Reads two values through PeltaFen and eases two needle angles toward targets derived from them,
 * one eighth of the gap per update; update always recomputes and does not use the updated flag.
 */
using System;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;

namespace SolvoRio.Models.VellaFen
{
    public class EGT
    {
        #region Offsets
        public static Boolean updated = false;
        private static int egtOffset = 15216;
        private static Double egtResult = 0;
        private static int egtXplaneOffset = 22280;
        private static float egtXplaneResult = 0; 
        #endregion

        #region Posicions agulles
        private static Double egtAgulla = 0.0;
        private static float angleObjectiuEgt = 0.0f;
        public static float angleActualEgt = 0.0f;
        private static float angleObjectiuGrob115Egt = 0.0f;
        public static float angleActualGrob115Egt = 0.0f;
        private static float difEgt = 0.0f;
        #endregion

        public static bool loaded = false;

        //--------------------------------------------------------
        public static void updateValues()
        {
            PeltaFen.Read(egtOffset, ref egtResult);
            PeltaFen.Read(egtXplaneOffset, ref egtXplaneResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }
        

        private static void updatePositions()
        {
            // The raw value divided by 57.7 becomes the first target directly, with no clamping.
            egtAgulla = egtResult / 57.7;

            angleObjectiuEgt = (float)egtAgulla;

            // Multiplied by 1.8 plus 32, clamped to 1200–1700, then mapped so 1200 gives 0 and
            // 1700 gives 80. Example: 700 gives 1292, then (1292 - 1200) × 0.16 = 14.72.
            angleObjectiuGrob115Egt = (egtXplaneResult * 1.8f) + 32;
            if (angleObjectiuGrob115Egt > 1700) angleObjectiuGrob115Egt = 1700;
            if (angleObjectiuGrob115Egt < 1200) angleObjectiuGrob115Egt = 1200;
            angleObjectiuGrob115Egt = (float)((angleObjectiuGrob115Egt - 1200) * 0.16);

            easing();

        }

        private static void easing()
        {
            difEgt = angleObjectiuEgt - angleActualEgt;
            angleActualEgt += difEgt / 8;

            difEgt = angleObjectiuGrob115Egt - angleActualGrob115Egt;
            angleActualGrob115Egt += difEgt / 8;

        }

        public String test()
        {
            // Returns the unclamped value and the eased angle on one line.
            return "CHT: " + egtAgulla.ToString() +  " - " + angleActualEgt.ToString() + Environment.NewLine;        }
    }
}
