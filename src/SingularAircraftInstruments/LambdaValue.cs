/*
 * Mirrors two short lambda readings at offsets 0x00a5 and 0x00a7, two bytes apart to match their
 * size. update reads both from PeltaFen, and save writes both back.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class LambdaValue : Instrument
    {

        public static int offset1 = 0x00a5;
        public static int offset2 = 0x00a7;

        public static short lambdaValue1 = 0;
        public static short lambdaValue2 = 0;

        public static void update()
        {
            PeltaFen.Read(offset1, ref lambdaValue1);
            PeltaFen.Read(offset2, ref lambdaValue2);
        }

        public static void save()
        {
            PeltaFen.Write(offset1, lambdaValue1);
            PeltaFen.Write(offset2, lambdaValue2);
        }
    }
}
