/*
 * Mirrors the left and right ammeter readings and the electrical consumption between PeltaFen and
 * static fields. update reads all three, and save writes them back in the same order. The two
 * float offsets are four bytes apart.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Ammeters : Instrument
    {
		public static int offsetLeft = 0x003E;
        public static int offsetRight = 0x0042;
        public static int offsetConsumption = 0x0019;

        public static float ammeterLeftValue = 0;
        public static float ammeterRightValue = 0;
        /// <summary>
        /// This is a ushort, unlike the two float ammeter values, so its read and write pass
        /// PeltaFen a ushort argument.
        /// </summary>
        public static ushort electricConsumptionValue = 0;

        public static void update()
        {
            PeltaFen.Read(offsetLeft, ref ammeterLeftValue);
            PeltaFen.Read(offsetRight, ref ammeterRightValue);
            PeltaFen.Read(offsetConsumption, ref electricConsumptionValue);            
        }

        public static void save()
        {
			PeltaFen.Write(offsetLeft, ammeterLeftValue);
			PeltaFen.Write(offsetRight, ammeterRightValue);
            PeltaFen.Write(offsetConsumption, electricConsumptionValue);
        }
    }
}
