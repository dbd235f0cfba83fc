/*
 * Reads one float at 0x0022 into value, and save writes value back, with no conversion in either
 * direction.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class VerticalSpeed : Instrument //0x0022
    {
        public static int offset = 0x0022;
        public static float value = 0;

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
