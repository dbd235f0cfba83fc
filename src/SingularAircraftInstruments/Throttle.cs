/*
 * Reads the left and right float values at 0x0059 and 0x005D, four bytes apart, and writes them
 * back unchanged; the class applies no scaling, clamping or range check.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Throttle : Instrument //0x0059 - 0x005D
    {
        public static int offsetLeft = 0x0059;
        public static float LeftValue = 0;
        public static int offsetRight = 0x005D;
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
