/*
 * Turns raw manifold pressure, fuel pressure, tachometer and combustion readings into smoothly
 * moving gauge needle angles, with one set of scale and limit rules per cockpit type. Callers run
 * updateValues to pull the raw numbers through PeltaFen.Read into static fields, then update(ct),
 * which computes a target angle for each needle and lets easing move the public angleActual fields
 * a fraction of the way toward it. All state is static, so every caller shares one set of needles.
 * Needles carry over from earlier calls, so how far a needle moves depends on how often update
 * runs.
 */
using SolvoRio.Models.General;
using static SolvoRio.Models.General.Cockpit;
using System;

namespace SolvoRio.Models.VellaFen
{
    public class ManFuelPress
    {
        public static bool updated = false;

        /// <summary>
        /// Each offset is handed to PeltaFen.Read together with the Result field beside it, and
        /// that Result field keeps its value until the next updateValues call.
        /// </summary>
        static int manifoldPressOffset = 0x37E8;
        static double manifoldPressResult = 0;

        static int fuelPressOffset = 0x8f8;
        static int fuelPressResult = 0;
        static int fuelPressOffset2 = 0x990;
        static int fuelPressResult2 = 0;

        /// <summary>
        /// Target angles after scaling and clamping but before easing; a cockpit case that does not
        /// assign one leaves the value from an earlier call in place.
        /// </summary>
        static double manifoldPressAgulla = 0;
        static double manifoldPressAgullac182 = 0;
        static double fuelPressAgulla = 0;
        static double fuelPressAgulla2 = 0;

        /// <summary>
        /// Objectiu fields are the eased targets, Actual fields are the public positions callers
        /// draw, and dif fields are scratch space that easing reuses.
        /// </summary>
        static float angleObjectiuManifoldPress = 0;
        public static float angleActualManifoldPress = 0;
        static float difManifoldPress = 0;

        static float angleObjectiuFuelPress = 0;
        public static float angleActualFuelPress = 0;
        static float difFuelPress = 0;

        static float angleObjectiuFuelPressGrob115 = 0;
        public static float angleActualFuelPressGrob115 = 0;

        static float angleObjectiuFuelPress2 = 0;
        public static float angleActualFuelPress2 = 0;
        static float difFuelPress2 = 0;

        static float angleObjectiuManifoldPressc182 = 0;
        public static float angleActualManifoldPressc182 = 0;
        static float difManifoldPressc182 = 0;

        static int tachometerOffset = 0x88C;
        static short tachometerResult = 0;
        static int engineCombustionOffset = 0x894;
        static short engineCombustionResult = 0;

        /// <summary>
        /// Extra fuel needle deflection from the boost pump; easing moves the Actual value toward
        /// the Objectiu value by 1/64 of the gap per call.
        /// </summary>
        static float incrementPumpObjectiu = 0;
        static float incrementPumpActual = 0;

        /// <summary>
        /// Cessna172 has no case of its own in updatePositions, so this starting value falls
        /// through to the default branch.
        /// </summary>
        public static CockpitType ct = CockpitType.Cessna172;

        /// <summary>
        /// Actualitzam els valors de manifold i fuel press: les dades i la posició de l'agulla
        /// </summary>
        public static void updateValues()
        {
            // Only reads raw values; no needle moves until update is called afterwards.
            PeltaFen.Read(manifoldPressOffset, ref manifoldPressResult);
            PeltaFen.Read(fuelPressOffset, ref fuelPressResult);
            PeltaFen.Read(fuelPressOffset2, ref fuelPressResult2);
            PeltaFen.Read(engineCombustionOffset, ref engineCombustionResult);
            PeltaFen.Read(tachometerOffset, ref tachometerResult);
        }

        public static bool loaded = false;
        /// <summary>
        /// The switch in updatePositions uses the argument, and the static ct field is set only
        /// after the positions have been computed.
        /// </summary>
        public static void update(CockpitType ct)
        {
            loaded = true;
            updatePositions(ct);
            ManFuelPress.ct = ct;
        }



        /// <summary>
        /// Actualitzam la posició dels indicadors
        /// </summary>
        public static void updatePositions(CockpitType ct)
        {
            /*Pressió del motor*/
            manifoldPressAgullac182 = manifoldPressResult / 70.7262;
            // Example: manifoldPressResult 2121.786 gives 30, and (30 - 10) * -3.6 gives -72. This
            // needle is computed for every cockpit type, not only the 182.
            manifoldPressAgullac182 = (manifoldPressAgullac182 - 10d) * -3.6;

            // Keeps this needle within -90..0, so raw values below the zero point of 10 pin it at
            // 0.
            if (manifoldPressAgullac182 < -90) manifoldPressAgullac182 = -90;
            else if (manifoldPressAgullac182 > 0) manifoldPressAgullac182 = 0;

            // While PeltaFen.enganys is set, the fuel needle follows the tachometer plus the eased
            // pump deflection instead of the fuel pressure reading.
            if (PeltaFen.enganys)
            {
                incrementPumpObjectiu = Anunciator.BoostPump == Anunciator.Estats.on ? -15 : 0;
                fuelPressAgulla = (double)(tachometerResult * -0.00714111f) + incrementPumpActual;
            }

            // The manifold needle is set in every branch except Generic2. The fuel needles use
            // negative scales, clamped to -170..0, in every branch except Generic2, which uses
            // positive scales clamped to 0..260.
            switch (ct)
            {
                case CockpitType.Cessna182:
                    manifoldPressAgulla = manifoldPressResult / 70.7262;
                    // Example: a value of 30 after the division gives (30 - 10) * 6.8 = 136,
                    // inside the 0..170 limit.
                    manifoldPressAgulla = (manifoldPressAgulla - 10d) * 6.8;

                    if (manifoldPressAgulla > 170) manifoldPressAgulla = 170;
                    else if (manifoldPressAgulla < 0) manifoldPressAgulla = 0;


                    if (PeltaFen.enganys)
                    {
                        incrementPumpObjectiu = Anunciator.BoostPump == Anunciator.Estats.on ? -15 : 0;
                        fuelPressAgulla = (double)(tachometerResult * -0.00714111f) + incrementPumpActual;
                    }
                    else
                    {
                        // Without enganys, fuel pressure scales directly: fuelPressResult 288
                        // gives -17 and 2880 gives -170.
                        fuelPressAgulla = (fuelPressResult / (double)0x120) * -17d;

                        if (fuelPressAgulla < -170) fuelPressAgulla = -170;
                        else if (fuelPressAgulla > 0) fuelPressAgulla = 0;
                    }

                    // Clamps again so the enganys path, which is not clamped above, also stays
                    // within -170..0.
                    if (fuelPressAgulla < -170) fuelPressAgulla = -170;
                    else if (fuelPressAgulla > 0) fuelPressAgulla = 0;



                    // With combustion at 0 the needle cannot go past -45, and with combustion at 1
                    // it shows at least -5. The boost-off rule after them runs last, so it wins
                    // and returns the needle to 0.
                    if (engineCombustionResult == 0 && fuelPressAgulla < -45) fuelPressAgulla = -45;


                    if (engineCombustionResult == 1 && fuelPressAgulla > -5) fuelPressAgulla = -5;

                    if (engineCombustionResult == 0 && Anunciator.BoostPump == Anunciator.Estats.off) fuelPressAgulla = 0;



                    // The second fuel needle always uses the raw pressure scale, whatever the
                    // enganys setting.
                    fuelPressAgulla2 = (fuelPressResult2 / (double)0x120) * -17d;

                    if (fuelPressAgulla2 < -170) fuelPressAgulla2 = -170;
                    else if (fuelPressAgulla2 > 0) fuelPressAgulla2 = 0;

                    break;

                case CockpitType.MooneyBravo:
                    // Boost pump deflection applies only while combustion is nonzero; the
                    // no-combustion case below sets its own target.
                    incrementPumpObjectiu = Anunciator.BoostPump == Anunciator.Estats.on && engineCombustionResult !=0 ? -15 : 0;

                    manifoldPressAgulla = manifoldPressResult / 70.7262;
                    // Same zero point as the other types, but a smaller slope: 30 after the
                    // division gives (30 - 10) * 4.25 = 85.
                    manifoldPressAgulla = (manifoldPressAgulla - 10d) * 4.25;

                    if (manifoldPressAgulla > 170) manifoldPressAgulla = 170;
                    else if (manifoldPressAgulla < 0) manifoldPressAgulla = 0;

                    

                    // Multiplying by engineCombustionResult zeroes the needle when combustion is
                    // 0. Example with combustion 1 and tachometer 0: 20000 * -0.00384111 = -76.82,
                    // plus the pump term.
                    fuelPressAgulla = ((double)((tachometerResult+20000) * -0.00384111f) + incrementPumpActual) * engineCombustionResult;

                    // With no combustion but the boost pump on, the needle is computed without the
                    // combustion factor and the pump target becomes -10.
                    if (engineCombustionResult==0 && Anunciator.BoostPump == Anunciator.Estats.on)
                    {
                        fuelPressAgulla = (double)((tachometerResult+20000) * -0.00384111f) + incrementPumpActual;
                        incrementPumpObjectiu = -10;
                    }

                    if (engineCombustionResult == 0 && Anunciator.BoostPump == Anunciator.Estats.off) fuelPressAgulla = 0;


                    if (fuelPressAgulla < -170) fuelPressAgulla = -170;
                    else if (fuelPressAgulla > 0) fuelPressAgulla = 0;




                    // The second Mooney fuel needle ignores the tachometer and scales only the
                    // second pressure reading.
                    fuelPressAgulla2 = (fuelPressResult2 / 0x90) * -2.835;

                    if (fuelPressAgulla2 < -170) fuelPressAgulla2 = -170;
                    else if (fuelPressAgulla2 > 0) fuelPressAgulla2 = 0;


                break;

                // This branch never assigns manifoldPressAgulla, so the manifold needle keeps
                // whatever target was set before.
                case CockpitType.Generic2:
                    fuelPressAgulla = (fuelPressResult / 0x90) * 5.2;

                    if (fuelPressAgulla < 0)
                        fuelPressAgulla = 0;
                    else if (fuelPressAgulla > 260)
                        fuelPressAgulla = 260;

                    fuelPressAgulla2 = (fuelPressResult2 / 0x90) * 5.2;

                    if (fuelPressAgulla2 < 0)
                        fuelPressAgulla2 = 0;
                    else if (fuelPressAgulla2 > 260)
                        fuelPressAgulla2 = 260;
                    break;

                default:
                    manifoldPressAgulla = manifoldPressResult / 70.7262;
                    manifoldPressAgulla = (manifoldPressAgulla - 10d) * 6.8;

                    if (manifoldPressAgulla > 170) manifoldPressAgulla = 170;
                    else if (manifoldPressAgulla < 0) manifoldPressAgulla = 0;
                    //Pressió de gasolina

                    fuelPressAgulla = (fuelPressResult / 0x90) * -2.835;

                    if (fuelPressAgulla < -170) fuelPressAgulla = -170;
                    else if (fuelPressAgulla > 0) fuelPressAgulla = 0;


                    fuelPressAgulla2 = (fuelPressResult2 / 0x90) * -2.835;

                    if (fuelPressAgulla2 < -170) fuelPressAgulla2 = -170;
                    else if (fuelPressAgulla2 > 0) fuelPressAgulla2 = 0;
                    break;

            }

            //Fuel Press agulles grob 115

            angleObjectiuFuelPressGrob115 = fuelPressResult / -16.941177f;
            // Piecewise map for the Grob 115 gauge: values below 20 are doubled, 20..60 shift up
            // by 20 into 40..80, and anything above 60 is held at 80, so the map is continuous at
            // 20 (40) and 60 (80). The negative divisor turns positive readings into negative
            // values, which fall into the doubling branch.
            if (angleObjectiuFuelPressGrob115 < 20)
                angleObjectiuFuelPressGrob115 *= 2.0f;
            else if (angleObjectiuFuelPressGrob115 >= 20 && angleObjectiuFuelPressGrob115 <= 60)
            {
                angleObjectiuFuelPressGrob115 = 40f + (angleObjectiuFuelPressGrob115 - 20f);
            }
            else if (angleObjectiuFuelPressGrob115 > 60)
            {
                angleObjectiuFuelPressGrob115 = 80f;
            }

            // Targets are narrowed to float here, which is the type the easing fields use.
            angleObjectiuManifoldPress = (float)manifoldPressAgulla;
            angleObjectiuManifoldPressc182 = (float)manifoldPressAgullac182;
            angleObjectiuFuelPress = (float)fuelPressAgulla;
            angleObjectiuFuelPress2 = (float)fuelPressAgulla2;


            // Easing runs once per updatePositions call, so a needle reaches its target only over
            // several calls.
            easing();
        }
        static void easing()
        {
            // The 1/64 step makes the pump deflection build up slowly: the first call after the
            // pump turns on moves it from 0 to about -0.23 toward -15.
            incrementPumpActual += (incrementPumpObjectiu - incrementPumpActual) / 64;



            difManifoldPress = angleObjectiuManifoldPress - angleActualManifoldPress;//diferencia
            // Each call closes 1/8 of the remaining gap: from 0 toward 136 the needle goes to 17,
            // then 31.875, and so on.
            angleActualManifoldPress += difManifoldPress / 8;

                // Reuses difManifoldPress as scratch space, which is harmless because its earlier
                // value has already been applied.
                difManifoldPress = angleObjectiuManifoldPressc182 - angleActualManifoldPressc182;//diferencia
                angleActualManifoldPressc182 += difManifoldPress / 8;

            difFuelPress = angleObjectiuFuelPress - angleActualFuelPress;//diferencia
            // The fuel needles move 16 times more slowly than the manifold needles: from 0 toward
            // -128 the first step is -1.
            angleActualFuelPress += difFuelPress / 128;

            difFuelPress2 = angleObjectiuFuelPress2 - angleActualFuelPress2;//diferencia
            angleActualFuelPress2 += difFuelPress2 / 128;

            difFuelPress = angleObjectiuFuelPressGrob115 - angleActualFuelPressGrob115;//diferencia
            angleActualFuelPressGrob115 += difFuelPress / 8;
        }

        /// <summary>
        /// Builds a one-line text of the main manifold and fuel values, followed by a line break.
        /// </summary>
        public string test()
        {
            return 
                "MANFUEL PRESS: " + manifoldPressAgulla.ToString() +" - "+ angleActualManifoldPress.ToString() + " - " + fuelPressAgulla.ToString() + "-" + angleActualFuelPress.ToString() + Environment.NewLine;
            
        }
    }
}
