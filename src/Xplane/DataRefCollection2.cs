/*
 * Keeps a process-wide, static list of DataRef objects, found either by list position or by
 * hardware offset. Position is used for values arriving from the simulator, offset for values
 * coming from the hardware. Add appends a dataref and records both mappings, the updateValue
 * overloads store incoming simulator values, and the getValue methods read them back. Hardware
 * writes leave through getXPlanePacketToWrite for registered datarefs.
 * getXPlanePacketToWriteExceptions, createCMND and createDREF build a fresh packet on each call
 * without touching the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SolvoRio.Models.Xplane
{
    public class DataRefCollection2
    {
        /// <summary>
        /// The new dataref's index is the list length before adding, so indexes follow call order
        /// and the first Add gets 0. Offsets must lie in 0 to 65535, and at most 1024 datarefs fit
        /// in indexOffset; past either limit the array write throws before the dataref is added.
        /// Adding a second dataref with an offset already used points offsetIndex at the newer one,
        /// while the older one stays reachable by index.
        /// </summary>
        public static void Add(string dataref, int offset = 0, float sum = 0.0f, float mult = 1.0f, DataRef.types xPlaneType = DataRef.types.typeFloat, DataRef.types PreparType = DataRef.types.typeInteger, int bitIndex = 0)
        {
            int count = drefCollection.Count();

            DataRef aux = new DataRef(count, dataref, offset, sum, mult, xPlaneType, PreparType, bitIndex);

            indexOffset[count] = offset;

            offsetIndex[offset] = count;

            lock (thisLock)
            {
                drefCollection.Add(aux);
            }

            // count rises once per Add, matching the number of datarefs added.
            DataRefCollection2.count++;


        }

        public static List<DataRef> getList()
        {

            // Returns a new list so callers can enumerate it without holding the lock. The DataRef
            // objects in it are the same instances this collection keeps updating.
            lock (thisLock)
            {
                List<DataRef> myDrefCollection = new List<DataRef>(drefCollection);
                return myDrefCollection;
            }
        }
        /// <summary>
        /// Builds a DREF write for the dataref at a hardware offset. The packet is built in the
        /// dataref's own buffer under the lock and a copy is returned, so two writers do not mix
        /// values.
        /// </summary>
        public static byte[] getXPlanePacketToWrite(int offset, byte[] bytesToWrite)
        {
            lock (thisLock)
            {
                // An offset never passed to Add reads as 0 in offsetIndex and so resolves to the
                // first dataref. With an empty list, ElementAt throws.
                DataRef dref = drefCollection.ElementAt(offsetIndex[offset]);


                byte[] convertedBytes = dref.convertToWriteXplane(bytesToWrite);
                byte[] outputPacket = dref.getXplanePacket();

                // Command datarefs have no value slot, so their packet goes out as built, with the
                // name at byte 5.
                if (dref.xPlaneType != DataRef.types.typeCommand)
                {
                    // convertToWriteXplane always returns four bytes, which fill bytes 5 to 8 of
                    // the dataref's write packet.
                    Array.Copy(convertedBytes, 0, outputPacket, 5, 4);
                }


                return (byte[])outputPacket.Clone();
            }
        }
        /// <summary>
        /// Builds packets for inputs identified by an ExceptionIndex value rather than by a
        /// registered dataref. Each call makes its own 509-byte array, and the only state kept
        /// between calls is the heading used by SyncGyro.
        /// </summary>
        public static byte[] getXPlanePacketToWriteExceptions(int offset, byte[] bytesToWrite, int index)
        {


            byte[] charArray = new byte[256];
            byte[] outputPacket = new byte[5 + 8 * 63];

            outputPacket[0] = 68;            //D
            outputPacket[1] = 82;            //R
            outputPacket[2] = 69;            //E
            outputPacket[3] = 70;            //F
            outputPacket[4] = 0;             //separator

            switch (index)
            {
                case (int)SolvoRio.ExceptionIndex.BeaconON:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit/electrical/beacon_lights_on");
                    // Each light reads one bit of the first byte and sends 1.0 when the bit is
                    // set, else 0.0. For example, byte 0x06 turns on beacon (0x02) and landing
                    // (0x04) and leaves nav, taxi and strobe off.
                    Array.Copy(BitConverter.GetBytes((bytesToWrite[0] & 0x02) > 0 ? (float)1.0 : (float)0.0), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.LandingLightsON:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit/electrical/landing_lights_on");
                    Array.Copy(BitConverter.GetBytes((bytesToWrite[0] & 0x04) > 0 ? (float)1.0 : (float)0.0), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.TaxiLightsON:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit/electrical/taxi_light_on");
                    Array.Copy(BitConverter.GetBytes((bytesToWrite[0] & 0x08) > 0 ? (float)1.0 : (float)0.0), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.NavLightsON:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit/electrical/nav_lights_on");
                    Array.Copy(BitConverter.GetBytes((bytesToWrite[0] & 0x01) > 0 ? (float)1.0 : (float)0.0), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.StrobeLightsON:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit/electrical/strobe_lights_on");
                    Array.Copy(BitConverter.GetBytes((bytesToWrite[0] & 0x10) > 0 ? (float)1.0 : (float)0.0), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.FlapHandle:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/controls/flap_ratio");
                    // The first two bytes are read as an Int16 and divided by 16383, so 16383
                    // gives 1.0, 8192 about 0.5, and negative raw values give negative ratios.
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0f)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.ElevatorTrim:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/controls/elevator_trim");
                    // Trims divide by 16383 as flaps do, so full scale is 1.0.
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0f)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.RudderTrim:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/controls/rudder_trim");
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0f)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.AileronTrim:

                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/controls/aileron_trim");
                    Array.Copy(BitConverter.GetBytes((float)(BitConverter.ToInt16(bytesToWrite, 0) / 16383.0f)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.APHeading:
                    charArray = Encoding.ASCII.GetBytes("sim/autopilot/heading");
                    // Autopilot cases send a command instead: the header becomes CMND, the name
                    // goes at byte 5, and the method returns before the DREF tail at the end.
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator
                    
                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;
                case (int)SolvoRio.ExceptionIndex.APNAVOn:
                    charArray = Encoding.ASCII.GetBytes("sim/autopilot/NAV");
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator

                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;
                case (int)SolvoRio.ExceptionIndex.APAprroch:
                    charArray = Encoding.ASCII.GetBytes("sim/autopilot/approach");
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator

                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;

                //RADIOSTACK

                case (int)SolvoRio.ExceptionIndex.RadioStackCommOne:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_com1");
                    // COM1 is on when bit 0x80 is set, or when 0x40 and 0x20 are both set, and
                    // COM2 mirrors this with 0x40 alone or 0x80 with 0x20. So 0xA0 or 0x60 turns
                    // on both, while 0x80 alone turns on COM1 only.
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x80) > 0 || (((bytesToWrite[0] & 0x40) > 0) && (bytesToWrite[0] & 0x20) > 0) ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                
                case (int)SolvoRio.ExceptionIndex.RadioStackCommTwo:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_com2");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x40) > 0 || (((bytesToWrite[0] & 0x80) > 0) && (bytesToWrite[0] & 0x20) > 0) ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.RadioStackOrNAV:
                    break;
                case (int)SolvoRio.ExceptionIndex.RadioStackNavOne:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_nav1");
                    // The remaining audio selections each test one lower bit: 0x10 NAV1, 0x08
                    // NAV2, 0x04 marker, 0x02 DME, 0x01 ADF.
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x10) > 0 ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.RadioStackNavTwo:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_nav2");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x8) > 0 ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.RadioStackMarker:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_marker_enabled");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x4) > 0 ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.RadioStackDME:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_dme_enabled");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x2) > 0 ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                case (int)SolvoRio.ExceptionIndex.RadioStackADF:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/radios/actuators/audio_selection_adf1");
                    Array.Copy(BitConverter.GetBytes(((bytesToWrite[0] & 0x1) > 0 ? (float)1.0 : (float)0.0)), 0, outputPacket, 5, 4);
                    break;
                
                case (int)SolvoRio.ExceptionIndex.SyncGyro:

                    // Reads eight bytes as a double and compares it with the heading kept from the
                    // previous SyncGyro call. Going from 90.0 to 95.0 sends the up command, and an
                    // equal or lower value sends the down command. The first call compares against
                    // 0.0.
                    heading = BitConverter.ToDouble(bytesToWrite, 0);
                        
                    if (heading > headingAnt)
                    {
                        charArray = Encoding.ASCII.GetBytes("sim/instruments/DG_sync_up");
                    }
                    else 
                    {
                        charArray = Encoding.ASCII.GetBytes("sim/instruments/DG_sync_down");
                    }
                    // The new heading is stored before returning, so the next call compares
                    // against it.
                    headingAnt = heading;
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator

                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;

                case (int)SolvoRio.ExceptionIndex.BatCrossTie:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit2/electrical/cross_tie");
                    // The first byte is sent as its number, so 1 gives 1.0 and 2 gives 2.0, not a
                    // 0 or 1 flag.
                    Array.Copy(BitConverter.GetBytes((float)bytesToWrite[0]), 0, outputPacket, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.AvionicsOn:
                    charArray = Encoding.ASCII.GetBytes("sim/cockpit/electrical/avionics_on");
                    Array.Copy(BitConverter.GetBytes((float)bytesToWrite[0]), 0, outputPacket, 5, 4);
                    break;

                case (int)SolvoRio.ExceptionIndex.APArm:
                    charArray = Encoding.ASCII.GetBytes("sim/autopilot/altitude_arm");
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator

                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;

                case (int)SolvoRio.ExceptionIndex.APAltVs:
                    charArray = Encoding.ASCII.GetBytes("sim/autopilot/alt_vs");
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator

                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;

                case (int)SolvoRio.ExceptionIndex.APAlt:
                    charArray = Encoding.ASCII.GetBytes("sim/autopilot/altitude_hold");
                    outputPacket[0] = 67;            //C
                    outputPacket[1] = 77;            //M
                    outputPacket[2] = 78;            //N
                    outputPacket[3] = 68;            //D
                    outputPacket[4] = 0;             //separator

                    Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                    return outputPacket;
                case (int)SolvoRio.ExceptionIndex.PFDSW:                 
                     charArray = Encoding.ASCII.GetBytes("laminar/c90/avionics/switch/EFIS_power");
                     outputPacket[0] = 67;            //C
                     outputPacket[1] = 77;            //M
                     outputPacket[2] = 78;            //N
                     outputPacket[3] = 68;            //D
                     outputPacket[4] = 0;             //separator

                     Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);
                     return outputPacket;

            }

            // Cases that break come here, and the name follows the value at byte 9. If index
            // matches no case, charArray keeps its 256 zero bytes and the value slot stays zero.
            Array.Copy(charArray, 0, outputPacket, 9, charArray.Length);

            return outputPacket;


        }




        //Create a byte array to send to XPlane, when the values comes from the hardware      
        public static byte[] createCMND(string command)
        {
            byte[] charArray = Encoding.ASCII.GetBytes(command);
            byte[] outputPacket = new byte[5 + 8 * 63];

            outputPacket[0] = 67;            //C
            outputPacket[1] = 77;            //M
            outputPacket[2] = 78;            //N
            outputPacket[3] = 68;            //D
            outputPacket[4] = 0;             //separator

            Array.Copy(charArray, 0, outputPacket, 5, charArray.Length);

            return outputPacket;
        }
        
        /// <summary>
        /// Only the first byte of bytesToWrite is used, as a whole number, so {3} sends 3.0. Names
        /// over 500 bytes make Array.Copy throw.
        /// </summary>
        public static byte[] createDREF(string dref, byte[] bytesToWrite)
        {
            byte[] charArray = Encoding.ASCII.GetBytes(dref);
            byte[] outputPacket = new byte[5 + 8 * 63];

            outputPacket[0] = 68;            //D
            outputPacket[1] = 82;            //R
            outputPacket[2] = 69;            //E
            outputPacket[3] = 70;            //F
            outputPacket[4] = 0;             //separator
            Array.Copy(charArray, 0, outputPacket, 9, charArray.Length);

            Array.Copy(BitConverter.GetBytes((float)bytesToWrite[0]), 0, outputPacket, 5, 4);

            return outputPacket;
        }




        /// <summary>
        /// Update a current value in a DataRef.
        /// </summary>
        /// <param name="index">Index received from XPlane. Used to address the dataref</param>
        /// <param name="value">value to update</param>
        public static void updateValue(int index, float value)
        {
            // Datarefs whose PreparType is typeSpecial do not store the value. All others store it
            // into currentValue. An index outside the list makes ElementAt throw.
            lock (thisLock)
            {
                if (drefCollection.ElementAt(index).PreparType == DataRef.types.typeSpecial)
                {
                    DataRef dref = drefCollection.ElementAt(index);
                    switch (dref.offset)
                    {
                        case 3340:
                            int bitFilter = dref.bitIndex;
                            break;
                    }
                }
                else
                    drefCollection.ElementAt(index).currentValue = value;

            }
        }

        public static void updateSpecials()
        {
        }


        /// <summary>
        /// Metodo para variables tipo entero
        /// </summary>
        /// <param name="index">indice de la variable</param>
        /// <param name="value">nuevo valor</param>
        public static void updateValue(int index, int value)
        {
            // Writes currentValueInt only. getValueByIndex and getValueByOffset return
            // currentValue, so they don't see values stored here.
            lock (thisLock)
            {
                drefCollection.ElementAt(index).currentValueInt = value;
            }
        }


        /// <summary>
        /// This method updates currentValue using index to address the dataref. 
        /// </summary>
        /// <param name="index">Index to dataref. Received from XPlane beacon</param>
        /// <param name="value">Values received from XPlane</param>
        /// <param name="offset">Offset in byte to the start of variable value</param>
        public static void updateValue(int index, byte[] value, int offset)
        {
            lock (thisLock)
            {
                if (drefCollection.ElementAt(index) != null)
                {
                    // The decode follows xPlaneType, and types other than string, integer and
                    // float leave the dataref unchanged. Integer and float read four bytes at
                    // offset, so value must hold at least offset + 4 bytes or BitConverter throws.
                    switch (drefCollection.ElementAt(index).xPlaneType)
                    {
                        // Decodes the array from offset.
                        case DataRef.types.typeString:
                            // The string takes every byte from offset to the end of the array,
                            // including any trailing zero bytes.
                            drefCollection.ElementAt(index).currentString = Encoding.ASCII.GetString(value, offset, value.Length - offset);
                            break;
                        case DataRef.types.typeInteger:
                            drefCollection.ElementAt(index).currentValueInt = BitConverter.ToInt32(value, offset);
                            break;
                        case DataRef.types.typeFloat:
                            drefCollection.ElementAt(index).currentValue = BitConverter.ToSingle(value, offset);
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Return the current value of a dataref
        /// </summary>
        /// <param name="index">Index, acording to order</param>
        /// <returns></returns>
        public static float getValueByIndex(int index)
        {
            lock (thisLock)
            {
                // Returns only currentValue. A dataref filled through the int or string paths
                // reads here as whatever currentValue last held, 0 if never set.
                return drefCollection.ElementAt(index).currentValue;
            }
        }
        /// <summary>
        /// Returns the current value of dataref via its offset
        /// </summary>
        /// <param name="offset"> Offset of Dataref</param>
        /// <returns></returns>
        public static float getValueByOffset(int offset)
        {
            lock (thisLock)
            {
                // Uses the same offset-to-index map as getXPlanePacketToWrite, so an offset never
                // added returns the first dataref's value.
                return drefCollection.ElementAt((offsetIndex[offset])).currentValue;
            }
        }


        /// <summary>
        /// List order is the index handed out by Add. The list is private and only Add changes it,
        /// by appending, so an index stays valid for the life of the process.
        /// </summary>
        static List<DataRef> drefCollection = new List<DataRef>();
        static Object thisLock = new Object();
        /// <summary>
        /// Maps index to offset, the reverse of offsetIndex. Its 1024 entries cap the number of
        /// datarefs Add accepts.
        /// </summary>
        static int[] indexOffset = new int[1024];
        /// <summary>
        /// Maps offset to index over the full 16-bit offset range. Entries not set by Add stay 0.
        /// </summary>
        public static int[] offsetIndex = new int[0x10000];
        public static int count = 0;
        static double heading = 0.0;
        /// <summary>
        /// heading and headingAnt carry the SyncGyro comparison from one call to the next. They are
        /// static, so every caller shares them.
        /// </summary>
        static double headingAnt = 0.0;



    }



}
