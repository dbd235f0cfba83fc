/*
 * Mirrors the left and right fuel level values as static floats: update reads both from PeltaFen
 * at offsets 0x002e and 0x0032, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class FuelLevel : Instrument
    {
        public static int offsetLeft = 0x002e;
        public static int offsetRight = 0x0032;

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
