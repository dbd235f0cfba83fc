/*
 * Mirrors the left and right brake pressure values as static floats: update reads both from
 * PeltaFen at offsets 0x0096 and 0x009A, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class BrakePress : Instrument
    {
        public static int offsetLeft = 0x0096;
        public static int offsetRight = 0x009A;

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
