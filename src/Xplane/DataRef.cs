/*
 * Describes one simulator variable tied to a hardware offset and converts its value into the bytes
 * each side expects. The constructor prebuilds the write packet. For ordinary datarefs that is a
 * header, a four-byte value slot at byte 5 and the name from byte 9. For commands it is the header
 * and the name from byte 5. getBytesCurrentValue scales currentValue by mult and sum into the
 * hardware form chosen by PreparType, and convertToWriteXplane undoes that scaling for bytes
 * coming back from the hardware. getRREF and getCMND fill a second buffer used to subscribe to the
 * variable or send it as a command.
 */
using System;
using System.Linq;
using System.Text;

namespace SolvoRio.Models.Xplane
{
    public class DataRef
    {
        /// <summary>
        /// index is the position given by the collection that creates this object, and getRREF
        /// sends it to the simulator. The value slot at bytes 5 to 8 is left empty here and is
        /// filled for each write by DataRefCollection2.getXPlanePacketToWrite.
        /// </summary>
        public DataRef(int index = 0, string name = "", int offset = 0, float sum = 0.0f, float mult = 1.0f, types xPlaneType =  types.typeFloat, types PreparType = types.typeInteger, int bitIndex = 0)
        {
            this.name = name;
            currentValue = 0.0f;
            currentValueInt = 0;
            this.offset = offset;
            this.index = index;
            this.sum = sum;
            this.mult = mult;
            this.PreparType = PreparType;
            this.xPlaneType = xPlaneType;
            this.bitIndex = bitIndex;
            // Fixes the decimal point as "." for the text formats used in getBytesCurrentValue,
            // whatever the machine's culture.
            nfi.NumberDecimalSeparator = ".";

            if (this.xPlaneType != DataRef.types.typeCommand)
            {
                xPlaneDref = Encoding.ASCII.GetBytes(name);

                xPlanePacket[0] = 68;            //D
                xPlanePacket[1] = 82;            //R
                xPlanePacket[2] = 69;            //E
                xPlanePacket[3] = 70;            //F
                xPlanePacket[4] = 0;             //separator


                // The packet holds 509 bytes, so a name longer than 500 bytes makes Array.Copy
                // throw. Shorter names leave zero bytes after them.
                Array.Copy(xPlaneDref, 0, xPlanePacket, 9, xPlaneDref.Length);

            }
            else
            {
                xPlaneDref = Encoding.ASCII.GetBytes(name);

                xPlanePacket[0] = 67;            //C
                xPlanePacket[1] = 77;            //M
                xPlanePacket[2] = 78;            //N
                xPlanePacket[3] = 68;            //D
                xPlanePacket[4] = 0;             //separator


                // Command packets have no value slot, so the name starts right after the header
                // and up to 504 bytes fit.
                Array.Copy(xPlaneDref, 0, xPlanePacket, 5, xPlaneDref.Length);
            }


        }

        public string name = "";
        /// <summary>
        /// offset is the hardware-side address; DataRefCollection2 maps it to index so hardware
        /// writes can find this dataref.
        /// </summary>
        public int offset = 0;
        /// <summary>
        /// currentValue, currentValueInt and currentString are separate slots.
        /// DataRefCollection2.updateValue fills whichever matches the type received, and the
        /// conversions in this class read only currentValue.
        /// </summary>
        public float currentValue = 0.0f;
        public int currentValueInt = 0;
        public short currentValueInt16 = 0;
        public string currentString = "";
        public float sum = 0.0f;
        /// <summary>
        /// Hardware values are value * mult + sum, and convertToWriteXplane reverses this with (raw
        /// - sum) / mult. For example, with mult 100 and sum 0, 1.23 goes out as 123 and 123 comes
        /// back as 1.23.
        /// </summary>
        public float mult = 1.0f;
        public int index = 0;

        /// <summary>
        /// Subscription and command buffer: a 5-byte header, a 4-byte rate at byte 5, the 4-byte
        /// index at byte 9 and up to 400 name bytes from byte 13.
        /// </summary>
        private byte[] xPlaneRREF = new byte[13 + 400];
        private bool rrefCreated = false;

        public int timesUpdated = 0;

        public int bitIndex = 0;


        /// <summary>
        /// One enum serves both xPlaneType, the form of the value on the simulator side, and
        /// PreparType, the form on the hardware side.
        /// </summary>
        public enum types
        {
            typeByte = 0,
            typeShort,
            typeInteger,
            typeLong,
            typeFloat,
            typeDouble,
            typeBCD,
            typeSpecial,
            typeChar5,
            typeCommand,
            typeRankine8,
            typeString,
            typeNull
        }

        private byte[] xPlaneDref = new byte[256];


        /// <summary>
        /// Built once in the constructor. getXplanePacket hands out this same array, so callers
        /// must copy it before it is changed again.
        /// </summary>
        byte[] xPlanePacket = new byte[5 + 8 * 63];

        public types xPlaneType = types.typeFloat;
        public types PreparType = types.typeInteger;

        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();

        /// <summary>
        /// Returns the size of the data in variable sent to XPlane. If is Null, return 0
        /// </summary>
        /// <returns></returns>
        public int getPreparSize()
        {
            // typeSpecial, typeCommand and typeString fall to the default of 4 bytes, the same
            // size getBytesCurrentValue produces for its integer default.
            switch (this.PreparType)
            {
                case types.typeByte:
                    return 1;
                case types.typeShort:
                    return 2;
                case types.typeInteger:
                    return 4;
                case types.typeLong:
                    return 8;
                case types.typeFloat:
                    return 4;
                case types.typeDouble:
                    return 8;
                case types.typeBCD:
                    return 2;
                case types.typeChar5:
                    return 5;
                case types.typeRankine8:
                    return 8;
                case types.typeNull:
                    return 0;

                default:
                    return 4;

            }
        }
        /// <summary>
        /// Returns a byte array that reflects the current value. Used to write XPlane data
        /// </summary>
        /// <returns>Array of bites to sent o XPLANE</returns>
        public byte[] getBytesCurrentValue()
        {
            // The special cases depend on xPlaneType, while the switch below depends on
            // PreparType, so a dataref whose xPlaneType is special never reaches that switch.
            if (this.xPlaneType == types.typeSpecial)
            {


                if (this.offset == 15354)
                {
                    // Scale derived from another offset's value, e.g. a value of 1000 gives 16383
                    // / 1000 = 16 as an int. A zero value, before the simulator has sent it, gives
                    // 0.
                    float maxCargoWeightEmpty = DataRefCollection.getValueByOffset(15352);

                    return BitConverter.GetBytes(maxCargoWeightEmpty == 0 ? 0 : (int)(16383.0f / maxCargoWeightEmpty));
                }
                else if (this.offset == 1892)
                {
                    return BitConverter.GetBytes(1);
                }
                else if (this.offset == 1980)
                {
                    return BitConverter.GetBytes(1);
                }
                else
                    return BitConverter.GetBytes(0.0f);
            }

            switch (this.PreparType)
            {
               
                case types.typeBCD:
                    return IntToBCD((short)((currentValue * mult) + sum));

                case types.typeFloat:
                    return BitConverter.GetBytes((float)((currentValue * mult) + sum));

                case types.typeDouble:
                    // These four offsets add sum before multiplying. With currentValue 10, sum 2
                    // and mult 3 they give 36, where the other path gives 32.
                    if (this.offset == 8248 || this.offset == 8504 || this.offset == 15192 ||  this.offset == 15000)
                        return BitConverter.GetBytes((double)((currentValue + sum) * mult));
                    else
                        return BitConverter.GetBytes((double)((currentValue * mult) + sum));

                case types.typeShort:
                    if (this.offset == 2232 || this.offset == 2384) //comm radios
                    {
                        // For these two offsets any scaled value below 2800 is raised to 2800, so
                        // a zero value goes out as 2800.
                        if (((currentValue * mult) + sum) < 2800)
                            return BitConverter.GetBytes((short)(2800));
                        else
                            return BitConverter.GetBytes((short)((currentValue * mult) + sum));

                    }
                    else
                        return BitConverter.GetBytes((short)((currentValue * mult) + sum));

                case types.typeByte:
                    return new byte[] { (byte)((currentValue * mult) + sum) };

                case types.typeLong:
                    return BitConverter.GetBytes((long)((currentValue * mult) + sum));

                case types.typeChar5:
                    byte[] charArray;
                    byte[] outputArray = new byte[5];

                    // Offset 3113 writes four characters, such as "07.5" for 7.5. Other offsets
                    // write three digits, such as "042" for 42. The unused trailing bytes of the
                    // 5-byte output stay zero.
                    if (offset == 3113)
                    {
                        charArray = currentValue.ToString("00.0 ", nfi).ToCharArray(0, 4).Select(c => (byte)c).ToArray();
                        Array.Copy(charArray, 0, outputArray, 0, 4);
                    }
                    else
                    {
                        charArray = currentValue.ToString("000 ", nfi).ToCharArray(0, 3).Select(c => (byte)c).ToArray();
                        Array.Copy(charArray, 0, outputArray, 0, 3);
                    }

                    
                    return outputArray;

                case types.typeRankine8:


                    // Traced: a currentValue of 1200 gives 273.15 * 9 / 5 * 5.7, about 2802.5,
                    // sent as an 8-byte double.
                    double temp = (currentValue - 1200.0f + 273.15) * 9.0 / 5.0 * 5.7f;
                    return BitConverter.GetBytes(temp);
                case types.typeNull:
                    return new byte[1]{0};

                default:
                    // Integer and any other type without its own case truncate value * mult + sum
                    // to a 4-byte int, so 12.7 becomes 12.
                    return BitConverter.GetBytes((int)((currentValue * mult) + sum));

            }
        }


        /// <summary>
        /// Packs four decimal digits into nibbles, lowest digit first. 2350 becomes 0x2350 and is
        /// returned low byte first as 0x50, 0x23. Inputs outside 0 to 9999 give two zero bytes.
        /// </summary>
        private static byte[] IntToBCD(int input)
        {
            if (input < 0 || input > 9999)
                return new byte[2];

            int bcd = 0;
            for (var i = 0; i < 4; i++)
            {
                var remainder = input % 10;

                bcd |= remainder << (i * 4);

                input /= 10;
            }

            return new byte[] { (byte)(bcd & 0xFF), (byte)((bcd >> 8) & 0xFF) };
        }

        /// <summary>
        /// converts a byte array read from the hardware to a float to write to XPlane
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] convertToWriteXplane(byte[] value)
        {

            // Every path returns a four-byte float, the size getXPlanePacketToWrite copies into
            // the value slot. An array whose length doesn't match the type returns 0.0.
            switch (this.PreparType)
            {

                case types.typeBCD: //Just for COM and NAV radios
                    int outputValue = 0;
                    // Bytes are little endian, so they are read high byte first; bytes 0x50, 0x23
                    // give 2350, then sum is subtracted and the result divided by mult.
                    foreach (byte b in value.Reverse())
                    {
                        outputValue *= 100;
                        outputValue += (10 * (b >> 4));
                        outputValue += (b & 0xF);
                    }
                    outputValue -= (int)sum;

                    return BitConverter.GetBytes((float)(outputValue / mult));

                case types.typeFloat:
                    if (value.Length == 4)
                    {
                        return BitConverter.GetBytes((float)((BitConverter.ToSingle(value, 0) - sum) / mult));
                    }
                    break;

                case types.typeDouble:
                    if (value.Length == 8)
                    {
                        return BitConverter.GetBytes((float)((BitConverter.ToDouble(value, 0) - sum) / mult));
                    }
                    break;

                case types.typeInteger:
                    if (value.Length == 4)
                    {
                        // For example, a raw 250 with sum 50 and mult 2 gives 100.0.
                        return BitConverter.GetBytes((float)((BitConverter.ToInt32(value, 0) - sum) / mult));
                    }
                    break;

                case types.typeByte:

                    // There is no length check here, so an empty array throws
                    // IndexOutOfRangeException.
                    return BitConverter.GetBytes((float)(value[0] - sum) / mult);

                case types.typeShort:
                    if (value.Length == 2)
                    {
                        return BitConverter.GetBytes((float)((BitConverter.ToInt16(value, 0) - sum) / mult));
                    }
                    else if (this.offset == 888) //GEAR
                    {
                        // For offset 888, an array of any length other than 2 uses only its first
                        // byte.
                        return BitConverter.GetBytes((float)((value[0] - sum) / mult));
                    }
                
                    break;

            }
            return BitConverter.GetBytes(0.0f);
        }


        /// <summary>
        /// getRREF and getCMND write into the same xPlaneRREF buffer and return that buffer, not a
        /// copy. Calling one changes the array an earlier caller of the other still holds.
        /// </summary>
        public byte[] getRREF()
        {
            if (rrefCreated == false)
            {
                byte[] name = Encoding.ASCII.GetBytes(this.name);
                byte[] index = BitConverter.GetBytes(this.index);

                xPlaneRREF[0] = 82;            //R
                xPlaneRREF[1] = 82;            //R
                xPlaneRREF[2] = 69;            //E
                xPlaneRREF[3] = 70;            //F
                xPlaneRREF[4] = 0;             //separator
                xPlaneRREF[5] = 30;            //30 recording/second

                // The index goes out with the subscription, so the simulator's replies carry the
                // number used to find this dataref in the collection.
                Array.Copy(index, 0, xPlaneRREF, 9, index.Length);
                // Names over 400 bytes make Array.Copy throw.
                Array.Copy(name, 0, xPlaneRREF, 13, name.Length);
            }


            return xPlaneRREF;
        }


        public byte[] getCMND()
        {
            if (rrefCreated == false)
            {
                byte[] name = Encoding.ASCII.GetBytes(this.name);

                xPlaneRREF[0] = 67;            //C
                xPlaneRREF[1] = 77;            //M
                xPlaneRREF[2] = 78;            //N
                xPlaneRREF[3] = 68;            //D
                xPlaneRREF[4] = 0;             //separator

                // The command name starts at byte 5 and overwrites the rate and index bytes that
                // getRREF placed in the same buffer.
                Array.Copy(name, 0, xPlaneRREF, 5, name.Length);
            }


            return xPlaneRREF;
        }

        public byte[] getXplanePacket()
        {
            return xPlanePacket;
        }



    }
}
