/*
 * Holds the hydraulic temperature as a static float that update reads from PeltaFen at offset
 * 0x004e and save writes back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class HydraulicTemperature : Instrument
    {
        public static int offset = 0x004e;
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
