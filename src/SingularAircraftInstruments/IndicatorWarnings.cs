/*
 * Unpacks 40 warning flags from five bytes at offset 0x00b5 into values on update, and packs them
 * back on save. BitArray maps flag n to bit n%8 of byte n/8, counting from the lowest bit.
 */
using System;
using System.Collections.Generic;
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class IndicatorWarnings : Instrument
    {
        public static int offset = 0x00b5;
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
            // Packing overwrites valueByte from values, so a flag changed by a caller since update
            // goes into the written bytes.
            new System.Collections.BitArray(values).CopyTo(valueByte,0);
            PeltaFen.Write(offset, valueByte);
        }
    }
}
