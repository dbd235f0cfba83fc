/*
 * Converts two raw bytes into left and right decimal readings and back, using the private Aux
 * fields as the buffers for both directions. update scales each byte as raw × 0.25 + 17, so 12
 * gives 20, and the readable range is 17 to 80.75.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Propeller : Instrument //0x00B3 0x00B4
    {
        private static int offsetLeft = 0x00B3;
        public static decimal LeftValue = 0;
        private static byte LeftAux = 0;


        private static int offsetRight = 0x00B4;
        public static decimal RightValue = 0;
        private static byte RightAux = 0;

        public static void update()
        {
            PeltaFen.Read(offsetLeft, ref LeftAux);
            PeltaFen.Read(offsetRight, ref RightAux);

            LeftValue = LeftAux * 0.25m + 17;
            RightValue = RightAux * 0.25m + 17;
        }

        public static void save()
        {
            // The inverse of the read scale gives the raw value back; values below 17 are written as 0.
            LeftAux = (byte)((LeftValue < 17) ? 0 : (LeftValue - 17) / 0.25m); // trinca ternária
            RightAux = (byte)((RightValue < 17) ? 0 : (RightValue - 17) / 0.25m);

            PeltaFen.Write(offsetLeft, LeftAux);
            PeltaFen.Write(offsetRight, RightAux);
        }
    }
}
