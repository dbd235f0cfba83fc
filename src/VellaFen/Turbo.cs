/*
 * Converts one raw reading into a needle angle that cannot go below -130 and eases the public
 * actual angle an eighth of the way toward it on each update. updateValues must run first to
 * refresh the reading.
 */
namespace SolvoRio.Models.VellaFen
{
    public class Turbo
    {
        #region Vars

        public static bool updated = false;
        
        private static int turboOffset = 0x3850;
        private static double turboResult = 0;
        private static double turbo = 0;

        private static double angleObjectiuAgulla = 0;
        public static double angleActualAgulla = 0;

        public static double difAgulla = 0;

        #endregion

        #region Read
        public static bool loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(turboOffset, ref turboResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            // Subtracts 458.67 and floors the result at 1300, so the lowest target is -130.
            // Example: a reading of 1958.67 gives 1500, and (1500 - 1300) * 0.52 - 130 = -26.
            // There is no upper limit.
            turbo = turboResult - (458.67);

            if (turbo < 1300) turbo = 1300;

            angleObjectiuAgulla = ((turbo - 1300) * 0.52f) - 130;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {
            difAgulla = angleObjectiuAgulla - angleActualAgulla;
            angleActualAgulla += difAgulla / 8;
        }

        #endregion

        #region Test

        public string test()
        {
            return "";
        }

        #endregion

    }
}
