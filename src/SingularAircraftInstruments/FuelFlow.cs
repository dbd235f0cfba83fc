/*
 * Mirrors the left and right fuel flow values as static floats: update reads both from PeltaFen at
 * offsets 0x0046 and 0x004a, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class FuelFlow : Instrument
    {
        public static int offsetLeft = 0x0046;
        public static int offsetRight = 0x004a;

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
