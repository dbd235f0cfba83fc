/*
 * Reads two EGT and two CHT values, a battery value, mixture and a combustion flag, and eases
 * angles for one EGT/CHT needle pair and for the two-engine Baron needles; update always
 * recomputes. When PeltaFen.enganys is set and the battery value is nonzero, CHT is raised by a
 * bias that follows the mixture. The bias target stays frozen while the mixture is changing. A
 * one-shot Timer, restarted on every mixture change, turns the bias target back on after 10 s with
 * no change.
 */
using System;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;
using System.Timers;
using System.Runtime.CompilerServices;

namespace SolvoRio.Models.VellaFen
{
    public class EGT_CHT
    {
        #region Offsets
        public static Boolean updated = false;
        private static int egtOffset = 15216;
        private static Double egtResult = 0.0;
        private static int chtOffset = 2280;
        private static Double chtResult = 0.0;

        private static int egtOffset2 = 15024;
        private static Double egtResult2 = 0.0;
        private static int chtOffset2 = 2432;
        private static Double chtResult2 = 0.0;


        private static int battOffset = 10268;
        private static int battResult = 0;

        private static int mixtureOffset = 2192;
        private static Int16 mixtureResult = 0;
        private static Int16 mixtureResultPrev = 0;
        private static int combustionOffset = 2196;
        private static Int16 combustionResult = 0;


        /// <summary>
        /// Replaced by a configured one-shot timer on the first update call.
        /// </summary>
        private static Timer timer = new Timer();
        #endregion

        #region Posicions agulles
        private static Double egtAgulla = 0.0;
        private static Double chtAgulla = 0.0;

        private static Double egtAgullaBaron1 = 0.0;
        private static Double chtAgullaBaron1 = 0.0;
        private static Double egtAgullaBaron2 = 0.0;
        private static Double chtAgullaBaron2 = 0.0;

        private static Boolean batt = true;
        //motor 0
        private static float angleObjectiuEgt = 0.0f;
        public static float angleActualEgt = 0.0f;
        private static float angleObjectiuEgtBaron1 = 0.0f;
        public static float angleActualEgtBaron1 = 0.0f;
        private static float angleObjectiuEgtBaron2 = 0.0f;
        public static float angleActualEgtBaron2 = 0.0f;
        public static float difEgt = 0.0f; 
        public static float angleObjectiuCht = 0.0f;
        public static float angleActualCht = 0.0f;
        public static float angleObjectiuChtBaron1 = 0.0f;
        public static float angleActualChtBaron1 = 0.0f;
        public static float angleObjectiuChtBaron2 = 0.0f;
        public static float angleActualChtBaron2 = 0.0f;
        public static float difCht = 0.0f;
        #endregion

        public static Boolean loaded = false;

        /// <summary>
        /// While false, enganyChtObjectiu keeps its last value, but enganyChtActual keeps easing
        /// toward it.
        /// </summary>
        public static Boolean activaEngany = true;
        public static float enganyChtObjectiu = 0.0f;
        public static float enganyChtActual = 0.0f;



        //--------------------------------------------------------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void updateValues()
        {
            // Synchronized on the type, so these reads and the mixture check do not interleave
            // with timer_Tick.
            PeltaFen.Read(egtOffset, ref egtResult);
            PeltaFen.Read(chtOffset, ref chtResult);

            PeltaFen.Read(egtOffset2, ref egtResult2);
            PeltaFen.Read(chtOffset2, ref chtResult2);

            PeltaFen.Read(battOffset, ref battResult);

            PeltaFen.Read(mixtureOffset, ref mixtureResult);

            if (mixtureResult != mixtureResultPrev)
            {
                // Any mixture change clears the bias flag and restarts the countdown from zero,
                // since Stop followed by Start resets the elapsed time.
                activaEngany = false;
                timer.Stop();
                timer.Start();
                mixtureResultPrev = mixtureResult;
            }

            PeltaFen.Read(combustionOffset, ref combustionResult);

        }

        public static void update()
        {
            // The timer is built on the first update only. Until then, the Stop/Start calls in
            // updateValues act on the default timer created with the field, which is stopped here.
            if (!loaded)
            {
                timer.Stop();
                timer = new Timer();
                timer.Enabled = false;
                // Ten seconds; with AutoReset false the timer fires once per Start.
                timer.Interval = 10000;
                timer.AutoReset = false;
                timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
                // Seeding the previous mixture value here, and turning the bias back on, stops the
                // first read from counting as a mixture change.
                mixtureResultPrev = mixtureResult;
                activaEngany = true;
            }

            loaded = true;
            updatePositions();
        }
        
        /// <summary>
        /// Runs on a timer thread, not on the update caller's thread, and is synchronized with
        /// updateValues. It re-enables the bias once the mixture has been still for the whole
        /// interval.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void timer_Tick(
            System.Object sender, System.EventArgs e)
        {
            activaEngany = true;
            timer.Stop();
            timer.Enabled = false;
        }

        private static void updatePositions()
        {
            // Negative scale clamped to [-91, 0]. Example: 2250 gives -50; 5000 gives -111.1,
            // which is clamped to -91.
            egtAgulla = egtResult / -45;
            if (egtAgulla > 0)
            {
                egtAgulla = 0;
            }
            else if (egtAgulla < -91)
            {
                egtAgulla = -91;
            }

            // The Baron EGT values are not clamped and get +180 later. Example: 2250 gives -50 ×
            // 3.53 = -176.5, so the target is 3.5.
            egtAgullaBaron1 = (egtResult / -45)*3.53;
            egtAgullaBaron2 = (egtResult2 / -45) * 3.53;

            // Any nonzero battery value counts as on.
            batt = Convert.ToBoolean(battResult);
            if (batt)
            {
                if (PeltaFen.enganys)
                {
                    if (activaEngany)
                    {
                        // With combustion, the bias target is (16384 - mixture) / 16384: mixture
                        // 16384 gives 0, 8192 gives 0.5, and 0 gives 1.
                        if (combustionResult == 1)
                        {
                            enganyChtObjectiu = (16384 - mixtureResult) / 16384f;
                        }
                        else
                        {
                            enganyChtObjectiu = 0f;
                        }
                    }
                    // Adds 15% of CHT times the eased bias, in place: 400 with bias 0.5 becomes
                    // 430. The next updateValues replaces chtResult with a fresh read.
                    chtResult += chtResult*0.15*enganyChtActual;
                }

                // el cht es calcula igual per aquests 2 avions.
                chtAgulla = (chtResult - 200) / 3.22;
                // Example: 400 gives (400 - 200) / 3.22 ≈ 62.1; 500 gives 93.2, which is clamped
                // to 93.
                if (chtAgulla < 0)
                {
                    chtAgulla = 0;
                }
                else if (chtAgulla > 93)
                {
                    chtAgulla = 93;
                }
                // per el baron x2 aguxes cht, al grob no es fan servir
                chtAgullaBaron1 = (chtResult - 32) / 1.8f;
                // Engine 1 uses the biased chtResult and engine 2 the unbiased second read.
                // Example: 392 gives 200, then 200 × 0.252 - 125 = -74.6; the floor is -120.
                chtAgullaBaron2 = (chtResult2 - 32) / 1.8f;
                
                chtAgullaBaron1 = chtAgullaBaron1 * 0.252 - 125;
                chtAgullaBaron2 = chtAgullaBaron2 * 0.252 - 125;
                if (chtAgullaBaron1 < -120) chtAgullaBaron1 = -120;
                if (chtAgullaBaron2 < -120) chtAgullaBaron2 = -120;

            }
            else if (!batt)
            {
                // With the battery off only the single CHT target drops to 0; the Baron CHT values
                // keep their last results.
                chtAgulla = 0;
            }

            angleObjectiuCht = (float)chtAgulla;
            angleObjectiuEgt = (float)egtAgulla;
            angleObjectiuChtBaron1 = (float)chtAgullaBaron1;
            angleObjectiuEgtBaron1 = (float)(egtAgullaBaron1 + 180);
            angleObjectiuChtBaron2 = (float)chtAgullaBaron2;
            angleObjectiuEgtBaron2 = (float)(egtAgullaBaron2 + 180);

            easing();

        }

        /// <summary>
        /// Needles close one eighth of the gap per call, while the bias closes only 1/256, so the
        /// bias takes about 178 calls to cover half of a jump.
        /// </summary>
        private static void easing()
        {
            //BARON i CESSNA
            difEgt = angleObjectiuEgt - angleActualEgt;
            angleActualEgt += difEgt / 8;

            difCht = angleObjectiuCht - angleActualCht;
            angleActualCht += difCht / 8;

            difCht = enganyChtObjectiu - enganyChtActual;
            enganyChtActual += difCht / 256;

            //BARON
            difEgt = angleObjectiuEgtBaron1 - angleActualEgtBaron1;
            angleActualEgtBaron1 += difEgt / 8;

            difCht = angleObjectiuChtBaron1 - angleActualChtBaron1;
            angleActualChtBaron1 += difCht / 8;

            difEgt = angleObjectiuEgtBaron2 - angleActualEgtBaron2;
            angleActualEgtBaron2 += difEgt / 8;

            difCht = angleObjectiuChtBaron2 - angleActualChtBaron2;
            angleActualChtBaron2 += difCht / 8;

                
        }

        public String test()
        {
            // Joins the raw and eased EGT and CHT values into one line.
            return "EGT_CHT: " + egtAgulla.ToString() + " - " + angleActualEgt.ToString() + chtAgulla.ToString() + " - " + angleActualCht.ToString() + Environment.NewLine;
        }
    }
}
