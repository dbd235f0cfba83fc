/*
 * Tests the X-Plane packet layer through DataRefCollection, DataRefCollection2 and DataRef. Both
 * collections are static registries shared by every test, so each test reads the current count
 * first and indexes entries relative to it. Registrations made here stay for later tests. The
 * tests check RREF subscription packets, decoding of incoming values, and DREF/CMND write packets
 * built from hardware bytes, with converters checked per type. The last test requires both
 * collections to produce byte-identical exception packets.
 */
using System;
using System.Text;
using SolvoRio.Models.Xplane;
using Xunit;

namespace SolvoRio.Tests
{
    public class XplaneTests
    {
        /// <summary>
        /// Decodes a packet slice as ASCII so headers and null-terminated names can be compared as
        /// strings.
        /// </summary>
        private static string text(byte[] packet, int start, int length)
        {
            return Encoding.ASCII.GetString(packet, start, length);
        }

        /// <summary>
        /// Reads the float at byte 5, right after the 5-byte "DREF\0" header.
        /// </summary>
        private static float value(byte[] packet)
        {
            return BitConverter.ToSingle(packet, 5);
        }

        [Fact]
        public void registeredDatarefsSubscribeTakeValuesAndBuildWrites()
        {
            // Later registrations land at first, first + 1 and so on, whatever earlier tests added
            // to the shared list.
            int first = DataRefCollection.getList().Count;
            DataRefCollection.Add("sim/test/speed", 40001);
            DataRefCollection.Add("sim/test/trim", 40002, 10, 2, DataRef.types.typeFloat, DataRef.types.typeShort);
            DataRefCollection.Add("sim/test/com1", 40003, 50, 1, DataRef.types.typeFloat, DataRef.types.typeBCD);
            DataRefCollection.Add("sim/test/command", 40004, 0, 1, DataRef.types.typeCommand);

            // offsetIndex maps a hardware offset to the entry's position in the list.
            Assert.Equal(first + 1, DataRefCollection.offsetIndex[40002]);
            Assert.Equal("sim/test/trim", DataRefCollection.getList()[first + 1].name);

            byte[] rref = DataRefCollection.getList()[first].getRREF();
            Assert.Equal("RREF\0", text(rref, 0, 5));
            Assert.Equal(30, rref[5]);
            // Bytes 9 to 12 of the RREF packet carry the entry's list index as an int32. The
            // null-terminated name starts at byte 13.
            Assert.Equal(first, BitConverter.ToInt32(rref, 9));
            Assert.Equal("sim/test/speed\0", text(rref, 13, 15));

            // The float sits at position 4 of a 12-byte buffer, and updateValue is told to read
            // from that start.
            byte[] fromXplane = new byte[12];
            BitConverter.GetBytes(96.5f).CopyTo(fromXplane, 4);
            DataRefCollection.updateValue(first, fromXplane, 4);
            Assert.Equal(96.5f, DataRefCollection.getValueByOffset(40001));

            // Short 110 written to the trim entry, registered with 10 and 2, must come out as DREF
            // value 50.
            byte[] dref = DataRefCollection.getXPlanePacketToWrite(40002, BitConverter.GetBytes((short)110));
            Assert.Equal("DREF\0", text(dref, 0, 5));
            Assert.Equal(50f, value(dref));
            Assert.Equal("sim/test/trim\0", text(dref, 9, 14));

            // BCD bytes 0x50, 0x23 on the com1 entry must produce 2300.
            Assert.Equal(2300f, value(DataRefCollection.getXPlanePacketToWrite(40003, new byte[] { 0x50, 0x23 })));

            // Command entries produce "CMND\0" plus the name and carry no value.
            byte[] cmnd = DataRefCollection.getXPlanePacketToWrite(40004, new byte[] { 1 });
            Assert.Equal("CMND\0sim/test/command\0", text(cmnd, 0, 22));

            int second = DataRefCollection2.getList().Count;
            DataRefCollection2.Add("sim/test/trim", 40002, 10, 2, DataRef.types.typeFloat, DataRef.types.typeShort);
            // Assert.Equal compares array contents, so the second collection must build exactly
            // the same DREF bytes for the same registration.
            Assert.Equal(dref, DataRefCollection2.getXPlanePacketToWrite(40002, BitConverter.GetBytes((short)110)));
            DataRefCollection2.updateValue(second, fromXplane, 4);
            Assert.Equal(96.5f, DataRefCollection2.getValueByOffset(40002));
        }

        [Fact]
        public void hardwareValuesTurnIntoTheirBytes()
        {
            DataRef bcd = new DataRef(0, "sim/test/bcd", 500, 0, 1, DataRef.types.typeFloat, DataRef.types.typeBCD);
            bcd.currentValue = 1234;
            // BCD output is low byte first: 1234 becomes 0x34 then 0x12.
            Assert.Equal(new byte[] { 0x34, 0x12 }, bcd.getBytesCurrentValue());

            DataRef gear = new DataRef(0, "sim/test/byte", 700, 0, 1, DataRef.types.typeFloat, DataRef.types.typeByte);
            gear.currentValue = 200;
            Assert.Equal(new byte[] { 200 }, gear.getBytesCurrentValue());
            DataRef weight = new DataRef(0, "sim/test/long", 800, 0, 1, DataRef.types.typeFloat, DataRef.types.typeLong);
            weight.currentValue = 70000;
            Assert.Equal(BitConverter.GetBytes(70000L), weight.getBytesCurrentValue());

            DataRef qnh = new DataRef(0, "sim/test/char5", 3113, 0, 1, DataRef.types.typeFloat, DataRef.types.typeChar5);
            qnh.currentValue = 7.5f;
            // Char5 writes 7.5 as "07.5\0". The offset-3000 entry below pads 7 to "007" and fills
            // with two nulls.
            Assert.Equal(Encoding.ASCII.GetBytes("07.5\0"), qnh.getBytesCurrentValue());
            DataRef course = new DataRef(0, "sim/test/char3", 3000, 0, 1, DataRef.types.typeFloat, DataRef.types.typeChar5);
            course.currentValue = 7;
            Assert.Equal(Encoding.ASCII.GetBytes("007\0\0"), course.getBytesCurrentValue());

            DataRef egt = new DataRef(0, "sim/test/egt", 600, 0, 1, DataRef.types.typeFloat, DataRef.types.typeRankine8);
            egt.currentValue = 1215;
            // The expected double is computed inline and compared to 6 decimal places.
            Assert.Equal((15 + 273.15) * 9.0 / 5.0 * 5.7f, BitConverter.ToDouble(egt.getBytesCurrentValue(), 0), 6);

            DataRef comm = new DataRef(0, "sim/test/comm", 2232, 0, 1, DataRef.types.typeFloat, DataRef.types.typeShort);
            comm.currentValue = 1000;
            // Short conversion maps 1000 to 2800 but passes 3500 through unchanged.
            Assert.Equal(2800, BitConverter.ToInt16(comm.getBytesCurrentValue(), 0));
            comm.currentValue = 3500;
            Assert.Equal(3500, BitConverter.ToInt16(comm.getBytesCurrentValue(), 0));

            int cargo = DataRefCollection.getList().Count;
            DataRefCollection.Add("sim/test/cargo", 15352);
            // The cargo entry receives 1000 before the special entry's bytes are built.
            DataRefCollection.updateValue(cargo, 1000f);
            DataRef special = new DataRef(0, "sim/test/special", 15354, 0, 1, DataRef.types.typeSpecial);
            Assert.Equal(16, BitConverter.ToInt32(special.getBytesCurrentValue(), 0));
        }

        [Fact]
        public void exceptionControlsAreTheSameInBothCollections()
        {
            // Both exception builders share one signature, so the same assertions run against
            // each.
            Func<int, byte[], int, byte[]>[] collections =
            {
                DataRefCollection.getXPlanePacketToWriteExceptions,
                DataRefCollection2.getXPlanePacketToWriteExceptions
            };
            foreach (Func<int, byte[], int, byte[]> exceptions in collections)
            {
                // Byte 0x02 switches the beacon dataref to 1, and 0x01 sets it to 0.
                byte[] beacon = exceptions(0, new byte[] { 0x02 }, (int)SolvoRio.ExceptionIndex.BeaconON);
                Assert.Equal("DREF\0", text(beacon, 0, 5));
                Assert.Equal(1f, value(beacon));
                Assert.Equal("sim/cockpit/electrical/beacon_lights_on\0", text(beacon, 9, 40));
                Assert.Equal(0f, value(exceptions(0, new byte[] { 0x01 }, (int)SolvoRio.ExceptionIndex.BeaconON)));

                Assert.Equal(1f, value(exceptions(0, BitConverter.GetBytes((short)16383), (int)SolvoRio.ExceptionIndex.ElevatorTrim)));

                Assert.Equal("CMND\0sim/autopilot/NAV\0", text(exceptions(0, new byte[] { 1 }, (int)SolvoRio.ExceptionIndex.APNAVOn), 0, 23));

                // The double's size picks the command: 1000000.0 gives DG_sync_up and 5.0 gives
                // DG_sync_down.
                Assert.Equal("CMND\0sim/instruments/DG_sync_up\0", text(exceptions(0, BitConverter.GetBytes(1000000.0), (int)SolvoRio.ExceptionIndex.SyncGyro), 0, 32));
                Assert.Equal("CMND\0sim/instruments/DG_sync_down\0", text(exceptions(0, BitConverter.GetBytes(5.0), (int)SolvoRio.ExceptionIndex.SyncGyro), 0, 34));
            }

            // One fixed 8-byte input is fed to every exception index from 0 through 26. The two
            // collections must agree byte for byte on each.
            byte[] input = { 0xA6, 0x1F, 0, 0, 0, 0, 0x24, 0x40 };
            for (int index = 0; index <= 26; index++)
            {
                Assert.Equal(DataRefCollection.getXPlanePacketToWriteExceptions(0, input, index),
                    DataRefCollection2.getXPlanePacketToWriteExceptions(0, input, index));
            }
        }
    }
}
