/*
 * Mirrors two float link values, SafetyLink at 0x00a9 and DataLink at 0x00ad, between PeltaFen and
 * static fields; update reads both in that order, and save writes both back in the same order.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class ConnectionLink : Instrument
    {
        public static int offsetSafetyLink = 0x00a9;
        public static int offsetDataLink = 0x00ad;

        public static float safetyLinkValue = 0;
        public static float dataLinkValue = 0;

        public static void update()
        {
            PeltaFen.Read(offsetSafetyLink, ref safetyLinkValue);
            PeltaFen.Read(offsetDataLink, ref dataLinkValue);
        }

        public static void save()
        {
            PeltaFen.Write(offsetSafetyLink, safetyLinkValue);
            PeltaFen.Write(offsetDataLink, dataLinkValue);
        }
    }
}
