/*
 * Mirrors the fire-suppression water level and eight indicator flags between PeltaFen and static
 * fields. update reads the short level, then reads one byte at offset 0x00e4 and unpacks it into
 * values. save writes the level, packs values back into that byte and writes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class AntiFireSystem : Instrument
    {
        public static int offsetWaterLevel = 0x00e2;
        public static int offsetIndicators = 0x00e4;

        public static short waterLevelValue = 0;
        public static bool[] values = new bool[8];

        private static byte[] valueByte = new byte[1];

        public static void update()
        {
            PeltaFen.Read(offsetWaterLevel, ref waterLevelValue);

            valueByte = PeltaFen.Read(offsetIndicators, valueByte.Length);
            System.Collections.BitArray bits = new System.Collections.BitArray(valueByte);

            int i = 0;
            // BitArray enumerates each byte from its lowest bit, so a byte of 0x05 sets values[0]
            // and values[2] and clears the other six.
            foreach (bool bit in bits)
            {
                values[i] = bit;
                i++;
            }

        }

        public static void save()
        {
            PeltaFen.Write(offsetWaterLevel, waterLevelValue);
            new System.Collections.BitArray(values).CopyTo(valueByte, 0);
            PeltaFen.Write(offsetIndicators, valueByte);
        }
    }
}
