/*
 * Holds the hydraulic level as a static float that update reads from PeltaFen at offset 0x003a and
 * save writes back there.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class HydLevel : Instrument
    {
        public static int offset = 0x003a;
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
