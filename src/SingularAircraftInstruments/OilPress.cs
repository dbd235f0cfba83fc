/*
 * Mirrors the left and right oil pressure values as static floats: update reads both from PeltaFen
 * at offsets 0x0061 and 0x0065, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class OilPress : Instrument
    {
        public static int offsetLeft = 0x0061;
        public static int offsetRight = 0x0065;

        public static float LeftValue = 0;
        public static float RightValue = 0;

        public static void update()
        {
            PeltaFen.Read(offsetLeft, ref LeftValue);
            PeltaFen.Read(offsetRight, ref RightValue);
        }

        public static void save()
        {
            PeltaFen.Write(offsetLeft, LeftValue);
            PeltaFen.Write(offsetRight, RightValue);
        }
    }
}
