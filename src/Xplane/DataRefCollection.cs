/*
 * Keeps a process-wide list of DataRef entries, each tied to a numeric offset, and turns
 * offset-based writes into X-Plane packets. Add registers entries and fills lookup tables that map
 * an offset to its list index; getXPlanePacketToWrite and getValueByOffset depend on that mapping.
 * Values coming from X-Plane are stored by index through the updateValue overloads and read back
 * by index or by offset. Every packet is a 509-byte buffer that starts with a "DREF" or "CMND"
 * header and a zero byte. getXPlanePacketToWriteExceptions builds writes whose target is fixed in
 * code, and createCMND, createDREF and createDREFFull build packets from a given name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SolvoRio.Models.Xplane
{
    public class DataRefCollection
    {
        /// <summary>
        /// Each entry sits at the position equal to the index it was built with, because Add takes
        /// the current Count as the index before appending.
        /// </summary>
        private static List<DataRef> drefCollection = new List<DataRef>(); //use later for index search
        private static object thisLock = new Object();
        /// <summary>
        /// Maps a list index to its offset and has room for 1024 entries, so a 1025th Add throws
        /// IndexOutOfRangeException at the table write.
        /// </summary>
        private static int[] indexOffset = new int[1024]; //usefull for index search of same dataref container.
        /// <summary>
        /// Maps an offset to a list index over the range 0–65535. An offset that was never added
        /// reads 0 and so resolves to the first entry. Adding the same offset twice leaves it
        /// pointing at the later entry.
        /// </summary>
        public static int[] offsetIndex = new int[65536];
        /// <summary>
        /// Number of entries added so far, raised once for each Add.
        /// </summary>
        public static int count = 0;

        /// <summary>
        /// Holds the last SyncGyro heading, and the next line holds the one before it. Comparing
        /// the new value with the stored one picks the sync direction, so this state carries over
        /// between calls.
        /// </summary>
        private static double heading = 0;
        private static double headingAnt = 0;

        /// <summary>
        /// Registers one dataref at the next list index and records its offset in both tables. By
        /// default the X-Plane value is read as a float and prepared as an integer.
        /// </summary>
        public static void Add(
            string dataref,
            int offset = 0,
            float sum = 0F,
            float mult = 1F,
            DataRef.types xPlaneType = DataRef.types.typeFloat,
            DataRef.types PreparType = DataRef.types.typeInteger,
            int bitIndex = 0
        )
        {
            int index = drefCollection.Count();
            DataRef dref = new DataRef(index, dataref, offset, sum, mult, xPlaneType, PreparType, bitIndex);

			// Both tables are filled before the append. An offset outside 0–65535 throws here, and
			// the entry is then never added.
			indexOffset[index] = offset;
			offsetIndex[offset] = index;

			// Only the append is inside the lock, which also guards every reader of the list.
			lock (thisLock)
            {
                drefCollection.Add(dref);
            }
            count++;
        }

        /// <summary>
        /// Returns a copy of the list made under the lock, so callers can enumerate it while other
        /// threads add or update. The DataRef objects inside are the same instances, not copies.
        /// </summary>
        public static List<DataRef> getList()
        {
            lock (thisLock)
            {
                List<DataRef> list = new List<DataRef>(drefCollection);
                return list;
            }
        }

        // write on dataref
        public static byte[] getXPlanePacketToWrite(int offset, byte[] bytesToWrite)
        {
            lock (thisLock)
            {
                // The entry is found through offsetIndex, so an offset that was never added falls
                // back to entry 0. A stored index beyond the list makes ElementAt throw
                // ArgumentOutOfRangeException.
                DataRef d = drefCollection.ElementAt(offsetIndex[offset]);

                byte[] newValue = d.convertToWriteXplane(bytesToWrite);

                byte[] buffer = d.getXplanePacket();

                // Command packets keep the buffer as DataRef built it. For every other type, four
                // converted bytes fill positions 5–8, the value slot right after the 5-byte
                // header.
                if (d.xPlaneType != DataRef.types.typeCommand)
                {
                    Array.Copy(newValue, 0, buffer, 5, 4); //copia ate ate 4 elementos de newValue
                }

                // A copy, so a later write cannot change this packet before it is sent.
                return (byte[])buffer.Clone();

            }

        }

        /// <summary>
        /// Builds packets for writes whose X-Plane target is fixed in code rather than taken from
        /// the list. DREF cases put a 4-byte float at positions 5–8, and the shared tail copies the
        /// name from position 9. CMND cases rewrite the header, copy the name from position 5 and
        /// return early.
        /// </summary>
        public static byte[] getXPlanePacketToWriteExceptions(int offset, byte[] bytesToWrite, int index)
        {
            // Starts as 256 zero bytes. The one case that sets no name, and the default case, copy
            // these zeros into the name slot.
            byte[] xplaneVariableBytes = new byte[256];
            // The buffer holds a 5-byte header, a 4-byte value and up to 500 name bytes; any bytes
            // after the name stay zero.
            byte[] buffer = new byte[509];

            #region "Header Packet"

            // Header Packet
            buffer[0] = 68; //D
            buffer[1] = 82; //R
            buffer[2] = 69; //E
            buffer[3] = 70; //F
            buffer[4] = 0;

            #endregion


            switch (index)
            {
                #region "DataFile Data"

                // Each light case tests one bit of the first byte and sends 1.0 or 0.0. For a byte
                // of 0x06, beacon (0x02) and landing (0x04) get 1.0, while nav (0x01), taxi (0x08)
                // and strobe (0x10) get 0.0.
                case (int)SolvoRio.ExceptionIndex.BeaconON:
                    //BEACON LIGHTS ON BIT 1
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit/electrical/beacon_lights_on");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x02) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.LandingLightsON:
                    //LANDING LIGHTS BIT 2
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit/electrical/landing_lights_on");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x04) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.TaxiLightsON:
                    //TAXI LIGHTS BIT 3
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit/electrical/taxi_light_on");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x08) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.NavLightsON:
                    //NAV LIGHntS BIT 0
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit/electrical/nav_lights_on");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x01) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.StrobeLightsON:
                    //STROBE LIGHTS BIT 4
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit/electrical/strobe_lights_on");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x10) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                // The first two bytes are read as a signed 16-bit value in machine byte order and
                // divided by 16383. A raw 8192 gives about 0.50003, and 16383 gives 1.0.
                case (int)SolvoRio.ExceptionIndex.FlapHandle:
                    //FLAPS SEEN AS 3 INT TO FLOAT
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/controls/flap_ratio");
                    Array.Copy(BitConverter.GetBytes(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0F), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.ElevatorTrim:
                    //TRIM1 SEEN AS 2 INT TO FLOAT
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/controls/elevator_trim");
                    // Trims divide by 16383 as flaps do, so a raw value of 16383 gives exactly 1.0.
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0F)), 0, buffer, 5, 4);
                    break;

                // This uses the same scaling as elevator trim; because the input is signed, -16383
                // maps to -1.0.
                case (int)SolvoRio.ExceptionIndex.RudderTrim:
                    //TRIM2 SEEN AS 2 INT TO FLOAT
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/controls/rudder_trim");
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0F)), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.AileronTrim:
                    //TRIM3 SEEN AS 2 INT TO FLOAT
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/controls/aileron_trim");
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0F)), 0, buffer, 5, 4);
                    break;

                // Command cases rewrite the header to CMND and copy the name from position 5, with
                // no value slot. They return before the shared tail, which would place a name at
                // position 9.
                case (int)SolvoRio.ExceptionIndex.APHeading:
                    //Commands to HSI
                    //Range:
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/autopilot/heading");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;

                case (int)SolvoRio.ExceptionIndex.APNAVOn:
                    //Mode:
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/autopilot/NAV");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;

                case (int)SolvoRio.ExceptionIndex.APAprroch:
                    //Heading:
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/autopilot/approach");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;
                #endregion

                #region "RadioPanel"

                // COM1 is on when bit 0x80 is set, or when bits 0x40 and 0x20 are both set; COM2
                // uses the same test with 0x40 and 0x80 swapped. For 0x60 both get 1.0, and for
                // 0x40 only COM2 does.
                case (int)SolvoRio.ExceptionIndex.RadioStackCommOne:
                    //COM1 - RADIO_TX_COM1 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_com1");
                    Array.Copy(BitConverter.GetBytes(
                        (((bytesToWrite[0] & 0x80) > 0) ||
                        ((bytesToWrite[0] & 0x40) > 0 && ((bytesToWrite[0] & 0x20) > 0))) ? 1.0F : 0),
                        0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.RadioStackCommTwo:
                    //COM2 - RADIO_TX_COM1 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_com2");
                    Array.Copy(BitConverter.GetBytes(
                        (((bytesToWrite[0] & 0x40) > 0) ||
                        ((bytesToWrite[0] & 0x80) > 0 && ((bytesToWrite[0] & 0x20) > 0))) ? 1.0F : 0),
                        0, buffer, 5, 4);
                    break;

                // This case returns a DREF header with no name and a zero value.
                case (int)SolvoRio.ExceptionIndex.RadioStackOrNAV:
                    //PAN - MIC_CB_INT 1 BIT // TICK 75Hz
                    break;

                // The nav 1, nav 2, marker, DME and ADF cases each follow one lower bit of the
                // first byte: 0x10, 0x08, 0x04, 0x02 and 0x01 in that order.
                case (int)SolvoRio.ExceptionIndex.RadioStackNavOne:
                    //VOR1 - RADIO_TX_VOR1 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_nav1");
                    Array.Copy(BitConverter.GetBytes(
                        ((bytesToWrite[0] & 0x10) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.RadioStackNavTwo:
                    //VOR2 - RADIO_TX_VOR2 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_nav2");
                    Array.Copy(BitConverter.GetBytes(
                        ((bytesToWrite[0] & 0x08) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.RadioStackMarker:
                    //MAR - RADIO_TX_MARKER 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_marker_enabled");
                    Array.Copy(BitConverter.GetBytes(
                        ((bytesToWrite[0] & 0x04) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.RadioStackDME:
                    //ILS - RADIO_TX_DME 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_dme_enabled");
                    Array.Copy(BitConverter.GetBytes(
                        ((bytesToWrite[0] & 0x02) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.RadioStackADF:
                    //ADF - RADIO_TX_ADF 1 BIT // TICK 75Hz
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_adf1");
                    Array.Copy(BitConverter.GetBytes(
                        ((bytesToWrite[0] & 0x01) > 0) ? 1.0F : 0), 0, buffer, 5, 4);
                    break;

                #endregion

                #region "Potenciometers"

                // Reads an 8-byte double from bytesToWrite, so shorter input makes BitConverter
                // throw. A heading above the previous one sends DG_sync_up, and an equal or lower
                // one sends DG_sync_down. Starting from 0, a first value of 10.0 sends up, and a
                // following 5.0 sends down.
                case (int)SolvoRio.ExceptionIndex.SyncGyro:
                    //Padrão -> heading & 360 (eixo)
                    heading = BitConverter.ToDouble(bytesToWrite, 0);
                    if (heading > headingAnt) {
                        xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/instruments/DG_sync_up");
                    }
                    else{
                        xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/instruments/DG_sync_down");
                    }
                    // The heading is saved before the packet is built, so the next call compares
                    // against this value.
                    headingAnt = heading;
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;

                // The first byte is sent as a plain float with no bit mask or scaling, so 1
                // becomes 1.0 and 0 becomes 0.0.
                case (int)SolvoRio.ExceptionIndex.BatCrossTie:
                    //TRIM4
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/cross_tie");
                    Array.Copy(BitConverter.GetBytes(((float)bytesToWrite[0])), 0, buffer, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.AvionicsOn:
                    //TRIM5
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/cockpit/electrical/avionics_on");
                    Array.Copy(BitConverter.GetBytes(((float)bytesToWrite[0])), 0, buffer, 5, 4);
                    break;


                // The autopilot and EFIS push-button cases send only a command and never read
                // bytesToWrite.
                case (int)SolvoRio.ExceptionIndex.APArm:
                    //Padrão Push-Button -> altitude_arm
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/autopilot/altitude_arm");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;
                    
                case (int)SolvoRio.ExceptionIndex.APAltVs:
                    //Padrão Push-Button e Push-Really -> ALT & VS
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/autopilot/alt_vs");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;

                case (int)SolvoRio.ExceptionIndex.APAlt:
                    //Padrão Push-Button e Push-Really -> AP
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("sim/autopilot/altitude_hold");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;

                case (int)SolvoRio.ExceptionIndex.PFDSW:
                    //Padrão Push-Button -> Avionics c90
                    xplaneVariableBytes = Encoding.ASCII.GetBytes("laminar/c90/avionics/switch/EFIS_power");
                    buffer[0] = 67; //C
                    buffer[1] = 77; //M
                    buffer[2] = 78; //N
                    buffer[3] = 68; //D
                    buffer[4] = 0;
                    Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);
                    return buffer;

                // An unlisted index reaches the shared tail and gives a DREF packet with a zero
                // value and no name bytes.
                default:
                    break;
                #endregion
            }

            // XPlane variable
            Array.Copy(xplaneVariableBytes, 0, buffer, 9, xplaneVariableBytes.Length);
            // For DREF cases the name starts at position 9, after the value slot.
            return buffer;

        }

        /// <summary>
        /// Builds a CMND packet with the command name from position 5. ASCII encoding gives one
        /// byte per character, so a name longer than 504 characters makes Array.Copy throw.
        /// </summary>
        public static byte[] createCMND(string command)
        {
            byte[] xplaneVariableBytes = Encoding.ASCII.GetBytes(command);
            byte[] buffer = new byte[509];

            buffer[0] = 67; //C
            buffer[1] = 77; //M
            buffer[2] = 78; //N
            buffer[3] = 68; //D
            buffer[4] = 0;
            Array.Copy(xplaneVariableBytes, 0, buffer, 5, xplaneVariableBytes.Length);

            return buffer;
        }

        /// <summary>
        /// Sends only the first byte of bytesToWrite as a float, so inputs 0–255 map to 0.0–255.0.
        /// The name goes from position 9 and may be up to 500 bytes long.
        /// </summary>
        public static byte[] createDREF(string dref, byte[] bytesToWrite)
        {
            byte[] xplaneVariableBytes = Encoding.ASCII.GetBytes(dref);
            byte[] buffer = new byte[509];

            // Header Packet
            buffer[0] = 68; //D
            buffer[1] = 82; //R
            buffer[2] = 69; //E
            buffer[3] = 70; //F
            buffer[4] = 0;

            // XPlane variable
            Array.Copy(xplaneVariableBytes, 0, buffer, 9, xplaneVariableBytes.Length);

            Array.Copy(BitConverter.GetBytes(((float)bytesToWrite[0]) ), 0, buffer, 5, 4);
            return buffer;
        }

        /// <summary>
        /// Unlike createDREF, this reads the first four bytes of bytesToWrite as a float in machine
        /// byte order and writes that float into positions 5–8. bytesToWrite must therefore hold at
        /// least four bytes.
        /// </summary>
        public static byte[] createDREFFull(string dref, byte[] bytesToWrite)
        {
            byte[] xplaneVariableBytes = Encoding.ASCII.GetBytes(dref);
            byte[] buffer = new byte[509];

            // Header Packet
            buffer[0] = 68; //D
            buffer[1] = 82; //R
            buffer[2] = 69; //E
            buffer[3] = 70; //F
            buffer[4] = 0;

            // XPlane variable
            Array.Copy(xplaneVariableBytes, 0, buffer, 9, xplaneVariableBytes.Length);

            Array.Copy(BitConverter.GetBytes(BitConverter.ToSingle(bytesToWrite, 0)), 0, buffer, 5, 4);
            return buffer;
        }

        // update values received from XPlane
        public static void updateValue(int index, float value)
        {
            lock (thisLock)
            {
                // An entry whose PreparType is typeSpecial keeps its stored value; every other
                // entry takes the given float as it is.
                if (drefCollection.ElementAt(index).PreparType == DataRef.types.typeSpecial)
                {
                    // special datarefs are not stored directly
                }
                else {
                    drefCollection.ElementAt(index).currentValue = value;
                }
            }
        }

        public static void updateSpecials() {
        }

        /// <summary>
        /// Stores into currentValueInt without checking PreparType, unlike the float overload.
        /// </summary>
        public static void updateValue(int index, int value)
        {
            lock (thisLock)
            {
                drefCollection.ElementAt(index).currentValueInt = value;
            }
        }

        /// <summary>
        /// The switch is on xPlaneType, so a type not listed is ignored. Strings decode the array
        /// from offset.
        /// </summary>
        public static void updateValue(int index, byte[] value, int offset)
        {
            lock (thisLock)
            {
                // ElementAt throws for an index past the end before this check runs, so the check
                // only catches null entries in the list.
                if (drefCollection.ElementAt(index) != null)
                {
                    switch (drefCollection.ElementAt(index).xPlaneType)
                    {
                        case DataRef.types.typeString:
                            // Decodes every byte from offset to the end of the array, trailing
                            // zeros included, so the string keeps any padding the packet carried.
                            drefCollection.ElementAt(index).currentString = Encoding.ASCII.GetString(value, offset, value.Length - offset);
                            break;
                        case DataRef.types.typeInteger:
                            // Reads four bytes at offset, so the array must hold at least offset+4
                            // bytes or BitConverter throws.
                            drefCollection.ElementAt(index).currentValueInt =
                                BitConverter.ToInt32(value, offset);
                            break;
                        case DataRef.types.typeFloat:
                            drefCollection.ElementAt(index).currentValue =
                                BitConverter.ToSingle(value, offset);
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Returns only the float value; integer and string values set by the other overloads are
        /// not reached here.
        /// </summary>
        public static float getValueByIndex(int index)
        {
            lock (thisLock)
            {
                return drefCollection.ElementAt(index).currentValue;
            }
        }


        /// <summary>
        /// Resolves the index through offsetIndex, so an unknown offset returns entry 0's value. A
        /// negative offset, or one above 65535, throws IndexOutOfRangeException.
        /// </summary>
        public static float getValueByOffset(int offset)
        {
            lock (thisLock)
            {
                return drefCollection.ElementAt(offsetIndex[offset]).currentValue;
            }
        }
    }
}
