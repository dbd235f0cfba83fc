/*
 * Unpacks eight master caution flags from one byte at offset 0x00c4 into values on update, and
 * packs them back on save with BitArray. For example, a byte of 0x81 sets values[0] and values[7].
 */
using System;
using System.Collections.Generic;
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class MasterCaution : Instrument
    {
        public static int offset = 0x00c4;
        public static bool[] values = new bool[8];
        private static byte[] valueByte = new byte[1];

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
            new System.Collections.BitArray(values).CopyTo(valueByte, 0);
            PeltaFen.Write(offset, valueByte);
        }
    }
}
