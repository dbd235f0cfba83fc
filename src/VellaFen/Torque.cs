/*
 * Maps two raw readings to needle angles with a 20-degree offset and separate upper limits, then
 * eases the public actual angles an eighth of the way toward those targets on each update call.
 * updateValues must fill the raw fields first.
 */
namespace SolvoRio.Models.VellaFen
{
    public class Torque
    {
        #region Vars

        public static bool updated = false;
     
        private static int torqueOffset1 = 0x8F4;
        private static int torqueResult1 = 0;
        private static int torqueOffset2 = 0x98C;
        private static int torqueResult2 = 0;

        private static double angleObjectiuAgulla1 = 0;
        public static double angleActualAgulla1 = 0;
        private static double angleObjectiuAgulla2 = 0;
        public static double angleActualAgulla2 = 0;


        public static double difAgulla = 0;

        #endregion

        #region Read

        public static bool loaded = false;

        public static void updateValues()
        {
            PeltaFen.Read(torqueOffset1, ref torqueResult1);
            PeltaFen.Read(torqueOffset2, ref torqueResult2);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            // Worked example: 8192 gives 0.5 * 250 + 20 = 145, and 16384 gives 270, which is under
            // both caps. There is no lower limit, so negative readings give angles below 20.
            angleObjectiuAgulla1 = (torqueResult1 / 16384f) * 250 + 20;
            angleObjectiuAgulla2 = (torqueResult2 / 16384f) * 250 + 20;

            // The first needle stops at 350 and the second at 300. The second cap is reached from
            // a raw value of about 18351.
            if (angleObjectiuAgulla1 > 350) angleObjectiuAgulla1 = 350;
            if (angleObjectiuAgulla2 > 300) angleObjectiuAgulla2 = 300;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {
            difAgulla = angleObjectiuAgulla1 - angleActualAgulla1;
            angleActualAgulla1 += difAgulla / 8;

            difAgulla = angleObjectiuAgulla2 - angleActualAgulla2;
            angleActualAgulla2 += difAgulla / 8;
        }

        #endregion

        #region test
        public string test()
        {
            return "";
        }
        #endregion

    }
}
