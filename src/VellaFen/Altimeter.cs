/*
 * Converts a raw altitude reading and a raw pressure setting into eased angles for three altimeter
 * needles and a QNH dial shown in inHg or hPa. updateValues fills altimeterResult and
 * altimeterQnhResult through PeltaFen.Read. update marks the gauge loaded and runs
 * updatePositions, which derives target angles from those fields and passes them to easing.
 * Displays read the public angleActual fields, and each update call moves them closer to the
 * targets.
 */
namespace SolvoRio.Models.VellaFen
{
    public class Altimeter
    {
        private static int altimeterOffset = 0x3324;
        public static bool updated = false;
        public static int altimeterResult = 0;
        public static int altimeterToken = 0;
        private static float angleObjectiuAgulla1 = 0;
        private static float angleObjectiuAgulla2 = 0;
        private static float angleObjectiuAgulla3 = 0;
        public static float angleActualAgulla1 = 0;
        public static float angleActualAgulla2 = 0;
        public static float angleActualAgulla3 = 0;
        private static float difAgulla1 = 0;
        private static float difAgulla2 = 0;
        private static float difAgulla3 = 0;

        //QNH
        private static int altimeterQnhOffset = 0x330;
        private static short altimeterQnhResult = 0;
        private static float angleObjectiuQnh = 0;
        private static float angleObjectiuQnhHpa = 0;
        public static float angleActualQnh = 0;
        public static float angleActualQnhHpa = 0;
        private static float difQnh = 0;

        public static bool loaded = false;

        public enum Unitats { hpa, inHG };
        public static Unitats unitatActual = Unitats.inHG;
        /// <summary>
        /// unitatActual is static, so calling this on any instance switches the unit for every
        /// reader of the class, taking effect on the next updatePositions.
        /// </summary>
        public void setUnitats(Unitats u)
        {
            unitatActual = u;
        }

        public static void updateValues()
        {
            PeltaFen.Read(altimeterOffset, ref altimeterResult);
            PeltaFen.Read(altimeterQnhOffset, ref altimeterQnhResult);
        }

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        public static void updatePositions()
        {
            //cada graus mou 2.7777' de l'altimetre . Es a dir cada unitat mou 0.0027777'Alt  1.000'/360o = 2.7777'/grau
            angleObjectiuAgulla1 = altimeterResult/277.77777f;
            angleObjectiuAgulla2 = altimeterResult/ 27.777779f;
            angleObjectiuAgulla3 = altimeterResult / 2.7777777f;
            //qnh
            angleObjectiuQnh = (altimeterQnhResult) / 16f;
            // hPa dial: 2 degrees per unit, 950 at 360; 1013 gives 360 - 126 = 234. Values above
            // about 1070 are clamped to 120.25 degrees, in both units.
            angleObjectiuQnhHpa = 360 - ((angleObjectiuQnh - 950) * 2);
            // angleObjectiuQnh here is the raw setting divided by 16, so a raw 16208 gives 1013
            // and the 234-degree angle described above.
            if (angleObjectiuQnhHpa < 120.25) angleObjectiuQnhHpa = (float)120.25;

            switch (unitatActual)
            {
                case Unitats.hpa:
                    angleObjectiuQnhHpa = 360 - ((angleObjectiuQnh - 950) * 2);
                    if (angleObjectiuQnhHpa < 120.25) angleObjectiuQnhHpa = (float)120.25;
                    break;
                case Unitats.inHG:
                    // Converts hPa to inHg, then puts 28.1 inHg at 360 degrees and moves 100
                    // degrees per inHg: 1013 hPa is about 29.91 inHg, giving about 178.6 degrees.
                    // Results are held between 19 and 367, roughly 31.51 and 28.03 inHg.
                    angleObjectiuQnh = angleObjectiuQnh * 0.029529989f;
                    angleObjectiuQnh = 360 - ((angleObjectiuQnh - 28.100f) * 100);
                    if (angleObjectiuQnh > 367)
                    {
                        angleObjectiuQnh = 367;
                    }
                    else if (angleObjectiuQnh < 19)
                    {
                        angleObjectiuQnh = 19;
                    }
                    break;
                default:
                    angleObjectiuQnh = 0;
                    break;
            }
            easing();
        }

        private static void easing()
        {
            // The altitude needles close half the remaining gap per call and the two QNH angles a
            // quarter, so the pressure dials settle more slowly.
            difAgulla1 = angleObjectiuAgulla1 - angleActualAgulla1;
            angleActualAgulla1 = angleActualAgulla1 + (difAgulla1 / 2);
            difAgulla2 = angleObjectiuAgulla2 - angleActualAgulla2;
            angleActualAgulla2 = angleActualAgulla2 + (difAgulla2 / 2);
            difAgulla3 = angleObjectiuAgulla3 - angleActualAgulla3;
            angleActualAgulla3 = angleActualAgulla3 + (difAgulla3 / 2);

            difQnh = angleObjectiuQnh - angleActualQnh;
            angleActualQnh = angleActualQnh + (difQnh / 4);
            difQnh = angleObjectiuQnhHpa - angleActualQnhHpa;
            angleActualQnhHpa = angleActualQnhHpa + (difQnh / 4);
        }

        
        public string test()
        {
            return "Altimeter test";
        }

    }
}
