using System;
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
        private static void settle(Action update)
        {
            update();
            for (int i = 0; i < 3000; i++)
            {
                PeltaFen.updateAllValues();
                update();
            }
        }

        private static void pass(Action update)
        {
            PeltaFen.updateAllValues();
            update();
        }

        private static void near(double expected, double actual)
        {
            Assert.Equal(expected, actual, 0.01);
        }

        [Fact]
        public void adf()
        {
            PeltaFen.initialize();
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
            pass(Airspeed.update);
            near((22 + 160 * 1.21) - (22 + 60 * 1.21), Airspeed.difKA350Agulla1);
            near((168 + 100 * 1.6) - 168, Airspeed.difMooneyAgulla1);

            PeltaFen.Write(700, 101 * 128);
            settle(Airspeed.update);
            near(168 + 1.6, Airspeed.angleActualCessna172Agulla1);
            PeltaFen.Write(700, 201 * 128);
            settle(Airspeed.update);
            near(330, Airspeed.angleActualCessna172Agulla1);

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
            PeltaFen.Write(0x3324, 2500);
            PeltaFen.Write(0x330, (short)(1013 * 16));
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
            double feet = 1000 * 3.2808399 - 10 * 27.3;
            near(feet / 277.77777, Altimeter2.angleActualAgulla1);
            near(feet / 2.7777777, Altimeter2.angleActualAgulla3);
            near(360 - (1003 * 0.029529989 - 28.1) * 100, Altimeter2.angleActualQnh);
            near(360 - (1003 - 950) * 2, Altimeter2.angleActualQnhHpa);
        }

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
            near(51 * 40 / 255, Attitude.posicioIndicadorCentralActual);
            Assert.True(Attitude.flightDirectorActive);
        }

        [Fact]
        public void attitude2()
        {
            PeltaFen.initialize();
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
            near(4, Attitude2.posicioPitchFDDigitalActual);

            PeltaFen.Write(12000, 2);
            pass(Attitude2.update);
            Assert.False(Attitude2.flightDirectorActive);
        }

        [Fact]
        public void baronManpress1()
        {
            PeltaFen.initialize();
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
            PeltaFen.Write(0x0238, (byte)13);
            PeltaFen.Write(0x0239, (byte)45);
            PeltaFen.Write(0x023A, (byte)7);
            PeltaFen.Write(0x0e8c, (short)(23 * 256));
            settle(Clock.update);
            Assert.Equal("134507", Clock.sevenSegment1 + Clock.sevenSegment2 + Clock.sevenSegment3
                + Clock.sevenSegment4 + Clock.sevenSegment5 + Clock.sevenSegment6);
            Assert.Equal("23", Clock.sevenSegment7 + Clock.sevenSegment8);
            Assert.Equal("C", Clock.fText);

            PeltaFen.Write(0x500B, (byte)1);
            pass(Clock.update);
            Assert.Equal("73", Clock.sevenSegment7 + Clock.sevenSegment8);
            Assert.Equal("F", Clock.fText);
        }

        [Fact]
        public void compass()
        {
            PeltaFen.initialize();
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
            near((800 * 1.8 + 32 - 1200) * 0.16, EGT.angleActualGrob115Egt);
        }

        [Fact]
        public void egtCht()
        {
            PeltaFen.initialize();
            PeltaFen.Write(15216, 1800.0);
            PeltaFen.Write(15024, 900.0);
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
            near(8 * 8.6 - 20, Egt_FuelFlow.angleActualFuelFlowBaron1);
            near(4 * 8.6 - 20, Egt_FuelFlow.angleActualFuelFlowBaron2);
        }

        [Fact]
        public void flapsTrim()
        {
            PeltaFen.initialize();
            PeltaFen.Write(3010, (short)8191);
            PeltaFen.Write(3036, (short)8191);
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
    }
}
