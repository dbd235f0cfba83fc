/*
 * Reads three float angles, pitch, yaw and roll, from offsets four bytes apart starting at 0x008A,
 * and save writes them back unchanged. The block starts where Trim's last float, at 0x0086, ends.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Surface : Instrument //0x008A
    {
        public static int offsetPitch = 0x008A;
        public static float PitchValue = 0;

        public static int offsetYaw = 0x008E;
        public static float YawValue = 0;

        public static int offsetRoll = 0x0092;
        public static float RollValue = 0;

        
        public static void update()
        {
            PeltaFen.Read(offsetPitch, ref PitchValue);
            PeltaFen.Read(offsetYaw, ref YawValue);
            PeltaFen.Read(offsetRoll, ref RollValue);
        }

        public static void save()
        {
            PeltaFen.Write(offsetPitch, PitchValue);
            PeltaFen.Write(offsetYaw, YawValue);
            PeltaFen.Write(offsetRoll, RollValue);
        }
    }
}
