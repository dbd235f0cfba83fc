/*
 * Keeps the single-byte landing gear values FL, FR and R at consecutive offsets 0x9e, 0x9f and
 * 0xa0. update reads them from PeltaFen and save writes them back, both in FR, FL, R order.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class LandingGear : Instrument
    {
        public static int offsetFL = 0x009e;
        public static int offsetFR = 0x009f;
        public static int offsetR = 0x00a0;

        public static byte valueFR = 0;
        public static byte valueFL = 0;
        public static byte valueR = 0;

        public static void update()
        {
            PeltaFen.Read(offsetFR, ref valueFR);
            PeltaFen.Read(offsetFL, ref valueFL);
            PeltaFen.Read(offsetR, ref valueR);
        }

        public static void save()
        {
            PeltaFen.Write(offsetFR, valueFR);
            PeltaFen.Write(offsetFL, valueFL);
            PeltaFen.Write(offsetR, valueR);
        }
    }
}
