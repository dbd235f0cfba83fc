/*
 * Turns engine readings for a left and a right side into ten needle target angles and eases each
 * public actual angle toward its target. updateValues passes eight result fields by reference to
 * PeltaFen.Read with their offsets. update sets loaded and runs updatePositions, which scales
 * those values and caps the tachometer-based targets at 338 before calling easing. Every target
 * uses the same one-eighth easing step. The public difAgulla is shared scratch space for all ten
 * steps.
 */
namespace SolvoRio.Models.VellaFen
{
    public class PropRPM
    {
        #region Vars

        public static bool updated = false;
     

        private static int PropRPMOffset1 = 0x898;
        /// <summary>
        /// Prop and RPM results are 16-bit shorts, so the formulas that divide them by int
        /// constants behave differently from those that divide by float constants.
        /// </summary>
        private static short PropRPMResult1 = 0;
        private static int PropRPMOffset2 = 0x930;
        private static short PropRPMResult2 = 0;

        //Baron RPM offsets
        private static int RPMOffset1 = 0x8C8;
        private static short RPMResult1 = 0;

        private static int RPMOffset2 = 0x960;
        private static short RPMResult2 = 0;

        private static int RPMFractionOffset1 = 0x2408;
        private static double RPMFractionResult1 = 0;

        private static int RPMFractionOffset2 = 0x2508;
        private static double RPMFractionResult2 = 0;
        //end Baron RPM offsets

        private static int RPMN1Offset1 = 0x2010;
        private static double RPMN1Result1 = 0;
        private static int RPMN1Offset2 = 0x2110;
        private static double RPMN1Result2 = 0;



        /// <summary>
        /// Each private target has a public actual partner. Only easing writes the actual value, so
        /// callers read the actual fields to draw the needles.
        /// </summary>
        private static double angleObjectiuAgulla1 = 0;
        public static double angleActualAgulla1 = 0;
        private static double angleObjectiuAgulla2 = 0;
        public static double angleActualAgulla2 = 0;

        private static double angleObjectiuAgullaRPM1 = 0;
        public static double angleActualAgullaRPM1 = 0;
        private static double angleObjectiuAgullaRPM2 = 0;
        public static double angleActualAgullaRPM2 = 0;

        private static double angleObjectiuARPM1 = 0;
        public static double angleActualARPM1 = 0;
        private static double angleObjectiuARPM2 = 0;
        public static double angleActualARPM2 = 0;

        private static double angleObjectiuC90_L = 0;
        public static double angleActualC90_L = 0;
        private static double angleObjectiuC90_R = 0;
        public static double angleActualC90_R = 0;

        private static double angleObjectiuTRPM_C90_L = 0;
        public static double angleActualTRPM_C90_L = 0;
        private static double angleObjectiuTRPM_C90_R = 0;
        public static double angleActualTRPM_C90_R = 0;

        public static double difAgulla = 0;

        //tach
        private static int tachometerOffset = 0x2400;
        private static double tachometerResult = 0;
        private static int tachometerOffset2 = 0x2500;
        private static double tachometerResult2 = 0;
        //end tach

        #endregion

        #region Read

        public static bool loaded = false;
        /// <summary>
        /// Fills the raw fields that updatePositions uses. If it is not called first, the targets
        /// are built from the previous readings or from the initial zeros.
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(PropRPMOffset1, ref PropRPMResult1);
            PeltaFen.Read(PropRPMOffset2, ref PropRPMResult2);

            PeltaFen.Read(RPMOffset1, ref RPMResult1);
            PeltaFen.Read(RPMOffset2, ref RPMResult2);

            PeltaFen.Read(tachometerOffset, ref tachometerResult);
            PeltaFen.Read(tachometerOffset2, ref tachometerResult2);

            PeltaFen.Read(RPMN1Offset1, ref RPMN1Result1);
            PeltaFen.Read(RPMN1Offset2, ref RPMN1Result2);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {

            // Worked example: a raw value of 16384 maps to 305 degrees and 8192 maps to 152.5.
            // Dividing the short by 16384f keeps the fraction.
            angleObjectiuAgulla1 = (PropRPMResult1 / 16384f) * 305;
            angleObjectiuAgulla2 = (PropRPMResult2 / 16384f) * 305;

            // A tachometer reading of 3000 gives 3000 / 100 * 0.85 + 35 = 60.5. The result is cast
            // to float before it is stored in the double.
            angleObjectiuAgullaRPM1 = (float)((tachometerResult / 100) * 0.85) + 35;
            angleObjectiuAgullaRPM2 = (float)((tachometerResult2 / 100) * 0.85) + 35;

            // Only the high side is capped: a tachometer reading of about 35647 or more reaches
            // 338.
            if(angleObjectiuAgullaRPM1 > 338) angleObjectiuAgullaRPM1 = 338;
            if (angleObjectiuAgullaRPM2 > 338) angleObjectiuAgullaRPM2 = 338;

            // N1 of 50 gives 50 * 2.48 + 39 = 163. The C90 targets below use the same scale
            // without the 39 offset, so they give 124.
            angleObjectiuARPM1 = (RPMN1Result1 * 2.48f) + 39;
            angleObjectiuARPM2 = (RPMN1Result2 * 2.48f) + 39;

            angleObjectiuC90_L = (RPMN1Result1 * 2.48f);
            angleObjectiuC90_R = (RPMN1Result2 * 2.48f);

            // PropRPMResult is a short divided by the int 100, so this is integer division. 2250
            // gives 22, then 22 * 0.85 + 50 = 68.7, and changes of less than 100 in the reading
            // can leave the target unchanged.
            angleObjectiuTRPM_C90_L = (float)((PropRPMResult1 / 100) * 0.85) + 50;
            angleObjectiuTRPM_C90_R = (float)((PropRPMResult2 / 100) * 0.85) + 50;

            // Capped at 338 like the tachometer targets. There is no lower limit, so a negative
            // prop reading gives an angle below 50.
            if (angleObjectiuTRPM_C90_L > 338) angleObjectiuTRPM_C90_L = 338;
            if (angleObjectiuTRPM_C90_R > 338) angleObjectiuTRPM_C90_R = 338;

            easing();
        }

        #endregion

        #region Easing

        private static void easing()
        {

            // difAgulla is overwritten before each use, so after the call it holds the gap of the
            // last pair (TRPM_C90_R) only.
            difAgulla = angleObjectiuAgulla1 - angleActualAgulla1;
            angleActualAgulla1 += difAgulla / 8;

            difAgulla = angleObjectiuAgulla2 - angleActualAgulla2;
            angleActualAgulla2 += difAgulla / 8;

            difAgulla = angleObjectiuAgullaRPM1 - angleActualAgullaRPM1;
            angleActualAgullaRPM1 += difAgulla / 8;

            difAgulla = angleObjectiuAgullaRPM2 - angleActualAgullaRPM2;
            angleActualAgullaRPM2 += difAgulla / 8;

            difAgulla = angleObjectiuARPM1 - angleActualARPM1;
            angleActualARPM1 += difAgulla / 8;

            difAgulla = angleObjectiuARPM2 - angleActualARPM2;
            angleActualARPM2 += difAgulla / 8;

            difAgulla = angleObjectiuC90_L - angleActualC90_L;
            angleActualC90_L += difAgulla / 8;

            difAgulla = angleObjectiuC90_R - angleActualC90_R;
            angleActualC90_R += difAgulla / 8;

            difAgulla = angleObjectiuTRPM_C90_L - angleActualTRPM_C90_L;
            angleActualTRPM_C90_L += difAgulla / 8;

            difAgulla = angleObjectiuTRPM_C90_R - angleActualTRPM_C90_R;
            angleActualTRPM_C90_R += difAgulla / 8;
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
