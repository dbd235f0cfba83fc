/*
 * Holds the value for pump 1 as a single static byte that update reads from PeltaFen at offset
 * 0x0053 and save writes back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class HydPump1 : Instrument
    {
        public static int offset = 0x0053;
        public static byte value = 0;

        public static void update()
        {
            PeltaFen.Read(offset, ref value);
        }

        public static void save()
        {
            PeltaFen.Write(offset, value);
        }
    }
}
