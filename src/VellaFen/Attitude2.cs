/*
 * Reads pitch, bank, the flight-director pitch, bank and active values, and two electrical values,
 * then turns them into eased positions held in the public Actual fields. The updated flag links
 * the calls: updateValues sets it, update recomputes only while it is set, and updatePositions
 * clears it, so each read yields at most one easing step. The horizon offset rotates pitch,
 * clamped to ±30, by the bank angle. The flight-director cue does the same with the pitch and bank
 * differences, with the pitch difference clamped to ±50.
 */
using System;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;

namespace SolvoRio.Models.VellaFen
{
    /// <summary>
    /// Static gauge state for the attitude indicator: updateValues fills the raw results from
    /// PeltaFen, update turns them into eased needle positions. All state is static, so there is only
    /// one attitude gauge per process.
    /// </summary>
    public class Attitude2
    {
         #region Offsets
         ///AIRCRAFT PITCH
         public static Boolean updated = false;
        public static int pitchOffset = 12144;
        public static double pitchResult = 0.0;
         ///AIRCRAFT BANK
        public static int bankOffset = 12152;
        public static double bankResult = 0.0;
         ///FLIGHT DIRECTOR
        public static int flightDirectorActiveOffset = 12000;
        /// <summary>
        /// Only a value of exactly 1 makes flightDirectorActive true.
        /// </summary>
        public static int flightDirectorActiveResult = 0;
        public static int pitchFDOffset = 12008;
        public static double pitchFDResult = 0.0;
        public static int bankFDOffset = 12016;
        public static double bankFDResult = 0.0;

         
         #endregion

         #region Posicions agulles
         /// <summary>
         /// Pitch clamped to ±30; it is the length of the offset that the bank angle rotates into X
         /// and Y.
         /// </summary>
         private static Double posicioPitch = 0.0;
        private static Double posicioPitchDigitalObjectiu = 0.0;
        private static Double posicioPitchFDDigitalObjectiu = 0.0;
        public static Double posicioPitchDigitalActual = 0.0;
        public static Double posicioPitchFDDigitalActual = 0.0;
        private static Double posicioXObjectiu = 0.0;
        private static Double posicioYObjectiu = 0.0;
        public static float posicioXActual = 0.0f;
        public static float posicioYActual = 0.0f;
        private static Double posicioXDigitalObjectiu = 0.0;
        private static Double posicioYDigitalObjectiu = 0.0;
        public static float posicioXDigitalActual = 0.0f;
        public static float posicioYDigitalActual = 0.0f;
        private static Double FDposicioPitch = 0.0;
        private static Double FDposicioXObjectiu = 0.0;
        private static Double FDposicioYObjectiu = 0.0;
        public static float FDposicioXActual = 0.0f;
        public static float FDposicioYActual = 0.0f;
        /// <summary>
        /// Scratch gap reused by every eased value in easing; it carries no meaning from one step
        /// to the next.
        /// </summary>
        private static Double posicioDif = 0.0;
        private static Double angleObjectiu = 0.0;
        public static float angleActual = 0.0f;
        private static Double FDangleObjectiu = 0.0;
        public static float FDangleActual = 0.0f;    
        public static bool flightDirectorActive = false;
        #endregion

         #region Electric
         private static int vor2BattOffset = 10268;
        private static int vor2BattResult = 0;
        private static int vor2AvionicsOffset = 11904;
        private static int vor2AvionicsResult = 0;
        public static bool batt = false;
         #endregion
        
        /// <summary>
        /// Set on every update call and never cleared in this class.
        /// </summary>
        public static bool loaded = false;

        public static void updateValues()
        {
            // Digital
            PeltaFen.Read(pitchOffset, ref pitchResult);
            PeltaFen.Read(bankOffset, ref bankResult);
            PeltaFen.Read(pitchFDOffset, ref pitchFDResult);
            PeltaFen.Read(bankFDOffset, ref bankFDResult);
            PeltaFen.Read(flightDirectorActiveOffset, ref flightDirectorActiveResult);


            PeltaFen.Read(vor2BattOffset, ref vor2BattResult);
            PeltaFen.Read(vor2AvionicsOffset, ref vor2AvionicsResult);

            updated = true;
        }

        public static void update()
        {
            loaded = true;
            // Without a new read, update returns without easing, so calling update more often than
            // updateValues does not make the needles move faster.
            if (updated) updatePositions();
        }

        public static void updatePositions()
        {
            // Both electrical reads must equal 1; 0 or any other value leaves batt false.
            batt = (vor2BattResult == 1) && (vor2AvionicsResult == 1);
            flightDirectorActive = (flightDirectorActiveResult == 1);

            posicioPitch = pitchResult > 30 ? 30 : pitchResult < -30 ? -30 : pitchResult;
            angleObjectiu = MathHelper.ToRadians(bankResult);
            // Example: pitch 10 and bank 30° give X = -sin(0.524)·10 = -5 and Y = cos(0.524)·10 ≈
            // 8.66; at zero bank X is 0 and Y equals the clamped pitch.
            posicioXObjectiu = Math.Sin(angleObjectiu) * -posicioPitch;
            posicioYObjectiu = Math.Cos(angleObjectiu) * posicioPitch;
            // Digital
            posicioPitchDigitalObjectiu = pitchResult;
            // The digital pitch targets are eased but not clamped, unlike the horizon offset.
            posicioPitchFDDigitalObjectiu = pitchFDResult;
            // Flight director
            FDposicioPitch = pitchResult - pitchFDResult;
            // Example: pitch 5 and flight-director pitch 65 give -60, which is clamped to -50.
            FDposicioPitch = FDposicioPitch > 50 ? 50 : FDposicioPitch < -50 ? -50 : FDposicioPitch;
            FDangleObjectiu = MathHelper.ToRadians(bankResult - bankFDResult);
            FDposicioXObjectiu = Math.Sin(FDangleObjectiu) * -FDposicioPitch;
            FDposicioYObjectiu = Math.Cos(FDangleObjectiu) * FDposicioPitch;


            easing();

            // Cleared only after easing, so a later update without a new read leaves every
            // position unchanged.
            updated = false;
        }

        /// <summary>
        /// Each value moves one eighth of its remaining gap per call, so the gap shrinks to (7/8)^n
        /// of its start; closing 90% of a jump takes 18 calls.
        /// </summary>
        private static void easing()
        {
            posicioDif = posicioXObjectiu - posicioXActual;
            posicioXActual += (float)posicioDif / 8;
            posicioDif = posicioYObjectiu - posicioYActual;
            posicioYActual += (float)posicioDif / 8;
            // Digital
            posicioDif = posicioPitchDigitalObjectiu - posicioPitchDigitalActual;
            posicioPitchDigitalActual += (float)posicioDif / 8;

            posicioDif = posicioPitchFDDigitalObjectiu - posicioPitchFDDigitalActual;
            posicioPitchFDDigitalActual += (float)posicioDif / 8;

            posicioDif = posicioYDigitalObjectiu - posicioYDigitalActual;
            posicioYDigitalActual += (float)posicioDif / 8;
            

            // Angle principal (imatge agulla)
            posicioDif = angleObjectiu - angleActual;
            // When the gap exceeds 1 rad and the needle sits past 2.9845 rad either way, the
            // needle is shifted by a full turn so it crosses the ±π seam the short way. Example:
            // current 3.0 and target -3.0 give a gap of -6.0; the needle becomes 3.0 - 2π ≈
            // -3.283, the new gap is 0.283 and the step is about 0.035.
            if (Math.Abs(posicioDif) >  1 && Math.Abs(angleActual) > 2.9845130209103035)
            {
                angleActual = (float)(posicioDif > 0 ? angleActual + 2 * Math.PI : angleActual - 2 * Math.PI);
                posicioDif = angleObjectiu - angleActual;
            }
            angleActual += (float)posicioDif / 8;
            // Flight director
            posicioDif = FDposicioXObjectiu - FDposicioXActual;
            FDposicioXActual += (float)posicioDif / 8;

            posicioDif = FDposicioYObjectiu - FDposicioYActual;
            FDposicioYActual += (float)posicioDif / 8;

            posicioDif = FDangleObjectiu - FDangleActual;
            // Same seam handling for the flight-director angle, which comes from the bank
            // difference.
            if (Math.Abs(posicioDif) > 1 && Math.Abs(FDangleActual) > 2.9845130209103035)
            {
                FDangleActual = (float)(posicioDif > 0 ? FDangleActual + 2 * Math.PI : FDangleActual - 2 * Math.PI);
                posicioDif = FDangleObjectiu - FDangleActual;
            }
            FDangleActual += (float)posicioDif / 8;
        }

        /// <summary>
        /// Instance method, unlike the rest of the class; it returns an empty string and reads no
        /// state.
        /// </summary>
        public String test()
        {
            return "";
        }
    }
}
