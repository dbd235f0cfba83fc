/*
 * Reads the rate and ball floats at 0x0011 and 0x0015, four bytes apart, and save writes the same
 * fields back; no scaling or limits are applied.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class TurnCoordinator : Instrument //0x0011 - 0x0015
    {
        public static int offsetRate = 0x0011;
        public static float rate = 0;

        public static int offsetBall = 0x0015;
        public static float ball = 0;

        public static void update()
        {
            PeltaFen.Read(offsetRate, ref rate); 
            PeltaFen.Read(offsetBall, ref ball);
        }

        public static void save()
        {
            PeltaFen.Write(offsetRate, rate);
            PeltaFen.Write(offsetBall, ball);
        }
    }
}
