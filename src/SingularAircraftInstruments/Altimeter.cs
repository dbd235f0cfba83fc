/*
 * Keeps the altimeter reading, an int, and its QNH setting, a short, in static fields that any
 * caller can read or change. update pulls both from PeltaFen at their own offsets, and save pushes
 * both back in the same order.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Altimeter : Instrument
    {
        public static int offsetAltimeter = 0x000b;
        public static int offsetQNH = 0x000f;
        public static int altimeterValue = 0;
        public static short altimeterQNHValue = 0;
        public static void update()
        {
            PeltaFen.Read(offsetAltimeter, ref altimeterValue);
            PeltaFen.Read(offsetQNH, ref altimeterQNHValue);
        }

        public static void save()
        {
            PeltaFen.Write(offsetAltimeter, altimeterValue);
            PeltaFen.Write(offsetQNH, altimeterQNHValue);
        }
    }
}
