/*
 * Mirrors five navigation display values between PeltaFen and static fields: track, displacement,
 * track to the next waypoint, ground speed and heading. update reads them in that order, and save
 * writes them back in the same order. Callers read the public fields between calls and can change
 * them before save.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class HSI : Instrument
    {
        public static int offsetTrack = 0x00f9;
        public static int offsetDisplacement = 0x00fd;
        public static int offsetTrackNextWP = 0x0101;
        public static int offsetGroundSpeed = 0x001c;
        public static int offsetHeading = 0x001e;

        public static float valueTrack = 0;
        public static float valueDisplacement = 0;
        public static float valueTrackNextWP = 0;
        /// <summary>
        /// This is the only field that is not a float. It is a ushort, which fits its offset
        /// sitting two bytes below the heading offset.
        /// </summary>
        public static ushort valueGroundSpeed = 0;
        public static float valueHeading = 0;

        public static void update()
        {
            PeltaFen.Read(offsetTrack, ref valueTrack);
            PeltaFen.Read(offsetDisplacement, ref valueDisplacement);
            PeltaFen.Read(offsetTrackNextWP, ref valueTrackNextWP);
            PeltaFen.Read(offsetGroundSpeed, ref valueGroundSpeed);
            PeltaFen.Read(offsetHeading, ref valueHeading);
        }

        public static void save()
        {
            PeltaFen.Write(offsetTrack, valueTrack);
            PeltaFen.Write(offsetDisplacement, valueDisplacement);
            PeltaFen.Write(offsetTrackNextWP, valueTrackNextWP);
            PeltaFen.Write(offsetGroundSpeed, valueGroundSpeed);
            PeltaFen.Write(offsetHeading, valueHeading);
        }
        }
}
