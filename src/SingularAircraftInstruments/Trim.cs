/*
 * Reads pitch, yaw and roll floats at 0x007E, 0x0082 and 0x0086 into public fields, and save
 * writes them back in the same order. The three slots are contiguous, and Surface's block starts
 * at the next offset, 0x008A.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Trim : Instrument //0x007E
    {
        public static int offsetPitch = 0x007E;
        public static float PitchValue = 0;

        public static int offsetYaw = 0x0082;
        public static float YawValue = 0;

        public static int offsetRoll = 0x0086;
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
