/*
 * Holds the airspeed as a static ushort that update fills from PeltaFen at offset 0x0001 and save
 * writes back to the same offset.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Airspeed : Instrument
    {
        public static int offset = 0x0001;
        public static ushort airspeedValue = 0;

        public static void update()
        {
            PeltaFen.Read(offset, ref airspeedValue);
        }

        public static void save()
        {
            PeltaFen.Write(offset, airspeedValue);        
        }
    }
}
