/*
 * Checks each gauge's needle angles, positions and flags against values worked out from registry
 * values the test writes with PeltaFen.Write. Every test starts with PeltaFen.initialize so no
 * earlier write leaks in. Expected numbers are spelled out as arithmetic, so each mapping can be
 * read off the assert. Where a value changes mid-test, pass shows the first step after the change
 * and settle shows where it ends. Static settings such as unitatActual stay set afterwards, while
 * enganys is cleared in a finally block.
 */
using System;
using SolvoRio.Models.General;
using SolvoRio.Models.VellaFen;
using Xunit;

namespace SolvoRio.Tests
{
    /// <summary>
    /// Each gauge is driven as a screen does: update() once to load it, then registry refreshes and
    /// update() passes until the easing has settled.
    /// </summary>
    public class VellaFenTests
    {
        /// <summary>
        /// The compass and HSI tests show easing of an eighth of the remaining gap per pass. At
        /// that rate 3000 rounds shrink any gap far below near's 0.01.
        /// </summary>
        private static void settle(Action update)
        {
            update();
            for (int i = 0; i < 3000; i++)
            {
                PeltaFen.updateAllValues();
                update();
            }
        }

        /// <summary>
        /// One refresh and one update: after a change this shows only the first easing step, or a
        /// flag that switches at once.
        /// </summary>
        private static void pass(Action update)
        {
            PeltaFen.updateAllValues();
            update();
        }

        /// <summary>
        /// xUnit's tolerance overload passes when expected and actual differ by at most 0.01.
        /// </summary>
        private static void near(double expected, double actual)
        {
            Assert.Equal(expected, actual, 0.01);
        }

        [Fact]
        public void adf()
        {
            PeltaFen.initialize();
            // 16384 at 3178 turns the needle to 16384*0.0055 = 90.1, and the course 30 at 3180
            // puts the OBS card at 360 - 30 = 330.
            PeltaFen.Write(3178, (short)16384);
            PeltaFen.Write(3180, (short)30);
            PeltaFen.Write(10268, 1);
            settle(ADF.update);
            near(16384 * 0.0055, ADF.angleActualAdfAgulla);
            near(330, ADF.angleActualObs);
        }

        [Fact]
        public void amp()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x282C, 30.0);
            PeltaFen.Write(0x5700, 28.0);
            settle(AMP.update);
            near(30, AMP.angleActualAmp);
            near(40 + 4 * 2.2, AMP.angleActualVolts);
        }

        [Fact]
        public void acceleration()
        {
            PeltaFen.initialize();
            PeltaFen.Write(4416, 1.5);
            settle(Acceleration.update);
            near(30, Acceleration.angleActualAgulla1);
        }

        [Fact]
        public void airspeed()
        {
            PeltaFen.initialize();
            // 12800 is 100*128, the scale the next test writes speeds in. Each cockpit has its own
            // offset and slope: the Cessna 172 reads 24 + 60*2.4 = 168, and the Grob 115 reads
            // (100 - 35)*2 = 130.
            PeltaFen.Write(700, 12800);
            settle(Airspeed.update);
            near(24 + 60 * 2.4, Airspeed.angleActualCessna172Agulla1);
            near(100 * 0.19, Airspeed.angleActualGeneric600Agulla1);
            near(10 + 60 * 1.69, Airspeed.angleActualBaron58Agulla1);
            near(22 + 60 * 1.21, Airspeed.angleActualKA350Agulla1);
            near((100 - 35) * 2, Airspeed.angleActualGrob115);
        }

        [Fact]
        public void airspeedBandsPinAndOwnEasingSteps()
        {
            PeltaFen.initialize();
            PeltaFen.Write(700, 100 * 128);
            settle(Airspeed.update);
            PeltaFen.Write(700, 200 * 128);
            // Settled at 100 and moved to 200, one pass leaves each dif field holding the whole
            // target-minus-current gap. For the KA350 that is 221.6 - 100.6 = 121; for the Mooney
            // it is 328 - 168 = 160.
            pass(Airspeed.update);
            near((22 + 160 * 1.21) - (22 + 60 * 1.21), Airspeed.difKA350Agulla1);
            near((168 + 100 * 1.6) - 168, Airspeed.difMooneyAgulla1);

            // 101 lands 1.6 above 168, so the Cessna 172 slope drops from 2.4 to 1.6 at 100
            // without a jump. At 201 the needle stops at 330.
            PeltaFen.Write(700, 101 * 128);
            settle(Airspeed.update);
            near(168 + 1.6, Airspeed.angleActualCessna172Agulla1);
            PeltaFen.Write(700, 201 * 128);
            settle(Airspeed.update);
            near(330, Airspeed.angleActualCessna172Agulla1);

            // Baron 58 band ends: 40 pins at 10, 250 reads 165 + 115*1.3 = 314.5 on the upper
            // band, and 270 stops at 330.
            PeltaFen.Write(700, 40 * 128);
            settle(Airspeed.update);
            near(10, Airspeed.angleActualBaron58Agulla1);
            PeltaFen.Write(700, 250 * 128);
            settle(Airspeed.update);
            near(165 + 115 * 1.3, Airspeed.angleActualBaron58Agulla1);
            PeltaFen.Write(700, 270 * 128);
            settle(Airspeed.update);
            near(330, Airspeed.angleActualBaron58Agulla1);
        }

        [Fact]
        public void altCabin()
        {
            PeltaFen.initialize();
            // 10000 at 0x318 gives 91.4 on needle 2; the float 1000 at 0x324 gives 51.6 on needle
            // 1.
            PeltaFen.Write(0x318, 10000);
            PeltaFen.Write(0x324, 1000f);
            settle(AltCabin.update);
            near(10000 * 0.00914, AltCabin.angleActualAgulla2);
            near(1000 * 0.0516, AltCabin.angleActualAgulla1);
        }

        [Fact]
        public void altLoad()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2888, 50.0);
            PeltaFen.Write(0x2898, 20.0);
            settle(AltLoad.update);
            near(65, AltLoad.angleActualAltL);
            near(26, AltLoad.angleActualAltR);
        }

        [Fact]
        public void altimeter()
        {
            PeltaFen.initialize();
            // 2500 turns the three needles 9°, 90° and 900°, so needle 3 turns once per 1000 and
            // each other needle ten times slower. The QNH 1013 is written as 1013*16. The inHg
            // card reads 360 - (29.91 - 28.1)*100 = 178.7, and the hPa card reads 360 - 63*2 =
            // 234.
            PeltaFen.Write(0x3324, 2500);
            PeltaFen.Write(0x330, (short)(1013 * 16));
            // unitatActual is a static field, so it stays inHG for later tests.
            Altimeter.unitatActual = Altimeter.Unitats.inHG;
            settle(Altimeter.update);
            near(2500 / 277.77777, Altimeter.angleActualAgulla1);
            near(2500 / 27.777779, Altimeter.angleActualAgulla2);
            near(2500 / 2.7777777, Altimeter.angleActualAgulla3);
            near(360 - (1013 * 0.029529989 - 28.1) * 100, Altimeter.angleActualQnh);
            near(360 - (1013 - 950) * 2, Altimeter.angleActualQnhHpa);
        }

        [Fact]
        public void altimeter2()
        {
            PeltaFen.initialize();
            PeltaFen.Write(13488, 1000.0);
            PeltaFen.Write(22784, (short)(1003 * 16));
            Altimeter2.unitatActual = Altimeter2.Unitats.inHG;
            settle(Altimeter2.update);
            // 1000 at 13488 times 3.2808399 gives 3280.84, less 10*27.3 gives 3007.84. Needle 1
            // then reads 10.83 and needle 3 reads 1082.8.
            double feet = 1000 * 3.2808399 - 10 * 27.3;
            near(feet / 277.77777, Altimeter2.angleActualAgulla1);
            near(feet / 2.7777777, Altimeter2.angleActualAgulla3);
            near(360 - (1003 * 0.029529989 - 28.1) * 100, Altimeter2.angleActualQnh);
            near(360 - (1003 - 950) * 2, Altimeter2.angleActualQnhHpa);
        }

        /// <summary>
        /// Starts from a fresh registry with 0x281C at 1 and the other inputs in range. OilPress,
        /// FuelL and Volts then stay off, and each asserted light depends only on the values a test
        /// adds.
        /// </summary>
        private static void writeHealthyAnunciatorInputs()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x281C, 1);
            PeltaFen.Write(0x2840, 28.0);
            PeltaFen.Write(0x0B7C, 8388608);
            PeltaFen.Write(0x0B94, 8388608);
            PeltaFen.Write(0x0B18, 5.0);
            PeltaFen.Write(0x08BA, (short)8000);
            PeltaFen.Write(0x3B60, 9000.0);
            PeltaFen.Write(0x3AA0, 9000.0);
            PeltaFen.Write(0x08F8, 60);
            PeltaFen.Write(0x0990, 60);
            PeltaFen.Write(0x3B78, 1);
            PeltaFen.Write(0x3AB8, 1);
            PeltaFen.Write(0x3B7C, 1);
            PeltaFen.Write(0x3ABC, 1);
        }

        [Fact]
        public void anunciatorWithBattery()
        {
            writeHealthyAnunciatorInputs();
            // 0x3fff goes into the three gear offsets LandingGear reads, so GearDN is on and
            // GearUnsfe off. The other three writes switch on PBrake, BoostPump and PitotHeat.
            PeltaFen.Write(0x0BEC, 0x3fff);
            PeltaFen.Write(0x0BF0, 0x3fff);
            PeltaFen.Write(0x0BF4, 0x3fff);
            PeltaFen.Write(0x0BC8, (short)32767);
            PeltaFen.Write(0x3104, (byte)1);
            PeltaFen.Write(0x029C, (byte)1);
            settle(Anunciator.update);

            Assert.Equal(Anunciator.Estats.on, Anunciator.Bateria);
            Assert.Equal(Anunciator.Estats.on, Anunciator.GearDN);
            Assert.Equal(Anunciator.Estats.off, Anunciator.GearUnsfe);
            Assert.Equal(Anunciator.Estats.on, Anunciator.PBrake);
            Assert.Equal(Anunciator.Estats.on, Anunciator.BoostPump);
            Assert.Equal(Anunciator.Estats.on, Anunciator.PitotHeat);
            Assert.Equal(Anunciator.Estats.off, Anunciator.OilPress);
            Assert.Equal(Anunciator.Estats.off, Anunciator.FuelL);
            Assert.Equal(Anunciator.Estats.off, Anunciator.Volts);
        }

        [Fact]
        public void anunciatorWithoutBatteryTurnsEveryLightOff()
        {
            writeHealthyAnunciatorInputs();
            PeltaFen.Write(0x0BC8, (short)32767);
            PeltaFen.Write(0x3104, (byte)1);
            PeltaFen.Write(0x029C, (byte)1);
            settle(Anunciator.update);
            Assert.Equal(Anunciator.Estats.on, Anunciator.PitotHeat);

            // Clearing 0x281C alone turns every asserted light off within a single pass, with no
            // easing.
            PeltaFen.Write(0x281C, 0);
            pass(Anunciator.update);
            Assert.Equal(Anunciator.Estats.off, Anunciator.Bateria);
            Assert.Equal(Anunciator.Estats.off, Anunciator.PBrake);
            Assert.Equal(Anunciator.Estats.off, Anunciator.BoostPump);
            Assert.Equal(Anunciator.Estats.off, Anunciator.PitotHeat);
        }

        [Fact]
        public void attitude()
        {
            PeltaFen.initialize();
            // Pitch 15 moves the bar 0.5, one thirtieth per degree, along the 30° bank: X =
            // 0.5*sin 30°, Y = 0.5*cos 30°. The flight director pitch -6 gives -6/30 = -0.2, and
            // 12000 = 1 marks it active.
            PeltaFen.Write(12144, 15.0);
            PeltaFen.Write(12152, 30.0);
            PeltaFen.Write(12000, 1);
            PeltaFen.Write(12008, -6.0);
            PeltaFen.Write(20481, (byte)51);
            settle(Attitude.update);
            near(0.5 * Math.Sin(Math.PI / 6), Attitude.posicioActualPitchX);
            near(0.5 * Math.Cos(Math.PI / 6), Attitude.posicioActualPitchY);
            near(30, Attitude.angleActualBank);
            near(0, Attitude.posicioActualPitchFDX);
            near(-0.2, Attitude.posicioActualPitchFDY);
            // 51*40/255 is integer arithmetic in C#, 2040/255 = 8, with no remainder.
            near(51 * 40 / 255, Attitude.posicioIndicadorCentralActual);
            Assert.True(Attitude.flightDirectorActive);
        }

        [Fact]
        public void attitude2()
        {
            PeltaFen.initialize();
            // Pitch 10 gives X = -10*sin 30° = -5. The flight director uses 10 - 4 = 6 with the
            // same rotation, and the bank comes back in radians as π/6.
            PeltaFen.Write(12144, 10.0);
            PeltaFen.Write(12152, 30.0);
            PeltaFen.Write(12008, 4.0);
            PeltaFen.Write(10268, 1);
            PeltaFen.Write(11904, 1);
            settle(Attitude2.update);
            near(-5, Attitude2.posicioXActual);
            near(10 * Math.Cos(Math.PI / 6), Attitude2.posicioYActual);
            near(Math.PI / 6, Attitude2.angleActual);
            near(-6 * Math.Sin(Math.PI / 6), Attitude2.FDposicioXActual);
            near(6 * Math.Cos(Math.PI / 6), Attitude2.FDposicioYActual);
            near(10, Attitude2.posicioPitchDigitalActual);
            Assert.True(Attitude2.batt);
        }

        [Fact]
        public void attitude2FlightDirectorFlagAndDigitalPitch()
        {
            PeltaFen.initialize();
            PeltaFen.Write(12144, 10.0);
            PeltaFen.Write(12008, 4.0);
            PeltaFen.Write(12000, 1);
            settle(Attitude2.update);
            Assert.True(Attitude2.flightDirectorActive);
            // The digital flight director shows the 4 written at 12008 directly.
            near(4, Attitude2.posicioPitchFDDigitalActual);

            // 2 at 12000 counts as inactive, so the flag follows the value 1 rather than any
            // nonzero value.
            PeltaFen.Write(12000, 2);
            pass(Attitude2.update);
            Assert.False(Attitude2.flightDirectorActive);
        }

        [Fact]
        public void baronManpress1()
        {
            PeltaFen.initialize();
            // Both manifold gauges are linear with 9.6 per 1024 raw units above 10240. 30720 is
            // 30*1024 and reads 20*9.6 = 192, while 20480 reads 96.
            PeltaFen.Write(0x8c0, (short)30720);
            settle(BaronManpress1.update);
            near(20 * 9.6, BaronManpress1.AgullaAngleActual);
        }

        [Fact]
        public void baronManpress2()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x958, (short)20480);
            settle(BaronManpress2.update);
            near(10 * 9.6, BaronManpress2.AgullaAngleActual);
        }

        [Fact]
        public void cht()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x8E8, 410.0);
            PeltaFen.Write(0x281C, 1);
            settle(CHT.update);
            near(50, CHT.angleActualCht);
            near(60 + 10 * 0.2, CHT.angleActualChtGrob115);
        }

        [Fact]
        public void clock()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x281C, 1);
            // Hour 13, minute 45 and second 7 fill segments 1 to 6 as 134507. The temperature 23
            // is written as 23*256.
            PeltaFen.Write(0x0238, (byte)13);
            PeltaFen.Write(0x0239, (byte)45);
            PeltaFen.Write(0x023A, (byte)7);
            PeltaFen.Write(0x0e8c, (short)(23 * 256));
            settle(Clock.update);
            Assert.Equal("134507", Clock.sevenSegment1 + Clock.sevenSegment2 + Clock.sevenSegment3
                + Clock.sevenSegment4 + Clock.sevenSegment5 + Clock.sevenSegment6);
            Assert.Equal("23", Clock.sevenSegment7 + Clock.sevenSegment8);
            Assert.Equal("C", Clock.fText);

            // 1 at 0x500B switches to Fahrenheit: 23*1.8 + 32 = 73.4 shows as 73.
            PeltaFen.Write(0x500B, (byte)1);
            pass(Clock.update);
            Assert.Equal("73", Clock.sevenSegment7 + Clock.sevenSegment8);
            Assert.Equal("F", Clock.fText);
        }

        [Fact]
        public void compass()
        {
            PeltaFen.initialize();
            // The compass angle is a fraction of a turn: 90/360 = 0.25.
            PeltaFen.Write(0x2cc, 90.0);
            settle(Compass.update);
            near(0.25, Compass.angleActualCompass);
        }

        [Fact]
        public void compassWrapsTheShortWayAcrossOneToZero()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2cc, 342.0);
            settle(Compass.update);
            // From 342 (0.95) to 18 (0.05), the short way runs forward through 1 by 0.1. The first
            // pass moves an eighth of that to 0.9625, and settling ends at 0.05.
            PeltaFen.Write(0x2cc, 18.0);
            pass(Compass.update);
            near(0.95 + 0.1 / 8, Compass.angleActualCompass);
            settle(Compass.update);
            near(0.05, Compass.angleActualCompass);
        }

        [Fact]
        public void egt()
        {
            PeltaFen.initialize();
            PeltaFen.Write(15216, 2885.0);
            PeltaFen.Write(22280, 800f);
            settle(EGT.update);
            near(50, EGT.angleActualEgt);
            // 800 is taken as Celsius: 800*1.8 + 32 = 1472, which is 272 above 1200 and gives
            // 272*0.16 = 43.52.
            near((800 * 1.8 + 32 - 1200) * 0.16, EGT.angleActualGrob115Egt);
        }

        [Fact]
        public void egtCht()
        {
            PeltaFen.initialize();
            PeltaFen.Write(15216, 1800.0);
            PeltaFen.Write(15024, 900.0);
            // Both EGT inputs map as value/-45 (1800 gives -40, 900 gives -20), and the Baron
            // needles give -40*3.53 + 180 = 38.8. The CHT inputs 361 and 392 are converted from
            // Fahrenheit, (361 - 32)/1.8 = 182.8 and 200. They read 182.8*0.252 - 125 = -78.9 and
            // -74.6.
            PeltaFen.Write(2280, 361.0);
            PeltaFen.Write(2432, 392.0);
            PeltaFen.Write(10268, 1);
            settle(EGT_CHT.update);
            near(-40, EGT_CHT.angleActualEgt);
            near(50, EGT_CHT.angleActualCht);
            near(-40 * 3.53 + 180, EGT_CHT.angleActualEgtBaron1);
            near(-20 * 3.53 + 180, EGT_CHT.angleActualEgtBaron2);
            near((361 - 32) / 1.8 * 0.252 - 125, EGT_CHT.angleActualChtBaron1);
            near(200 * 0.252 - 125, EGT_CHT.angleActualChtBaron2);
        }

        [Fact]
        public void egtFuelFlow()
        {
            PeltaFen.initialize();
            PeltaFen.Write(15216, 1800.0);
            PeltaFen.Write(2328, 46.08);
            PeltaFen.Write(2480, 23.04);
            PeltaFen.Write(10268, 1);
            settle(Egt_FuelFlow.update);
            near(-40, Egt_FuelFlow.angleActualEgt);
            near(7 + 3 * 5.5, Egt_FuelFlow.angleActualFuelFlow);
            // The Baron fuel flow needles read 8*8.6 - 20 = 48.8 and 4*8.6 - 20 = 14.4.
            near(8 * 8.6 - 20, Egt_FuelFlow.angleActualFuelFlowBaron1);
            near(4 * 8.6 - 20, Egt_FuelFlow.angleActualFuelFlowBaron2);

            // Fault-mode inputs: 5000 at 13092 and mixture 10000 at 2192; the mixture moves to
            // 12000 below.
            PeltaFen.Write(13092, 5000);
            PeltaFen.Write(2192, (short)10000);
            PeltaFen.enganys = true;
            try
            {
                settle(Egt_FuelFlow.update);
                // One more pass ends on a call where the oscillation runs, so the mixture leaves
                // the 1000 band with the flag set.
                pass(Egt_FuelFlow.update);
                PeltaFen.Write(2192, (short)12000);
                settle(Egt_FuelFlow.update);
            }
            finally
            {
                PeltaFen.enganys = false;
            }
            // Compared with the -40 of normal mode, the fault leaves the EGT reading as if 400
            // more: 2200/-45 = -48.9.
            near((1800 + 400) / -45.0, Egt_FuelFlow.angleActualEgt);
        }

        [Fact]
        public void flapsTrim()
        {
            PeltaFen.initialize();
            PeltaFen.Write(3010, (short)8191);
            PeltaFen.Write(3036, (short)8191);
            // 0.17453 and -0.34906 are 10° and -20° in radians, shown as 1 and -2. The trim sign
            // is flipped against the flaps for the same 8191.
            PeltaFen.Write(11968, 0.17453);
            PeltaFen.Write(11952, -0.34906);
            settle(FlapsTrim.update);
            near(-8191 / 16383.0, FlapsTrim.posicioActualTrim);
            near(8191 / 16383.0, FlapsTrim.posicioActualFlaps);
            near(1, FlapsTrim.posicioActualRudder);
            near(-2, FlapsTrim.posicioActualAileron);
        }

        [Fact]
        public void fuel()
        {
            PeltaFen.initialize();
            // 4194304 and 8388608 are half and all of 8388608, so 50% and 100%. The left needle
            // reads 360 - 50*0.93 = 313.5.
            PeltaFen.Write(2940, 4194304);
            PeltaFen.Write(2964, 8388608);
            settle(Fuel.update);
            near(360 - 50 * 0.93, Fuel.angleActualFuelLeft);
            near(92, Fuel.angleActualFuelRight);
            near((50 + 2.5 + 2.5 - 46) * 0.48 + 51.98, Fuel.angleActualGrob115FuelLeft);
            near((100 + 2.5 + 2.5 - 46) * 0.48 + 51.98, Fuel.angleActualGrob115FuelRight);
        }

        [Fact]
        public void fuelGrob115NeedlesReadAlikeForEqualTanks()
        {
            PeltaFen.initialize();
            PeltaFen.Write(2940, 2097152);
            PeltaFen.Write(2964, 2097152);
            settle(Fuel.update);
            // 2097152 is 25%, on the Grob 115's lower band: (25 + 2.5)*1.13 = 31.08 for both
            // needles. The bands meet at 46*1.13 = 51.98.
            near((25 + 2.5) * 1.13, Fuel.angleActualGrob115FuelLeft);
            near((25 + 2.5) * 1.13, Fuel.angleActualGrob115FuelRight);
        }

        [Fact]
        public void fuelLeft()
        {
            PeltaFen.initialize();
            PeltaFen.Write(2940, 4194304);
            PeltaFen.Write(10268, 1);
            settle(Fuel_Left.update);
            // 50% gives 50*0.73 + 3 = 39.5, and 0.5*195 - 105 = -7.5 on the King Air needle.
            near(50 * 0.73 + 3, Fuel_Left.angleActualFuelLeft);
            near(0.5 * 195 - 105, Fuel_Left.angleActualFuelKingAirLeft);
        }

        [Fact]
        public void fuelRight()
        {
            PeltaFen.initialize();
            PeltaFen.Write(2964, 2097152);
            PeltaFen.Write(10268, 1);
            settle(Fuel_Right.update);
            near(25 * 0.73 + 3, Fuel_Right.angleActualFuelRight);
            near(0.25 * 195 - 105, Fuel_Right.angleActualFuelKingAirRight);
        }

        [Fact]
        public void grob115ManpressFuelflow()
        {
            PeltaFen.initialize();
            // 30*70.7262 reads as manifold 30, (30 - 10)*6 = 120. A fuel flow of 100 uses the
            // upper band, 40*1.75 + 30 = 100, and 45 uses the lower band, 30*30/45 = 20.
            PeltaFen.Write(0x37E8, 30 * 70.7262);
            PeltaFen.Write(0x918, 100 * 7936.64013671875 / 10000);
            settle(Grob115_Manpress_Fuelflow.update);
            near((30 - 10) * 6, Grob115_Manpress_Fuelflow.angleActualManifoldPress);
            near((100 - 60) * 1.75 + 30, Grob115_Manpress_Fuelflow.angleActualfuelFlow);

            PeltaFen.Write(0x918, 45 * 7936.64013671875 / 10000);
            settle(Grob115_Manpress_Fuelflow.update);
            near((45 - 15) * 30 / 45.0, Grob115_Manpress_Fuelflow.angleActualfuelFlow);
        }

        [Fact]
        public void hsi()
        {
            PeltaFen.initialize();
            // Heading 90 gives 360 - 90 = 270. The autopilot heading 30 (written as 30*182) and
            // the course 30 become 30 - 90 + 360 = 300. The 63.5 at 0x2F88 shows as a 0.5 bar
            // offset rotated by that 300°.
            PeltaFen.Write(0x2B00, 90.0);
            PeltaFen.Write(0x7CC, (short)(30 * 182));
            PeltaFen.Write(0xC4E, (short)30);
            PeltaFen.Write(0x2F88, 63.5);
            PeltaFen.Write(0x0C49, (byte)60);
            PeltaFen.Write(0xC52, 1);
            PeltaFen.Write(0x2FAD, (byte)2);
            PeltaFen.Write(0x2B4, 50 * 65536);
            settle(HSI.update);
            double course = 300 * Math.PI / 180;
            near(270, HSI.angleActualHeading);
            near(300, HSI.posicioActualApHeading);
            near(300, HSI.angleActualObs);
            near(-0.5 * Math.Cos(course), HSI.posicioActualLiniaX);
            near(0.5 * Math.Sin(course), HSI.posicioActualLiniaY);
            near(60 / 119.0, HSI.posicioObjectiuGs);
            Assert.Equal(HSI.fromToEstatsHSI.avall, HSI.fromToHSI);
            // 50*65536 reads as 50, and the int cast truncates 50*1.944 = 97.19 to 97.
            Assert.Equal((int)(50 * 1.94384449), HSI.groundSpeed);
        }

        [Fact]
        public void hsiNavFlagAndHeadingWrap()
        {
            PeltaFen.initialize();
            // The heading card is 360 - heading, so 350 reads 10. The autopilot bug is 30 - 350 +
            // 360 = 40, and with all else zero the nav flag is up.
            PeltaFen.Write(0x2B00, 350.0);
            PeltaFen.Write(0x7CC, (short)(30 * 182));
            settle(HSI.update);
            Assert.True(HSI.navFlagEstat);
            near(10, HSI.angleActualHeading);
            near(40, HSI.posicioActualApHeading);

            // From 10 to 350 the short way is down 20 through 0, so one pass reaches 10 - 2.5 =
            // 7.5.
            PeltaFen.Write(0x2B00, 10.0);
            pass(HSI.update);
            near(10 - 20 / 8.0, HSI.angleActualHeading);
            settle(HSI.update);
            near(350, HSI.angleActualHeading);
            near(20, HSI.posicioActualApHeading);

            // Either 1 at 0xC52 or 1 at 0x132C drops the nav flag on the next pass.
            PeltaFen.Write(0xC52, 1);
            pass(HSI.update);
            Assert.False(HSI.navFlagEstat);
            PeltaFen.Write(0xC52, 0);
            PeltaFen.Write(0x132C, 1);
            pass(HSI.update);
            Assert.False(HSI.navFlagEstat);
        }

        [Fact]
        public void heading()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2B00, 90.0);
            PeltaFen.Write(0x7CC, (ushort)10000);
            settle(Heading.update);
            near(270, Heading.angleActualHeadingBrujola);
            // The indicator adds 10000*0.0055 = 55 to the 270 card angle.
            near(270 + 10000 * 0.0055, Heading.angleActualHeadingIndicator);
        }

        [Fact]
        public void itt()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2038, 1358.67);
            PeltaFen.Write(0x2138, 0.0);
            settle(ITT.update);
            near(300 * 0.26 + 118, ITT.angleActualAgulla1);
            near(117, ITT.angleActualAgulla2);
        }

        [Fact]
        public void ittC90()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2038, 1358.67);
            PeltaFen.Write(0x2138, 2258.67);
            settle(ITT_c90.update);
            near((500 - 103.5) * 0.275 + 103.5, ITT_c90.angleActualAgulla1);
            near((1000 - 103.5) * 0.275 + 103.5, ITT_c90.angleActualAgulla2);
        }

        [Fact]
        public void landingGear()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0xBEC, 16383);
            PeltaFen.Write(0xBF4, 8000);
            PeltaFen.Write(0xBF0, 100);
            settle(LandingGear.update);
            // Assert.Equal without tolerance: the gear positions carry the raw registry values
            // through unchanged.
            Assert.Equal(16383, LandingGear.posicioLgNose);
            Assert.Equal(8000, LandingGear.posicioLgLeft);
            Assert.Equal(100, LandingGear.posicioLgRight);
        }

        [Fact]
        public void manFuelPress()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x37E8, 30 * 70.7262);
            PeltaFen.Write(0x8f8, 6 * 0x90);
            PeltaFen.Write(0x990, 2 * 0x90);
            // update takes the cockpit type, so the lambda passes it on every round.
            settle(() => ManFuelPress.update(Cockpit.CockpitType.Cessna172));
            // Manifold 30 reads (30 - 10)*6.8 = 136, and fuel pressure 6 (6*0x90) reads 6*-2.835 =
            // -17.0.
            near((30 - 10) * 6.8, ManFuelPress.angleActualManifoldPress);
            near((30 - 10) * -3.6, ManFuelPress.angleActualManifoldPressc182);
            near(6 * -2.835, ManFuelPress.angleActualFuelPress);
            near(2 * -2.835, ManFuelPress.angleActualFuelPress2);
            near(6 * 0x90 / -16.941177 * 2, ManFuelPress.angleActualFuelPressGrob115);
        }

        [Fact]
        public void manFuelPressPerCockpitAndClamps()
        {
            // The anunciator tests leave this static light on, so it is set off before these
            // readings.
            Anunciator.BoostPump = Anunciator.Estats.off;
            PeltaFen.initialize();
            PeltaFen.Write(0x37E8, 30 * 70.7262);
            PeltaFen.Write(0x8f8, 3 * 0x120);
            PeltaFen.Write(0x88C, (short)10000);
            PeltaFen.Write(0x894, (short)1);
            settle(() => ManFuelPress.update(Cockpit.CockpitType.Cessna182));
            near(-51, ManFuelPress.angleActualFuelPress);
            near((30 - 10) * 6.8, ManFuelPress.angleActualManifoldPress);
            settle(() => ManFuelPress.update(Cockpit.CockpitType.MooneyBravo));
            near(30000 * -0.00384111, ManFuelPress.angleActualFuelPress);
            near((30 - 10) * 4.25, ManFuelPress.angleActualManifoldPress);

            // With 0x894 back at 0, the Cessna 182 fuel pressure reads 0.
            PeltaFen.Write(0x894, (short)0);
            settle(() => ManFuelPress.update(Cockpit.CockpitType.Cessna182));
            near(0, ManFuelPress.angleActualFuelPress);

            // Manifold 40 and fuel pressure 100 run off the scale: (40 - 10)*6.8 = 204 stops at
            // 170, and the other needles stop at -90 and -170.
            PeltaFen.Write(0x37E8, 40 * 70.7262);
            PeltaFen.Write(0x8f8, 100 * 0x90);
            settle(() => ManFuelPress.update(Cockpit.CockpitType.Cessna172));
            near(170, ManFuelPress.angleActualManifoldPress);
            near(-90, ManFuelPress.angleActualManifoldPressc182);
            near(-170, ManFuelPress.angleActualFuelPress);
        }

        [Fact]
        public void oat()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0xE8C, (short)(20 * 0x100));
            settle(OAT.update);
            // 20*0x100/0x155 is integer division in C#, 5120/341 = 15, so the needle must read 15
            // within 0.01. The Grob needle reads 20*0.78 + 33 = 48.6.
            near(20 * 0x100 / 0x155, OAT.angleActualOat);
            near(20 * 0.78 + 33, OAT.angleActualGrob115Oat);
        }

        [Fact]
        public void oilInFahrenheit()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2828, 1);
            PeltaFen.Write(0x8C2, (short)17875);
            PeltaFen.Write(0x8c0, (short)11703);
            settle(OIL.update);
            // 11703/117.028 is 100 °C. The temperature needle works in Fahrenheit, 212, so it
            // reads 360 - 137*0.57 = 281.9.
            double celsius = 11703 / 117.028;
            near(50, OIL.angleActualOilPress);
            near(360 - ((celsius * 1.8 + 32) - 75) * 0.57, OIL.angleActualOilTemp);
            near(17875 / 297.88 * 0.66, OIL.angleActualGrob115OilPress);
            near(100 + 30 * 0.7 - 40, OIL.angleActualGrob115OilTemp);
        }

        [Fact]
        public void oilPress()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2828, 1);
            PeltaFen.Write(0x8c2, (short)14300);
            PeltaFen.Write(0x962, (short)32000);
            PeltaFen.Write(0x3B80, 0x120 * 20.0);
            PeltaFen.Write(0x3AC0, 0x120 * 10.0);
            settle(Oil_Press.update);
            near(40, Oil_Press.angleActualOilPress);
            near(80, Oil_Press.angleActualOilPress2);
            near(120, Oil_Press.angleActualA350OilPress);
            near(130, Oil_Press.angleActualA350OilPress2);
        }

        [Fact]
        public void oilTempWithEqualA350Engines()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2828, 1);
            // At 0x75 per degree, 100*0x75 is 100 °C. The single needle reads it as 212 °F,
            // 62*0.83 = 51.5, while the Baron needles take Celsius directly, 58.3 and 29.15.
            PeltaFen.Write(0x8c0, (short)(100 * 0x75));
            PeltaFen.Write(0x958, (short)(50 * 0x75));
            PeltaFen.Write(0x960, (short)2400);
            PeltaFen.Write(0x3B78, 671.67);
            PeltaFen.Write(0x3AB8, 671.67);
            settle(Oil_Temp.update);
            near((212 - 150) * 0.83, Oil_Temp.angleActualOilTemp);
            near(100 * 0.583, Oil_Temp.angleActualOilTempBaronL);
            near(50 * 0.583, Oil_Temp.angleActualOilTempBaronR);
            near(100 * 0.625 - 128, Oil_Temp.angleActualOilTempA350L);
            near(100 * 0.625 - 128, Oil_Temp.angleActualOilTempA350R);
        }

        [Fact]
        public void propRpm()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x898, (short)8192);
            PeltaFen.Write(0x930, (short)2599);
            PeltaFen.Write(0x2400, 2500.0);
            PeltaFen.Write(0x2010, 100.0);
            settle(PropRPM.update);
            // The first two needles scale the raw value by 305/16384, so 8192 gives half of 305.
            near(152.5, PropRPM.angleActualAgulla1);
            near(2599 / 16384.0 * 305, PropRPM.angleActualAgulla2);
            near(25 * 0.85 + 35, PropRPM.angleActualAgullaRPM1);
            near(100 * 2.48 + 39, PropRPM.angleActualARPM1);
            near(248, PropRPM.angleActualC90_L);
            near(25 * 0.85 + 50, PropRPM.angleActualTRPM_C90_R);
        }

        [Fact]
        public void rmi()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0xC56, (short)45);
            PeltaFen.Write(0xC5C, (short)350);
            PeltaFen.Write(0x2B00, 90.0);
            settle(RMI.update);
            near(45, RMI.angleActualRmiNav1);
            near(350, RMI.angleActualRmiNav2);
            near(270, RMI.angleActualGyro);
        }

        [Fact]
        public void tachometer()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2400, 2550.0);
            PeltaFen.Write(0x2500, 1002.0);
            settle(Tachometer.update);
            // 2550 reads 25.5*7 = 178.5.
            near(178.5, Tachometer.angleActualTachometer);
            near(25.48 * 7.28, Tachometer.angleActualTachometerBaron1);
            near(10 * 7.28, Tachometer.angleActualTachometerBaron2);
            near(25.48 * 3.4285, Tachometer.angleActualTachometerEagletP92);
        }

        [Fact]
        public void tachometerMixtureIncrementInFaultMode()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2400, 2550.0);
            PeltaFen.Write(0x3324, 5000);
            PeltaFen.Write(0x0890, (short)12000);
            PeltaFen.enganys = true;
            try
            {
                settle(Tachometer.update);
            }
            finally
            {
                PeltaFen.enganys = false;
            }
            // The expected value adds and subtracts 50, which cancel. It scales by 7.14 where the
            // normal mode uses 7, so with these fault inputs the assert requires a larger slope,
            // not a different rpm.
            near((2550 + 50 - 50) / 100.0 * 7.14, Tachometer.angleActualTachometer);
        }

        [Fact]
        public void torque()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x8F4, 8192);
            PeltaFen.Write(0x98C, 32768);
            settle(Torque.update);
            near(145, Torque.angleActualAgulla1);
            near(300, Torque.angleActualAgulla2);
        }

        [Fact]
        public void torqueC90()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x8fC, 0x4000);
            PeltaFen.Write(0x9A4, 0x2000);
            settle(Torque_c90.update);
            near(210, Torque_c90.angleActualAgulla1);
            near(135, Torque_c90.angleActualAgulla2);
        }

        [Fact]
        public void turbineFuelFlow()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x910, 100.0);
            PeltaFen.Write(0x9B8, 1000.0);
            settle(TurbineFuelFlow.update);
            near(149, TurbineFuelFlow.angleActualAgulla1);
            near(370, TurbineFuelFlow.angleActualAgulla2);
            near(141, TurbineFuelFlow.angleActualAgullaC90_L);
            near(1000 * 0.31 + 110, TurbineFuelFlow.angleActualAgullaC90_R);
        }

        [Fact]
        public void turbo()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x3850, 1500 + 458.67);
            settle(Turbo.update);
            near(-26, Turbo.angleActualAgulla);
        }

        [Fact]
        public void turnCoordinator()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x37C, (short)486);
            // 486 at 0x37C turns the aircraft to 20. The ball byte 200 read as a signed byte is
            // -56, giving -56/127.
            PeltaFen.Write(0x36E, (byte)200);
            PeltaFen.Write(0x281C, 1);
            settle(TurnCoordinator.update);
            near(20, TurnCoordinator.angleActualTcAvio);
            near(-56 / 127.0, TurnCoordinator.angleActualTcPilota);
            Assert.True(TurnCoordinator.on_off);
        }

        [Fact]
        public void vac()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x0B18, 5.0);
            settle(VAC.update);
            near(41.5, VAC.angleActualVac);
            near(35.8, VAC.angleActualVacBaron);
        }

        [Fact]
        public void vacAmp()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x0B18, 5.0);
            PeltaFen.Write(0x282C, 13.0);
            settle(VAC_AMP.update);
            near(-47, VAC_AMP.angleActualVac);
            near(20 + 1.5, VAC_AMP.angleActualAmp);
        }

        [Fact]
        public void vor1()
        {
            PeltaFen.initialize();
            // The course 30 at 0x0C4E puts the OBS card at 360 - 30 = 330. 1 at 0x0C4B gives
            // amunt, while VOR2 below gives avall for 2 at 0x0C5B.
            PeltaFen.Write(0x2E80, 1);
            PeltaFen.Write(0x281C, 1);
            PeltaFen.Write(0x2AAC, 29f);
            PeltaFen.Write(0x0C4B, (byte)1);
            PeltaFen.Write(0x2AB0, 84.6f);
            PeltaFen.Write(0x0C4E, (short)30);
            settle(VOR1.update);
            near(-10, VOR1.angleActualVor1Course);
            near(10, VOR1.angleActualVor1Gdi);
            near(330, VOR1.angleActualVor1Obs);
            Assert.Equal(VOR1.fromToEstatsVor1.amunt, VOR1.fromToVor1);
            Assert.False(VOR1.banderaGdiVor1);
        }

        [Fact]
        public void vor2()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2E80, 1);
            PeltaFen.Write(0x281C, 1);
            PeltaFen.Write(0x2AB4, 42.3f);
            // The course 90 gives an OBS card of 360 - 90 = 270.
            PeltaFen.Write(0x0C5B, (byte)2);
            PeltaFen.Write(0x0C5E, (short)90);
            settle(VOR2.update);
            near(-10, VOR2.angleActualVor2Course);
            near(270, VOR2.angleActualVor2Obs);
            Assert.Equal(VOR2.fromToEstatsVor2.avall, VOR2.fromToVor2);
        }

        [Fact]
        public void vsi()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2c8, 1000);
            settle(VSI.update);
            // 1000 at 0x2c8 is 1000*60*3.28084/256 = 769 feet per minute. The first needle reads
            // 35 + (7.69 - 5)/0.11 = 59.5, and the other two read 35 + 269*0.088 = 58.7.
            double feetPerMinute = 1000 * 60 * 3.28084 / 256;
            near(35 + (7.69 - 5) / 0.11, VSI.angleActualVsi);
            near(35 + (feetPerMinute - 500) * 0.088, VSI.angleActualVsi40);
            near(35 + (feetPerMinute - 500) * 0.088, VSI.angleActualVsi60);
        }

        [Fact]
        public void vsiScaleEnds()
        {
            PeltaFen.initialize();
            PeltaFen.Write(0x2c8, 6000);
            settle(VSI.update);
            // 6000 is 4614 feet per minute. Two needles stop at 174, while the third reads 79 +
            // 3614*0.0186 = 146.2 on its upper band. At -9000 all three stop at -174.
            near(174, VSI.angleActualVsi);
            near(174, VSI.angleActualVsi40);
            near(79 + (6000 * 60 * 3.28084 / 256 - 1000) * 0.0186, VSI.angleActualVsi60);

            PeltaFen.Write(0x2c8, -9000);
            settle(VSI.update);
            near(-174, VSI.angleActualVsi);
            near(-174, VSI.angleActualVsi40);
            near(-174, VSI.angleActualVsi60);
        }
    }
}
