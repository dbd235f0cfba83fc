/*
 * Holds the OAT reading as a static short that update reads from PeltaFen at offset 0x0105 and
 * save writes back there.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class OAT : Instrument
    {
        public static int offset1 = 0x0105;

        public static short OATValue = 0;

        public static void update()
        {
            PeltaFen.Read(offset1, ref OATValue);
        }

        public static void save()
        {
            PeltaFen.Write(offset1, OATValue);
        }
    }
}
