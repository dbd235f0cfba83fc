/*
 * Reads and writes one byte at 0x007D, which sits directly before the float block that Trim reads
 * from 0x007E.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class SwitchTrimSurface : Instrument //0x007D
    {
        public static int offset = 0x007D;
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
