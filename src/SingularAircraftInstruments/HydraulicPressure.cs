/*
 * Holds the hydraulic pressure as a static float that update reads from PeltaFen at offset 0x0036
 * and save writes back there.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class HydraulicPressure : Instrument
    {
        public static int offset = 0x0036;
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
