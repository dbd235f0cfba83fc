/*
 * Holds one typed value together with a hex offset and a size, and converts it to and from a
 * pipe-separated text record. A one-letter type tag ("b", "s", "i", "l", "f", "d", "r", or "u"
 * when unset) decides which of the result fields is meaningful. The typed constructors and the
 * tagged-string constructor set the tag and the matching field, then serialize writes them out.
 * The populate method rebuilds an empty instance from such a record. Offsets go in through
 * setOffset, which drops a leading "0x", and come out through getOffset, which reads the remaining
 * text as hexadecimal.
 */
using System;
using System.Globalization;

namespace Legacy
{
    class FsuipcVar
    {
        /// <summary>
        /// Kept as hex digit text rather than a number; getOffset parses it on every call, so text
        /// that is not valid hex only fails there.
        /// </summary>
        public String offset;
        public int size { get; set; }
        public byte resultByte { get; set; }
        public short resultShort { get; set; }
        public int resultInt { get; set; }
        public long resultLong { get; set; }
        public double resultDouble { get; set; }
        public float resultFloat { get; set; }
        public String resultRaw;
        /// <summary>
        /// Only the result field named by this tag is used by serialize; the other result fields
        /// keep their defaults or stale values.
        /// </summary>
        public String type = "u"; //unknown
        public int token { get; set; }
        public bool toWrite = false;

        public FsuipcVar() { }
        /// <summary>
        /// Each typed constructor stores the value in its own field and sets the matching tag, so
        /// the chosen overload fixes how serialize prints the value.
        /// </summary>
        public FsuipcVar(String offset, int size, byte result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultByte = result;
            this.type = "b";
        }
        public FsuipcVar(String offset, int size, short result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultShort = result;
            this.type = "s";
        }
        public FsuipcVar(String offset, int size, int result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultInt = result;
            this.type = "i";
        }
        public FsuipcVar(String offset, int size, long result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultLong = result;
            this.type = "l";
        }
        public FsuipcVar(String offset, int size, float result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultFloat = result;
            this.type = "f";
        }
        public FsuipcVar(String offset, int size, double result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultDouble = result;
            this.type = "d";
        }
        public FsuipcVar(String offset, int size, String result)
        {
            this.setOffset(offset);
            this.size = size;
            this.resultRaw = result;
            this.type = "r";
        }
        /// <summary>
        /// Parses the text according to the given tag, e.g. ("0x0BC0", 2, "512", "s") sets
        /// resultShort to 512. An unlisted tag leaves every result field unset but keeps that tag,
        /// and malformed or out-of-range text throws from the Parse call.
        /// </summary>
        public FsuipcVar(String offset, int size, String result, String type)
        {
            this.setOffset(offset);
            this.size = size;
            this.type = type;

            switch (this.type)
            {
                case "b":
                    this.resultByte = Byte.Parse(result);
                    break;
                case "s":
                    this.resultShort = Int16.Parse(result);
                    break;
                case "i":
                    this.resultInt = Int32.Parse(result);
                    break;
                case "l":
                    this.resultLong = Int64.Parse(result);
                    break;
                case "d":
                    // Double and float are parsed without a culture argument, so the current
                    // culture decides the decimal separator; serialize formats them the same way.
                    this.resultDouble = Double.Parse(result);
                    break;
                case "f":
                    this.resultFloat = float.Parse(result);
                    break;
                case "r":
                    this.resultRaw = result;
                    break;
            }
        }

        /// <summary>
        /// The setResult overloads only replace a value and never change the type tag, so setting a
        /// field that does not match the tag has no effect on serialize.
        /// </summary>
        public void setResult(byte result)
        {
            this.resultByte = result;
        }
        public void setResult(short result)
        {
            this.resultShort = result;
        }
        public void setResult(int result)
        {
            this.resultInt = result;
        }
        public void setResult(long result)
        {
            this.resultLong = result;
        }
        public void setResult(float result)
        {
            this.resultFloat = result;
        }
        public void setResult(double result)
        {
            this.resultDouble = result;
        }
        public void setResult(String result)
        {
            this.resultRaw = result;
        }

        /// <summary>
        /// Removes the first two characters whenever "0x" appears anywhere in the text, e.g.
        /// "0x0BC0" becomes "0BC0"; text without it is stored unchanged.
        /// </summary>
        public void setOffset(string val)
        {
            if (val.IndexOf("0x") != -1)
            {
                this.offset = val.Substring(2);
            }
            else
            {
                this.offset = val;
            }
        }

        public int getOffset()
        {
            // Example: offset "0BC0" gives 3008.
            return Int32.Parse(this.offset, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Produces OFFSET|SIZE|OFFSET|VALUE|TYPE, e.g. "0BC0|2|0BC0|512|s" for a short of 512. An
        /// unrecognised tag falls to the default branch, which writes value 0 and reports the tag
        /// as "u".
        /// </summary>
        public String serialize()
        {
            switch (this.type)
            {
                case "b":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultByte.ToString()  + "|" + this.type;
                case "s":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultShort.ToString()  + "|" + this.type;
                case "i":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultInt.ToString()  + "|" + this.type;
                case "l":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultLong.ToString()  + "|" + this.type;
                case "d":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultDouble.ToString()  + "|" + this.type;
                case "f":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultFloat.ToString()  + "|" + this.type;
                case "r":
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|" + this.resultRaw + "|" + this.type;
                default:
                    return this.offset.ToString() + "|" + this.size.ToString() + "|" + this.offset.ToString() + "|0|u";
            }

        }
        /// <summary>
        /// Reads the record format that serialize writes, fields 0, 1, 3 and 4; the repeated offset
        /// in field 2 is not read. A record with fewer than five fields, or a size that is not an
        /// integer, throws.
        /// </summary>
        public void populate(String var)
        {
            //Format: OFFSET|SIZE|OFFSET|VALUE|TYPE

            String[] strArr = var.Split('|');

            try
            {
                // The offset is assigned directly rather than through setOffset, so a "0x" prefix
                // in the record is kept and getOffset will then fail to parse it.
                this.offset = strArr[0];
                this.size = Int32.Parse(strArr[1]);
                this.type = strArr[4];
            }
            catch (Exception e) { throw; }
            try
            {
                // A tag that is not listed leaves the result fields as they were, and the tag
                // itself is still stored.
                switch (this.type)
                {
                    case "b":
                        this.resultByte = Byte.Parse(strArr[3]);
                        break;
                    case "s":
                        this.resultShort = Int16.Parse(strArr[3]);
                        break;
                    case "i":
                        this.resultInt = Int32.Parse(strArr[3]);
                        break;
                    case "l":
                        this.resultLong = Int64.Parse(strArr[3]);
                        break;
                    case "d":
                        this.resultDouble = Double.Parse(strArr[3]);
                        break;
                    case "f":
                        this.resultFloat = float.Parse(strArr[3]);
                        break;
                    case "r":
                        this.resultRaw = strArr[3];
                        break;
                }
            }
            catch (Exception e) { throw; }
        }
    }
}
