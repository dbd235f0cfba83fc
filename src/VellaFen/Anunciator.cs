/*
 * Derives the on or off state of a panel of warning lamps from a batch of raw readings.
 * updateValues reads every offset into its matching result field through PeltaFen.Read and sets
 * updated. update calls updatePositions only while updated is set, and updatePositions clears it
 * at the end, so each batch is evaluated once. The first updatePositions call builds four timers
 * and turns every lamp off except Bateria. With a nonzero batt_Result each lamp is set from its
 * reading, and the low fuel, vacuum and volts lamps run timed flash sequences driven by timer3 to
 * timer6; with the battery off every lamp is switched off.
 */
using System;
using System.Runtime.CompilerServices;
using SolvoRio.Models.General;

namespace SolvoRio.Models.VellaFen
{
    public class Anunciator
    {
        /// <summary>
        /// Each offset is paired by name with a result field below that updateValues fills.
        /// </summary>
        private static int gear1Offset = 0x0BEC;
        private static int gear2Offset = 0x0BF0;
        private static int gear3Offset = 0x0BF4;
        private static int leftOffset = 0x0B7C;
        private static int rightOffset = 0x0B94;
        private static int boostOffset = 0x3104;
        private static int voltsOffset = 0x2840;
        private static int battOffset = 0x281C;
        private static int VAC_Offset = 0x0B18;
        private static int PBrake_Offset = 0x0BC8;
        private static int OilPress_Offset = 0x08BA;
        private static int stbyOffset = 0x2E90;
        private static int altairOffset = 0x029B;
        private static int cowlFlapsOffset = 0x37F0;
        private static int cowlFlapsOffset2 = 0x3730;
        private static int carbHeatOffset = 0x08B2;
        private static int carbHeatOffset2 = 0x094A;
        private static int propHeatOffset = 0x2440;
        private static int alternator1Offset = 0x3B78;
        private static int alternator2Offset = 0x3AB8;
        private static int fuelpump1Offset = 0x3B98;
        private static int fuelpump2Offset = 0x3AD8;
        /// <summary>
        /// OilPressLOffset has the same value as OilPress_Offset, so oilPress_Result and
        /// OilPressLResult receive the same reading.
        /// </summary>
        private static int OilPressLOffset = 0x08BA;
        private static int OilPressROffset = 0x0952;
        private static int FuelPressLOffset = 0x08F8;
        private static int FuelPressROffset = 0x0990;
        private static int GenLOffset = 0x3B7C;
        private static int GenROffset = 0x3ABC;
        private static int IgnitionLOffset = 0x208C;
        private static int IgnitionROffset = 0x218C;
        private static int WingDeIceOffset = 0x337D;
        /// <summary>
        /// These two match carbHeatOffset and carbHeatOffset2, so each anti-ice lamp and its carb
        /// heat lamp are driven by the same value with the same test for 1.
        /// </summary>
        private static int LEngAntiIceOffset = 0x08B2;
        private static int REngAntiIceOffset = 0x094A;
        private static int PitotHeatOffset = 0x029C;

        private static int oilPressA350Offset = 0x3B60;
        private static int oilPressA350Offset2 = 0x3AA0;

        /// <summary>
        /// Scaled in updatePositions by dividing by 144, so any value below 8640 lights OilPressL
        /// or OilPressR.
        /// </summary>
        private static double oilPressA350Result = 0;
        private static double oilPressA350Result2 = 0;

        private static int gear1_Result = 0;
        private static int gear2_Result = 0;
        private static int gear3_Result = 0;
        private static int left_Result = 0;
        private static int right_Result = 0;
        private static short oilPress_Result = 0;
        private static byte boost_Result = 0;
        private static double volts_Result = 0;
        private static int batt_Result = 0;
        private static byte stby_Result = 0;
        private static double VAC_Result = 0;
        private static short PBrake_Result = 0;
        private static byte altair_Result = 0;
        private static double cowlFlap_Result = 0;
        private static double cowlFlap_Result2 = 0;
        private static short carbHeat_Result = 0;
        private static short carbHeat_Result2 = 0;
        private static int propHeat_Result = 0;
        private static int alternator1_Result = 0;
        private static int alternator2_Result = 0;
        private static int fuelpump1_Result = 0;
        private static int fuelpump2_Result = 0;
        private static short OilPressLResult = 0;
        private static short OilPressRResult = 0;
        private static int FuelPressLResult = 0;
        private static int FuelPressRResult = 0;
        private static int GenLResult = 0;
        private static int GenRResult = 0;
        private static int IgnitionLResult = 0;
        private static int IgnitionRResult = 0;
        private static byte WingDeIceResult = 0;
        private static short LEngAntiIceResult = 0;
        private static short REngAntiIceResult = 0;
        private static byte PitotHeatResult = 0;


        /// <summary>
        /// Nothing in this class assigns blink; the timed sequences flash a lamp by alternating it
        /// between on and off.
        /// </summary>
        public enum Estats { off, blink, on };

        /// <summary>
        /// Set on when the timers are first built and afterwards from batt_Result on every pass.
        /// </summary>
        public static Estats Bateria = Estats.off;

        public static Estats FuelL = Estats.off;
        public static Estats FuelR = Estats.off;
        public static Estats VACL = Estats.off;
        public static Estats VACR = Estats.off;
        public static Estats OilPress = Estats.off;
        public static Estats Volts = Estats.off;
        public static Estats GearUnsfe = Estats.off;
        public static Estats GearDN = Estats.off;
        public static Estats PBrake = Estats.off;
        public static Estats BoostPump = Estats.off;
        public static Estats CowlFlaps = Estats.off;
        public static Estats CowlFlaps2 = Estats.off;
        public static Estats CarbHeat = Estats.off;
        public static Estats CarbHeat2 = Estats.off;
        public static Estats StbyVac = Estats.off;
        public static Estats altAir = Estats.off;
        public static Estats PropHeat = Estats.off;
        public static Estats Alternator1 = Estats.off;
        public static Estats Alternator2 = Estats.off;
        public static Estats Fuelpump1 = Estats.off;
        public static Estats Fuelpump2 = Estats.off;
        public static Estats OilPressL = Estats.off;
        public static Estats OilPressR = Estats.off;
        public static Estats FuelPressL = Estats.off;
        public static Estats FuelPressR = Estats.off;
        public static Estats GenL = Estats.off;
        public static Estats GenR = Estats.off;
        public static Estats IgnitionL = Estats.off;
        public static Estats IgnitionR = Estats.off;
        public static Estats WingDeIce = Estats.off;
        public static Estats LEngAntiIce = Estats.off;
        public static Estats REngAntiIce = Estats.off;
        public static Estats PitotHeat = Estats.off;

        public static bool loaded = false;
        public static bool updated = false;

        /// <summary>
        /// timer3 drives the left fuel lamp, timer4 the right, timer5 both vacuum lamps and timer6
        /// the volts lamp. All are created on the first updatePositions call and are null before
        /// it.
        /// </summary>
        private static System.Timers.Timer timer3;
        private static System.Timers.Timer timer4;
        private static System.Timers.Timer timer5;
        private static System.Timers.Timer timer6;

        /// <summary>
        /// Sequence state per timed lamp: 0 idle, 1 waiting out the first interval, 2 flashing, 3
        /// latched steady on. updatePositions moves 0 to 1 and resets to 0 when the reading
        /// recovers; the tick handlers advance it to 3.
        /// </summary>
        private static int estatLeftFuel = 0;
        private static int estatRightFuel = 0;
        private static int estatVac = 0;
        private static int estatVolts = 0;

        /// <summary>
        /// Tick counters for the flashing phase; a sequence latches once its counter passes 10.
        /// </summary>
        private static int intermitentLeft = 0;
        private static int intermitentRight = 0;
        private static int intermitentVac = 0;
        private static int intermitentVolts = 0;

        private static bool timersInit = false;

        public static void updateValues()
        {
            PeltaFen.Read(gear1Offset, ref gear1_Result); 
            PeltaFen.Read(gear2Offset, ref gear2_Result);
            PeltaFen.Read(gear3Offset, ref gear3_Result);
            PeltaFen.Read(leftOffset, ref left_Result);
            PeltaFen.Read(rightOffset, ref right_Result);
            PeltaFen.Read(boostOffset, ref boost_Result);
            PeltaFen.Read(voltsOffset, ref volts_Result);
            PeltaFen.Read(battOffset, ref batt_Result); 
            PeltaFen.Read(PBrake_Offset, ref PBrake_Result );
            PeltaFen.Read(VAC_Offset, ref VAC_Result);
            PeltaFen.Read(OilPress_Offset, ref oilPress_Result);
            PeltaFen.Read(stbyOffset, ref stby_Result);
            PeltaFen.Read(altairOffset, ref altair_Result);
            PeltaFen.Read(cowlFlapsOffset, ref cowlFlap_Result);
            PeltaFen.Read(cowlFlapsOffset2, ref cowlFlap_Result2);
            PeltaFen.Read(carbHeatOffset, ref carbHeat_Result);
            PeltaFen.Read(carbHeatOffset2, ref carbHeat_Result2);
            PeltaFen.Read(propHeatOffset, ref propHeat_Result);
            PeltaFen.Read(alternator1Offset, ref alternator1_Result);
            PeltaFen.Read(alternator2Offset, ref alternator2_Result);
            PeltaFen.Read(fuelpump1Offset, ref fuelpump1_Result);
            PeltaFen.Read(fuelpump2Offset, ref fuelpump2_Result);
            PeltaFen.Read(OilPressLOffset, ref OilPressLResult);
            PeltaFen.Read(OilPressROffset, ref OilPressRResult);
            PeltaFen.Read(FuelPressLOffset, ref FuelPressLResult);
            PeltaFen.Read(FuelPressROffset, ref FuelPressRResult);
            PeltaFen.Read(GenLOffset, ref GenLResult);
            PeltaFen.Read(GenROffset, ref GenRResult);
            PeltaFen.Read(IgnitionLOffset, ref IgnitionLResult);
            PeltaFen.Read(IgnitionROffset, ref IgnitionRResult);
            PeltaFen.Read(WingDeIceOffset, ref WingDeIceResult);
            PeltaFen.Read(LEngAntiIceOffset, ref LEngAntiIceResult);
            PeltaFen.Read(REngAntiIceOffset, ref REngAntiIceResult);
            PeltaFen.Read(PitotHeatOffset, ref PitotHeatResult);
            PeltaFen.Read(oilPressA350Offset, ref oilPressA350Result);
            PeltaFen.Read(oilPressA350Offset2, ref oilPressA350Result2);

            updated = true;
        }

        public static void update()
        {
            loaded = true;
            // Without a fresh read nothing is recomputed, which keeps the in-place scaling of
            // oilPress_Result and FuelPressLResult from being applied twice to the same reading.
            if (updated == true) updatePositions();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void updatePositions()
        {
            // Runs once. The timers start disabled with AutoReset at its default, so once a
            // sequence enables one it fires repeatedly at its Interval until a handler or
            // updatePositions disables it.
            if (timersInit == false )
            {


                timer3 = new System.Timers.Timer();
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so the tick handlers
                // and updatePositions are synchronized on the class.
                timer3.Elapsed += new System.Timers.ElapsedEventHandler(timer3_Tick);

                timer4 = new System.Timers.Timer();
                timer4.Elapsed += new System.Timers.ElapsedEventHandler(timer4_Tick);

                timer5 = new System.Timers.Timer();
                timer5.Elapsed += new System.Timers.ElapsedEventHandler(timer5_Tick);

                timer6 = new System.Timers.Timer();
                timer6.Elapsed += new System.Timers.ElapsedEventHandler(timer6_Tick);


                FuelL = Estats.off;
                FuelR = Estats.off;
                VACL = Estats.off;
                VACR = Estats.off;
                OilPress = Estats.off;
                Volts = Estats.off;
                GearUnsfe = Estats.off;
                GearDN = Estats.off;
                PBrake = Estats.off;
                BoostPump = Estats.off;
                CowlFlaps = Estats.off;
                CowlFlaps2 = Estats.off;
                StbyVac = Estats.off;
                altAir = Estats.off;
                CarbHeat = Estats.off;
                CarbHeat2 = Estats.off;
                PropHeat = Estats.off;
                Alternator1 = Estats.off;
                Alternator2 = Estats.off;
                Fuelpump1 = Estats.off;
                Fuelpump2 = Estats.off;
                OilPressL = Estats.off;
                OilPressR = Estats.off;
                FuelPressL = Estats.off;
                FuelPressR = Estats.off;
                GenL = Estats.off;
                GenR = Estats.off;
                IgnitionL = Estats.off;
                IgnitionR = Estats.off;
                WingDeIce = Estats.off;
                LEngAntiIce = Estats.off;
                REngAntiIce = Estats.off;
                Bateria = Estats.on;

                timersInit = true;
            }

            // Dividing by 83886.08 makes a raw 8388608 become 100, so the low-fuel threshold of 20
            // below corresponds to a raw 1677721.6.
            double esquerre = left_Result / 83886.08;
            double dret = right_Result / 83886.08;


            // Scaled in place and truncated to short: a raw 5958 gives 20 and leaves OilPress off,
            // while a raw 5957 gives 19 and lights it.
            oilPress_Result = (short)(oilPress_Result / 297.9);

            // Convert.ToBoolean on an int is true for any nonzero value, so every battery reading
            // except 0 powers the panel.
            if (Convert.ToBoolean(batt_Result))
            {
                Bateria = Estats.on;

                // The parking brake lamp needs exactly 32767; any other value, even a large
                // nonzero one, leaves it off.
                if (PBrake_Result == 32767)
                {
                    PBrake = Estats.on;
                }
                else
                {
                    PBrake = Estats.off;
                }

                // Latched sequences are reasserted on each pass, so a lamp in state 3 stays on
                // after its timer has stopped.
                if (estatVac == 3)
                {
                    VACL = Estats.on;
                    VACR = Estats.on;
                }

                if (estatVolts == 3)
                {
                    Volts = Estats.on;
                }

                if (estatLeftFuel == 3)
                {
                    FuelL = Estats.on;
                }

                if (estatRightFuel == 3)
                {
                    FuelR = Estats.on;
                }

                // Gear down needs all three legs to read exactly 0x3fff. For 0x3fff, 0x3fff, 0
                // GearDN is off and GearUnsfe below is on, while all three at 0 leave both lamps
                // off.
                if ((gear1_Result == 0x3fff) & (gear2_Result == 0x3fff) & (gear3_Result == 0x3fff))
                {
                    GearDN = Estats.on;
                }
                else
                {
                    GearDN = Estats.off;
                }

                // Gear is unsafe when some leg is not down and some leg is not retracted, so legs
                // in transit or a mix of down and retracted legs light it.
                if ((gear1_Result < 0x3fff | gear2_Result < 0x3fff | gear3_Result < 0x3fff) & (gear1_Result > 0 | gear2_Result > 0 | gear3_Result > 0))
                {
                    GearUnsfe = Estats.on;
                }
                else
                {
                    GearUnsfe = Estats.off;
                }

                // A low vacuum reading starts a sequence only from idle with timer5 stopped, so
                // repeated passes while flashing or latched do not restart the 6000 ms delay. The
                // vacuum lamps stay off during the delay, having been cleared when the reading was
                // last 3 or above.
                if (VAC_Result < 3)
                {
                    if ((timer5.Enabled == false) & !(estatVac == 3))
                    {
                        estatVac = 1;
                        timer5.Interval = 6000;
                        timer5.Enabled = true;
                    }
                }
                else
                {
                    timer5.Enabled = false;
                    estatVac = 0;
                    VACR = Estats.off;
                    VACL = Estats.off;
                }

                // The left fuel lamp lights at once and stays lit through the 6000 ms delay before
                // timer3 starts flashing it; the right side below follows the same steps with
                // timer4.
                if (esquerre < 20)
                {
                    if ((timer3.Enabled == false) & !(estatLeftFuel == 3))
                    {
                        FuelL = Estats.on;
                        estatLeftFuel = 1;
                        timer3.Interval = 6000;
                        timer3.Enabled = true;
                    }
                }
                else
                {
                    // Like vacuum and volts, the fuel sequences reset to idle when the level
                    // recovers, so a new drop starts over from the delay.
                    FuelL = Estats.off;
                    timer3.Enabled = false;
                    estatLeftFuel = 0;
                }

                if (dret < 20)
                {
                    if ((timer4.Enabled == false  )& !(estatRightFuel == 3))
                    {
                        FuelR = Estats.on;
                        estatRightFuel = 1;
                        timer4.Interval = 6000;
                        timer4.Enabled = true;
                    }
                }
                else
                {
                    FuelR = Estats.off;
                    timer4.Enabled = false;
                    estatRightFuel = 0;
                }

                if (oilPress_Result < 20)
                {
                    OilPress = Estats.on;
                }
                else
                {
                    OilPress = Estats.off;
                }

                OilPressL = oilPressA350Result / 144 < 60 ? Estats.on : Estats.off;
                OilPressR = oilPressA350Result2 / 144 < 60 ? Estats.on : Estats.off;

                // For the Grob115 cockpit type the left reading is scaled in place by -16.941177
                // and truncated, and the lamp stays off only from 10 to 42 inclusive: a raw -339
                // gives 20 and keeps it off, a raw 0 gives 0 and lights it. FuelPressR is held off
                // for this type.
                if (ManFuelPress.ct ==  Cockpit.CockpitType.Grob115)
                {
                    FuelPressLResult = (int)(FuelPressLResult / -16.941177f);
                    FuelPressL = (FuelPressLResult >= 10 && FuelPressLResult <= 42) ? Estats.off : Estats.on;
                    FuelPressR = Estats.off;
                }
                else
                {
                    // Other cockpit types compare the unscaled readings directly and light a lamp
                    // for anything below 50.
                    FuelPressL = FuelPressLResult < 50 ? Estats.on : Estats.off;
                    FuelPressR = FuelPressRResult < 50 ? Estats.on : Estats.off;
                }

                // The generator lamps light only on exactly 0 and the ignition, de-ice, anti-ice
                // and pitot lamps only on exactly 1, so a value such as 2 leaves all of them off.
                GenL = (GenLResult == 0) ? Estats.on : Estats.off;
                GenR = (GenRResult == 0) ? Estats.on : Estats.off;
                IgnitionL = (IgnitionLResult == 1) ? Estats.on : Estats.off;
                IgnitionR = (IgnitionRResult == 1) ? Estats.on : Estats.off;
                WingDeIce = (WingDeIceResult == 1) ? Estats.on : Estats.off;
                LEngAntiIce = (LEngAntiIceResult == 1) ? Estats.on : Estats.off;
                REngAntiIce = (REngAntiIceResult == 1) ? Estats.on : Estats.off;
                PitotHeat = (PitotHeatResult == 1) ? Estats.on : Estats.off;

                // Volts has no delay: the lamp lights and timer6 starts at once with a 1000 ms
                // interval, and intermitentVolts is reset here rather than in the tick handler.
                if (volts_Result < 24.5)
                {
                    if ((timer6.Enabled == false) & !(estatVolts == 3))
                    {
                        timer6.Interval = 1000;
                        timer6.Enabled = true;
                        estatVolts = 1;
                        intermitentVolts = 0;
                        Volts = Estats.on;
                    }
                }
                else
                {
                    timer6.Enabled = false;
                    estatVolts = 0;
                    Volts = Estats.off;
                }

                // From here each lamp follows one reading: boost, stby, carb heat, prop heat and
                // both fuel pumps need exactly 1, altAir and both cowl flap lamps light on any
                // nonzero value, and both alternator lamps light only on 0.
                if (boost_Result == 1)
                {
                    BoostPump = Estats.on;
                }
                else
                {
                    BoostPump = Estats.off;
                }

                if (stby_Result == 1)
                {
                    StbyVac = Estats.on;
                }
                else
                {
                    StbyVac = Estats.off;
                }

                if (altair_Result == 0)
                {
                    altAir = Estats.off;
                }
                else
                {
                    altAir = Estats.on;
                }

                if (cowlFlap_Result == 0)
                {
                    CowlFlaps = Estats.off;
                }
                else
                {
                    CowlFlaps = Estats.on;
                }

                if (cowlFlap_Result2 == 0)
                {
                    CowlFlaps2 = Estats.off;
                }
                else
                {
                    CowlFlaps2 = Estats.on;
                }

                if (carbHeat_Result == 1)
                {
                    CarbHeat = Estats.on;
                }
                else
                {
                    CarbHeat = Estats.off;
                }

                if (carbHeat_Result2 == 1)
                {
                    CarbHeat2 = Estats.on;
                }
                else
                {
                    CarbHeat2 = Estats.off;
                }

                if (propHeat_Result == 1)
                {
                    PropHeat = Estats.on;
                }
                else
                {
                    PropHeat = Estats.off;
                }

                if (alternator1_Result == 0)
                {
                    Alternator1 = Estats.on;
                }
                else
                {
                    Alternator1 = Estats.off;
                }

                if (alternator2_Result == 0)
                {
                    Alternator2 = Estats.on;
                }
                else
                {
                    Alternator2 = Estats.off;
                }

                if (fuelpump1_Result == 1)
                {
                    Fuelpump1 = Estats.on;
                }
                else
                {
                    Fuelpump1 = Estats.off;
                }

                if (fuelpump2_Result == 1)
                {
                    Fuelpump2 = Estats.on;
                }
                else
                {
                    Fuelpump2 = Estats.off;
                }
                
            }
            else
            {
                // Without battery power every lamp is forced off, but timers and sequence states
                // are left as they are. The tick handlers skip toggling and latching while
                // batt_Result is 0 yet keep advancing their counters, so a sequence that passed
                // ten ticks without power latches on the first tick after power returns.
                Bateria = Estats.off;
                FuelL = Estats.off;
                FuelR = Estats.off;
                VACL = Estats.off;
                VACR = Estats.off;
                OilPress = Estats.off;
                Volts = Estats.off;
                GearUnsfe = Estats.off;
                GearDN = Estats.off;
                PBrake = Estats.off;
                BoostPump = Estats.off;
                CowlFlaps = Estats.off;
                CowlFlaps2 = Estats.off;
                StbyVac = Estats.off;
                altAir = Estats.off;
                CarbHeat = Estats.off;
                CarbHeat2 = Estats.off;
                PropHeat = Estats.off;
                Alternator1 = Estats.off;
                Alternator2 = Estats.off;
                Fuelpump1 = Estats.off;
                Fuelpump2 = Estats.off;
                OilPressL = Estats.off;
                OilPressR = Estats.off;
                FuelPressL = Estats.off;
                FuelPressR = Estats.off;
                GenL = Estats.off;
                GenR = Estats.off;
                IgnitionL = Estats.off;
                IgnitionR = Estats.off;
                WingDeIce = Estats.off;
                LEngAntiIce = Estats.off;
                REngAntiIce = Estats.off;
                PitotHeat = Estats.off;
            }
            easing();
            updated = false;
        }

        /// <summary>
        /// The first tick after the 6000 ms delay turns state 1 into 2, sets a 1000 ms interval and
        /// falls straight into the state 2 block in the same call, so FuelL, just set on, goes off
        /// on that tick. Each later tick toggles it, and on the eleventh counted tick the timer
        /// stops and the lamp latches on in state 3, after about 10 seconds of flashing.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void timer3_Tick(object sender, EventArgs e)
        {
            if (estatLeftFuel == 1)
            {
                intermitentLeft = 0;
                FuelL = Estats.on;
                timer3.Interval = 1000;
                estatLeftFuel = 2;
            }
            if (estatLeftFuel == 2)
            {
                intermitentLeft += 1;
                if ((FuelL == Estats.off) & (Convert.ToBoolean(batt_Result)))
                {
                    FuelL = Estats.on;
                }
                else if ((FuelL == Estats.on) & (Convert.ToBoolean(batt_Result)))
                {
                    FuelL = Estats.off;
                }
                if (intermitentLeft > 10 & (Convert.ToBoolean(batt_Result)))
                {
                    timer3.Enabled = false;
                    FuelL = Estats.on;
                    estatLeftFuel = 3;
                }
            }
        }
        /// <summary>
        /// Same sequence as timer3_Tick, for the right fuel lamp on timer4.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void timer4_Tick(object sender, EventArgs e)
        {
            if (estatRightFuel == 1)
            {
                intermitentRight = 0;
                FuelR = Estats.on;
                timer4.Interval = 1000;
                estatRightFuel = 2;
            }
            if (estatRightFuel == 2)
            {
                intermitentRight += 1;
                if ((FuelR == Estats.off) & (Convert.ToBoolean(batt_Result)))
                {
                    FuelR = Estats.on;
                }
                else if ((FuelR == Estats.on) & (Convert.ToBoolean(batt_Result)))
                {
                    FuelR = Estats.off;
                }
                if (intermitentRight > 10 & (Convert.ToBoolean(batt_Result)))
                {
                    timer4.Enabled = false;
                    FuelR = Estats.on;
                    estatRightFuel = 3;
                }
            }
        }
        /// <summary>
        /// Unlike fuel, the vacuum lamps follow the counter's parity rather than their current
        /// state: odd counts light both and even counts clear both, so the first tick after the
        /// delay, count 1, leaves them on.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void timer5_Tick(object sender, EventArgs e)
        {

            if (estatVac == 1)
            {
                intermitentVac = 0;
                VACL = Estats.on;
                VACR = Estats.on;
                timer5.Interval = 1000;
                estatVac = 2;
            }
            if (estatVac == 2)
            {
                intermitentVac += 1;
                if (((intermitentVac % 2) == 0) & (Convert.ToBoolean(batt_Result)))
                {
                    VACL = Estats.off;
                    VACR = Estats.off;
                }
                else if (((intermitentVac % 2) == 1) & (Convert.ToBoolean(batt_Result)))
                {
                    VACL = Estats.on;
                    VACR = Estats.on;
                }
                if (intermitentVac > 10 & (Convert.ToBoolean(batt_Result)))
                {
                    timer5.Enabled = false;
                    VACL = Estats.on;
                    VACR = Estats.on;
                    estatVac = 3;
                }
            }
        }
        /// <summary>
        /// There is no delay state here. intermitentVolts starts from zero with each sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void timer6_Tick(object sender, EventArgs e)
        {
            // A tick queued before updatePositions stopped the timer does nothing.
            if (!timer6.Enabled) return;
            // Each tick toggles Volts, which updatePositions lit when starting the sequence, so
            // the first tick turns it off; the eleventh tick latches it on in state 3 and clears
            // the counter.
            intermitentVolts += 1;
            if ((Volts == Estats.off) & (Convert.ToBoolean(batt_Result)))
            {
                Volts = Estats.on;
            }
            else if ((Volts == Estats.on) & (Convert.ToBoolean(batt_Result)))
            {
                Volts = Estats.off;
            }
            if (intermitentVolts > 10 & (Convert.ToBoolean(batt_Result)))
            {
                timer6.Enabled = false;
                estatVolts = 3;
                Volts = Estats.on;
                intermitentVolts = 0;
            }
        }
        
    
        /// <summary>
        /// Called at the end of updatePositions with an empty body, so lamp states take effect in a
        /// single step with no smoothing.
        /// </summary>
        private static void easing()
        {
        }
    }
}
