/*
 * Mirrors pitch and bank as static floats: update reads both from PeltaFen at offsets four bytes
 * apart, and save writes both back in the same order.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Attitude : Instrument
    {
        public static int offsetPitch = 0x0003;
        public static int offsetBank = 0x0007;

        public static float pitchValue = 0;
        public static float bankValue = 0;

        public static void update()
        {
            PeltaFen.Read(offsetPitch, ref pitchValue);
            PeltaFen.Read(offsetBank, ref bankValue);
        }

        public static void save()
        {
            PeltaFen.Write(offsetPitch, pitchValue);
            PeltaFen.Write(offsetBank, bankValue);
        }
    }
}
