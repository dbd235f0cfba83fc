/*
 * Holds the angle of attack as a static float that update reads from PeltaFen at offset 0x0107 and
 * save writes back there.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class AngleAttack : Instrument
    {
        public static int offset = 0x0107;
        public static float AngleAttackValue = 0;

        public static void update()
        {
            PeltaFen.Read(offset, ref AngleAttackValue);
        }

        public static void save()
        {
            PeltaFen.Write(offset, AngleAttackValue);
        }
    }
}
