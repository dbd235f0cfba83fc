/*
 * Reads two signed 16-bit values at 0x00A1 and 0x00A3, two bytes apart, and writes them back
 * unchanged; negative values pass through as they are.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class TurboPress : Instrument //0x00A1 - 0x00A3
    {
        public static int offset1 = 0x00A1;
        public static short value1 = 0;

        public static int offset2 = 0x00A3;
        public static short value2 = 0;

        public static void update()
        {
            PeltaFen.Read(offset1, ref value1);
            PeltaFen.Read(offset2, ref value2);
        }

        public static void save()
        {
            PeltaFen.Write(offset1, value1);
            PeltaFen.Write(offset2, value2);
        }
    }
}
