/*
 * Mirrors the left and right engine intake temperatures as static floats: update reads both from
 * PeltaFen at offsets 0x0069 and 0x006d, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class EngIntakeTemp : Instrument
    {
        public static int offsetLeft = 0x0069;
        public static int offsetRight = 0x006d;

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
