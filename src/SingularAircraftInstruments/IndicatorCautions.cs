/*
 * Unpacks 40 caution flags from five bytes at offset 0x00ba into values on update, and packs them
 * back on save. Both directions use BitArray, so flag n is bit n%8 of byte n/8, counting from the
 * lowest bit.
 */
using System;
using System.Collections.Generic;
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class IndicatorCautions : Instrument
    {
        public static int offset = 0x00ba;
        public static bool[] values = new bool[40];
        private static byte[] valueByte = new byte[5];

        public static void update()
        {
            valueByte = PeltaFen.Read(offset, valueByte.Length);
            System.Collections.BitArray bits = new System.Collections.BitArray(valueByte);

            int i = 0;
            foreach (bool bit in bits)
            {
                values[i] = bit;
                i++;
            }

        }

        public static void save()
        {
            // Packing reuses valueByte, which update replaced with the array PeltaFen returned.
            // Before any update it is the initial five zero bytes.
            new System.Collections.BitArray(values).CopyTo(valueByte, 0);
            PeltaFen.Write(offset, valueByte);
        }
    }
}
