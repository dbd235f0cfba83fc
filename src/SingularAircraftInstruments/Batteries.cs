/*
 * Mirrors the left and right battery values as static floats: update reads both from PeltaFen at
 * offsets 0x0026 and 0x002A, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Batteries : Instrument
    {
        public static int offsetLeft = 0x0026;
        public static int offsetRight = 0x002A;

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
