/*
 * Turns two raw readings into needle angles for a pair of gauges and eases each needle toward its
 * angle. updateValues passes each result field by reference to PeltaFen.Read with its offset.
 * update sets loaded and calls updatePositions. updatePositions converts the stored readings to
 * degrees, then to target angles with a floor of 117, and calls easing. easing moves the public
 * actual angles an eighth of the way toward the targets on each call.
 */
namespace SolvoRio.Models.VellaFen
{
    public class ITT
    {
        #region Vars

        public static bool updated = false;

        protected static int ittOffset1 = 0x2038;
        protected static double ittResult1 = 0;
        protected static int ittOffset2 = 0x2138;
        protected static double ittResult2 = 0;

        protected static double ittResult1Deg = 0;
        protected static double ittResult2Deg = 0;

        protected static double angleObjectiuAgulla1 = 0;
        public static double angleActualAgulla1 = 0;

        protected static double angleObjectiuAgulla2 = 0;
        public static double angleActualAgulla2 = 0;

        public static double difAgulla = 0;

        #endregion

        #region Read & update
        public static bool loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(ittOffset1, ref ittResult1);
            PeltaFen.Read(ittOffset2, ref ittResult2);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            // Worked example: a reading of 818.67 gives (818.67 - 458.67) / 1.8 - 200 = 0 degrees,
            // and 998.67 gives 100.
            ittResult1Deg = (ittResult1 - 458.67) / 1.8f - 200;
            ittResult2Deg = (ittResult2 - 458.67) / 1.8f - 200;

            // Target = degrees * 0.26 + 118, so 0 degrees gives 118 and 100 degrees gives 144.
            angleObjectiuAgulla1 = (ittResult1Deg * 0.26f) + 118;
            angleObjectiuAgulla2 = (ittResult2Deg * 0.26f) + 118;

            // Only the low side is limited: anything under about -3.85 degrees would land below
            // 117 and is held at 117.
            if (angleObjectiuAgulla1 < 117) angleObjectiuAgulla1 = 117;
            if (angleObjectiuAgulla2 < 117) angleObjectiuAgulla2 = 117;

            easing();
        }

        #endregion

        #region Easing

        protected static void easing()
        {

            // Each call closes one eighth of the remaining gap, so a needle starting at 0 with a
            // target of 118 reads 14.75, then about 27.66. difAgulla is scratch space reused for
            // both needles.
            difAgulla = angleObjectiuAgulla1 - angleActualAgulla1;
            angleActualAgulla1 += difAgulla / 8;

            difAgulla = angleObjectiuAgulla2 - angleActualAgulla2;
            angleActualAgulla2 += difAgulla / 8;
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
