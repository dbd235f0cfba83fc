/*
 * Checks that SingularAircraft.updateAll copies a block of registry values into the static fields
 * of the instrument classes. saveAll must write changed fields back to the same offsets and leave
 * the rest, such as the two bytes at 0x00B3, as they were.
 */
using System;
using SolvoRio.Models;
using SolvoRio.Models.SingularAircraftInstruments;
using Xunit;

namespace SolvoRio.Tests
{
    public class SingularAircraftTests
    {
        [Fact]
        public void updateAllReadsTheBlockAndSaveAllWritesItBack()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x0001, (ushort)140);
            PeltaFen.Write(0x003E, 12.5f);
            PeltaFen.Write(0x0042, -3.25f);
            // Caution lights are bits, lowest bit first. Byte 0 bit 0 is light 0, 0x02 in byte 1
            // is light 9, and 0x80 in byte 4 is light 39.
            PeltaFen.Write(0x00BA, new byte[] { 0x01, 0x02, 0x00, 0x00, 0x80 });
            PeltaFen.Write(0x00D2, 118500);
            PeltaFen.Write(0x00F1, 5000);
            PeltaFen.Write(0x00B3, new byte[] { 100, 3 });

            SingularAircraft aircraft = new SingularAircraft();
            aircraft.updateAll();

            Assert.Equal(140, Airspeed.airspeedValue);
            Assert.Equal(12.5f, Ammeters.ammeterLeftValue);
            Assert.Equal(-3.25f, Ammeters.ammeterRightValue);
            Assert.True(IndicatorCautions.values[0] && IndicatorCautions.values[9] && IndicatorCautions.values[39]);
            Assert.False(IndicatorCautions.values[1] || IndicatorCautions.values[8] || IndicatorCautions.values[38]);
            Assert.Equal(118500, Radiostack.Comm1instantFreq);
            Assert.Equal(5000, Radiostack.AutoPilotinstantAltSel);
            Assert.Equal(42m, Propeller.LeftValue);
            Assert.Equal(17.75m, Propeller.RightValue);

            Airspeed.airspeedValue = 150;
            Ammeters.ammeterRightValue = 7.75f;
            IndicatorCautions.values[9] = false;
            // Clearing light 9 and setting light 20 make byte 1 0x00 and byte 2 0x10, since light
            // 20 is bit 4 of byte 2 (16 + 4).
            IndicatorCautions.values[20] = true;
            // saveAll puts this field at 0x00DE, where it is read back below.
            Radiostack.Comm2realPlaneFreq = 121900;
            aircraft.saveAll();

            ushort airspeed = 0;
            float ammeter = 0;
            int comm2 = 0;
            PeltaFen.Read(0x0001, ref airspeed);
            PeltaFen.Read(0x0042, ref ammeter);
            PeltaFen.Read(0x00DE, ref comm2);
            Assert.Equal(150, airspeed);
            Assert.Equal(7.75f, ammeter);
            Assert.Equal(new byte[] { 0x01, 0x00, 0x10, 0x00, 0x80 }, PeltaFen.Read(0x00BA, 5));
            Assert.Equal(121900, comm2);
            Assert.Equal(new byte[] { 100, 3 }, PeltaFen.Read(0x00B3, 2));
        }
    }
}
