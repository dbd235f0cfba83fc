namespace SolvoRio.Models.VellaFen
{
    /// <summary>
    /// Turbine fuel flow needles. Each engine has a generic needle and a C90 needle, which differ
    /// only in their zero offset.
    /// </summary>
    public class TurbineFuelFlow
    {
        public static bool updated = false;

        static int TurbineFuelFlowOffset1 = 0x910;
        static double TurbineFuelFlowResult1 = 0;
        static int TurbineFuelFlowOffset2 = 0x9B8;
        static double TurbineFuelFlowResult2 = 0;

        static double angleObjectiuAgulla1 = 0;
        public static double angleActualAgulla1 = 0;

        static double angleObjectiuAgulla2 = 0;
        public static double angleActualAgulla2 = 0;

        static double angleObjectiuAgullaC90_L = 0;
        public static double angleActualAgullaC90_L = 0;

        static double angleObjectiuAgullaC90_R = 0;
        public static double angleActualAgullaC90_R = 0;

        public static double difAgulla = 0;

        /// <summary>
        /// Actualitzem els valors de fuel flow: les dades i la posició dels indicadors
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(TurbineFuelFlowOffset1, ref TurbineFuelFlowResult1);
            PeltaFen.Read(TurbineFuelFlowOffset2, ref TurbineFuelFlowResult2);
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
            
            
            // Generic needles start at 118 and are capped at 370. Example: 100 gives 149.
            angleObjectiuAgulla1 = TurbineFuelFlowResult1 * 0.31f + 118;
            angleObjectiuAgulla2 = TurbineFuelFlowResult2 * 0.31f + 118;

            // The C90 needles use an offset of 110 and have no upper cap.
            angleObjectiuAgullaC90_L = TurbineFuelFlowResult1 * 0.31f + 110;
            angleObjectiuAgullaC90_R = TurbineFuelFlowResult2 * 0.31f + 110;

            if (angleObjectiuAgulla1 > 370) angleObjectiuAgulla1 = 370;
            if (angleObjectiuAgulla2 > 370) angleObjectiuAgulla2 = 370;

            easing();
        }
        /// <summary>
        /// Efectuem l'efecte de inèrcia a les agulles. Com més inèrcia més dilueix el canvi de posició
        /// entre dos posicions al points d'actualització (reflex), donant una fals efecte de forat entre
        /// la posició anterior i l'actual. Convé que no sigui gegant, però tampoc massa poc, ja que
        /// "s'aprecia" al final la posició ràpida.
        /// </summary>
        static void easing()
        {
            difAgulla = angleObjectiuAgulla1 - angleActualAgulla1;//diferencia
            angleActualAgulla1 += difAgulla / 8;

            difAgulla = angleObjectiuAgulla2 - angleActualAgulla2;//diferencia
            angleActualAgulla2 += difAgulla / 8;


            difAgulla = angleObjectiuAgullaC90_L - angleActualAgullaC90_L;//diferencia
            angleActualAgullaC90_L += difAgulla / 8;

            difAgulla = angleObjectiuAgullaC90_R - angleActualAgullaC90_R;//diferencia
            angleActualAgullaC90_R += difAgulla / 8;
            
        }
        public string test()
        {
            return "";
        }
    }
}
