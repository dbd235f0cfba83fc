/*
 * Reads two ushort values at offsets two bytes apart into public fields and writes the same fields
 * back unchanged; nothing is scaled, so callers see the raw values.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class RPM : Instrument //0x0055 
    {
        public static int offset1 = 0x0055;
        public static ushort value1 = 0;
        public static int offset2 = 0x0057;
        public static ushort value2 = 0;
        public static void update()
        {
            PeltaFen.Read(offset1, ref value1);
            PeltaFen.Read(offset2, ref value2);
        }
        public static void save()
        {
            PeltaFen.Write(offset1, value1);
            PeltaFen.Write(offset2, value2);
        }
    }


}
