/*
 * Converts a vertical speed reading into needle angles for a vertical speed indicator with three
 * dials. updateValues must run first to read the raw value through PeltaFen into vsiResult. update
 * then marks the instrument loaded and calls updatePositions. updatePositions maps the value to a
 * target angle for the main needle and for the 40 and 60 degree scales, then calls easing to move
 * the shown angles part of the way there. All state is static, so every caller shares one
 * instrument.
 */
namespace SolvoRio.Models.VellaFen
{
    using SolvoRio.Models.General; // Per accedir a PeltaFen i altres queri siguin necessaris

    /// <summary>
    /// Class for VSI instrument.
    /// </summary>
    public class VSI
    {
        /// <summary>
        /// If this instrument has changed.
        /// </summary>
        public static bool updated = false;

        /// <summary>
        /// Offset of VSI instrument.
        /// </summary>
        private static int vsiOffset = 0x2c8;

        /// <summary>
        /// Result from offset.
        /// </summary>
        private static int vsiResult = 0;

        /// <summary>
        /// Result of calc.
        /// </summary>
        private static float vsiResult2 = 0;

        /// <summary>
        /// Final value.
        /// </summary>
        public static double vsiAgulla = 0;

        /// <summary>
        /// Angle objective.
        /// </summary>
        private static float angleObjectiuVsi = 0;

        /// <summary>
        /// Angle actual.
        /// </summary>
        public static float angleActualVsi = 0;

        /// <summary>
        /// Angle objective for the 40 degrees scale.
        /// </summary>
        private static float angleObjectiuVsi40 = 0;

        /// <summary>
        /// Angle actual for the 40 degrees scale.
        /// </summary>
        public static float angleActualVsi40 = 0;

        /// <summary>
        /// Angle objective for the 60 degrees scale.
        /// </summary>
        private static float angleObjectiuVsi60 = 0;

        /// <summary>
        /// Angle actual for the 60 degrees scale.
        /// </summary>
        public static float angleActualVsi60 = 0;

        /// <summary>
        /// Angle difference.
        /// </summary>
        private static float difVsi = 0;

        /// <summary>
        /// If this instrument has been loaded.
        /// </summary>
        public static bool loaded = false;

        /// <summary>
        /// Update cache values.
        /// </summary>
        public static void updateValues()
        {
            // Only refreshes vsiResult; the needle angles don't change until update or
            // updatePositions runs.
            PeltaFen.Read(vsiOffset, ref vsiResult);
        }

        /// <summary>
        /// Update instrument.
        /// </summary>
        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        /// <summary>
        /// Update instrument.
        /// </summary>
        public static void updatePositions()
        {
            // Two scalings of the same raw value: vsiAgulla feeds the main needle's bands and
            // vsiResult2 feeds the 40 and 60 degree tables. For vsiResult 256, vsiAgulla is 1.969
            // and vsiResult2 is about 196.9.
            vsiAgulla = vsiResult * 0.00769;
            vsiResult2 = vsiResult * 60f * 3.28084f / 256f;

            // Aquí es calcula l'angle de l'agulla en funció de la velocitat vertical

            if (vsiAgulla >= 0)
            {
                // Each band starts at 0, 35, 79 or 129 degrees and has its own slope. For
                // vsiAgulla 1.969 this band gives 1.969 / 0.14 = 14.1 degrees. Values just past a
                // band edge, up to the .1 margin, stay in the earlier band, and exactly 0 is left
                // unchanged.
                if (vsiAgulla > 0 &
                    vsiAgulla < 5.1)
                {
                    vsiAgulla = (vsiAgulla) / 0.14;
                }
                else if (vsiAgulla > 5 &
                        vsiAgulla < 10.1)
                {
                    // For vsiResult 1000, vsiAgulla is 7.69, giving 35 + 2.69 / 0.11 = 59.5
                    // degrees.
                    vsiAgulla = (35) + (vsiAgulla - 5) / (0.11);
                }
                else if (vsiAgulla > 10 &
                        vsiAgulla < 15.1)
                {
                    vsiAgulla = (79) + (vsiAgulla - 10) / (0.1);
                }
                else if (vsiAgulla > 15 &
                        vsiAgulla < 20.1)
                {
                    vsiAgulla = (129) + (vsiAgulla - 15) / (0.11);
                }
                else if (vsiAgulla > 20)
                {
                    // Beyond 20 the main needle is pinned at 174 degrees.
                    vsiAgulla = 174;
                }
            }
            else if (vsiAgulla < 0)
            {
                // Negative readings mirror the positive bands with slightly different divisors.
                // The result is negated so the needle swings the other way.
                if (vsiAgulla < 0 &
                    vsiAgulla > -5)
                {
                    vsiAgulla = -1 * ((vsiAgulla) / -0.145);
                }
                else if (vsiAgulla < -5 &
                        vsiAgulla > -10)
                {
                    vsiAgulla = -1 * ((35) - (vsiAgulla + 5) / (0.115));
                }
                else if (vsiAgulla < -10 &
                        vsiAgulla > -15)
                {
                    vsiAgulla = -1 * ((79) - (vsiAgulla + 10) / (0.1));
                }
                else if (vsiAgulla < -15 &
                        vsiAgulla > -20)
                {
                    vsiAgulla = -1 * ((129) - (vsiAgulla + 15) / (0.115));
                }
                else if (vsiAgulla < -20)
                {
                    vsiAgulla = -174;
                }
            }


            // Es guarda l'angle objectiu pel pla principal
            angleObjectiuVsi = (float)vsiAgulla;


            // Es calcula l'angle objectiu en funció de la velocitat vertical pel pla 40 i 60 graus
            #region 40, 60
            if (vsiResult2 >= 0 & vsiResult2 <= 500)
            {
                // Up to 1000 both scales share one curve: 0.07 degrees per unit to 35 at 500, then
                // 0.088 per unit to 79 at 1000. For vsiResult2 196.9 both targets are 13.8.
                angleObjectiuVsi40 = vsiResult2 * 0.07f;
                angleObjectiuVsi60 = vsiResult2 * 0.07f;
            }
            else if (vsiResult2 > 500 & vsiResult2 <= 1000)
            {
                angleObjectiuVsi40 = (35f) + ((float)(vsiResult2 - 500)) * (0.088f);
                angleObjectiuVsi60 = (35f) + ((float)(vsiResult2 - 500)) * (0.088f);
            }

            // Above 1000 the scales part. These are separate ifs, so each overwrites its own
            // target only within its range. The 40 scale uses 0.031 per unit up to 4000 and the 60
            // scale uses 0.0186 per unit up to 6000, both reaching 172 there; beyond that each is
            // set to 174.
            if (vsiResult2 > 1000 & vsiResult2 <= 4000)
            {
                angleObjectiuVsi40 = (79f) + ((float)(vsiResult2 - 1000)) * (0.031f);
            }
            if (vsiResult2 > 1000 & vsiResult2 <= 6000)
            {
                angleObjectiuVsi60 = (79f) + ((float)(vsiResult2 - 1000)) * (0.0186f);
            }
            if (vsiResult2 > 4000) angleObjectiuVsi40 = 174;
            if (vsiResult2 > 6000) angleObjectiuVsi60 = 174;


            // The negative half mirrors the positive one with the signs flipped. A reading of
            // exactly 0 was handled above and matches none of these conditions.
            if (vsiResult2 < 0 & vsiResult2 >= -500)
            {
                angleObjectiuVsi40 = vsiResult2 * 0.07f;
                angleObjectiuVsi60 = vsiResult2 * 0.07f;
            }
            else if (vsiResult2 < -500 & vsiResult2 >= -1000)
            {
                angleObjectiuVsi40 = (-35f) + ((float)(vsiResult2 + 500)) * (0.088f);
                angleObjectiuVsi60 = (-35f) + ((float)(vsiResult2 + 500)) * (0.088f);
            }

            if (vsiResult2 < -1000 & vsiResult2 >= -4000)
            {
                angleObjectiuVsi40 = (-79f) + ((float)(vsiResult2 + 1000)) * (0.031f);
            }
            if (vsiResult2 < -1000 & vsiResult2 >= -6000)
            {
                angleObjectiuVsi60 = (-79f) + ((float)(vsiResult2 + 1000)) * (0.0186f);
            }
            if (vsiResult2 < -4000) angleObjectiuVsi40 = -174;
            if (vsiResult2 < -6000) angleObjectiuVsi60 = -174;

            #endregion

            // Es fa l'animació de easing
            easing();
        }

        /// <summary>
        /// Moves the needles an eighth of the way toward their objective angles.
        /// </summary>
        private static void easing()
        {
            //--
            //Angulo de aguja principal
            //--
            difVsi = angleObjectiuVsi - angleActualVsi;
            // Closes one eighth of the remaining gap per call. From 0 toward a target of 80 the
            // needle shows 10, then 18.75, then about 26.4. It approaches the target gradually, at
            // a pace set by how often updatePositions runs.
            angleActualVsi = angleActualVsi + (difVsi / 8);

            //--
            //Angulo de aguja 40 grados
            //--
            difVsi = angleObjectiuVsi40 - angleActualVsi40;
            angleActualVsi40 = angleActualVsi40 + (difVsi / 8);

            //--
            //Angulo de aguja 60 grados
            //--
            difVsi = angleObjectiuVsi60 - angleActualVsi60;
            angleActualVsi60 = angleActualVsi60 + (difVsi / 8);
        }

        /// <summary>
        /// Only for testing values of VSI instrument.
        /// </summary>
        public string test()
        {
            string tmp;
            // Shows the main-needle target next to the eased angle, so their gap shows how far
            // easing still has to go.
            tmp = "VSI: " + vsiAgulla.ToString() + " - " + angleActualVsi.ToString() + System.Environment.NewLine;
            return tmp;
        }
    }
}
