/*
 * Holds the flaps value as a static float that update reads from PeltaFen at offset 0x0079 and
 * save writes back there.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Flaps : Instrument
    {
        public static int offset = 0x0079;

        public static float flapsValue = 0;

        public static void update()
        {
            PeltaFen.Read(offset, ref flapsValue);
        }

        public static void save()
        {
            PeltaFen.Write(offset, flapsValue);
        }
    }
}
