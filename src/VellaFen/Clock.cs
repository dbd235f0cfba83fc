/*
 * Drives a digital clock display from raw readings. It stores time, temperature, voltage, battery
 * and three button values, then writes single-digit strings and visibility flags into public
 * fields for nine digits and a unit letter. Buttons act on rising edges, found by comparing each
 * reading with its value from the previous updatePositions call. A mode string switches between
 * time of day and a stopwatch (zero, running, stopped), and a second string cycles the lower
 * display between Celsius, Fahrenheit and volts. When the battery reading is not exactly 1, every
 * digit and mark is hidden.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class Clock
    {
        #region VARIABLES

        public static bool updated = false;

        #region LECTURES
        private static int ClockGraus_Offset = 0x0e8c;
        private static int ClockHores_Offset = 0x0238;
        private static int ClockMinuts_Offset = 0x0239;
        private static int ClockSegons_Offset = 0x023A;

        private static int ClockVolts_Offset = 0x500B;
        private static int ClockSelect_Offset = 0x500C;
        private static int ClockControl_Offset = 0x500D;

        private static int Batt_Offset = 0x281C;
        private static int volts_Offset = 0x2840;



        private static short ClockGraus_Result = 0;
        private static byte ClockHores_Result = 0;
        private static byte ClockMinuts_Result = 0;
        private static byte ClockSegons_Result = 0;

        private static byte ClockVolts_Result = 0;
        private static byte ClockSelect_Result = 0;
        private static byte ClockControl_Result = 0;

        public static int Batt_Result = 0;
        private static Double volts_Result = 0;

        public static int temp;
        private static double volt;
        private static byte hores;
        /// <summary>
        /// Last values written to the time digits. Clock mode rewrites a pair of digits only when
        /// its reading differs from these, and stopwatch mode uses segons_ant to count each change
        /// in the seconds reading as one tick.
        /// </summary>
        private static byte hores_ant = 0;
        private static byte minuts;
        private static byte minuts_ant = 0;
        private static byte segons;
        private static byte segons_ant = 0;

        /// <summary>
        /// Stopwatch counters: seconds and minutes roll over after 59, and hours go from 99 back to
        /// 0.
        /// </summary>
        private static int crono_segons = 0;
        private static int crono_minuts = 0;
        private static int crono_hores = 0;

        private static int batt = 0;

        /// <summary>
        /// Current and previous button readings. A press counts only when a reading is 1 and the
        /// previous one was 0, so holding a button down acts once.
        /// </summary>
        public static int botoVolts = 0;
        private static int botoVolts_ant = 0;
        public static int botoSel = 0;
        private static int botoSel_ant = 0;
        public static int botoCntrl = 0;
        private static int botoCntrl_ant = 0;
        #endregion

        /// <summary>
        /// Holds one of clock, crono_zero, crono_on or crono_off, compared by string value
        /// throughout updatePositions.
        /// </summary>
        private static string mode = "clock";
        /// <summary>
        /// Holds one of temp, tempf or volt; each press of the volts button advances it and changes
        /// what digits 7 to 9 show.
        /// </summary>
        private static string temp_volt = "temp";

        public static string sevenSegment1 = "0";
        public static bool sevenSegment1Visible = true;
        public static string sevenSegment2 = "0";
        public static bool sevenSegment2Visible = true;
        public static string sevenSegment3 = "0";
        public static bool sevenSegment3Visible = true;
        public static string sevenSegment4 = "0";
        public static bool sevenSegment4Visible = true;
        public static string sevenSegment5 = "0";
        public static bool sevenSegment5Visible = true;
        public static string sevenSegment6 = "0";
        public static bool sevenSegment6Visible = true;
        public static string sevenSegment7 = "0";
        public static bool sevenSegment7Visible = true;
        public static string sevenSegment8 = "0";
        public static bool sevenSegment8Visible = true;
        public static string sevenSegment9 = "0";
        public static bool sevenSegment9Visible = true;

        public static string fText = "C";
        public static bool fTextVisible = true;

        public static bool puntVisible = true;

        public static bool puntsVisibles = true;

        public static bool loaded = false;


        #endregion
        #region ACTUALITZAR VALORS

        /// <summary>
        /// Only stores raw values; every derived field changes in updatePositions.
        /// </summary>
        public static void updateValues()
        {
            PeltaFen.Read(ClockGraus_Offset, ref ClockGraus_Result);
            PeltaFen.Read(ClockHores_Offset, ref ClockHores_Result);
            PeltaFen.Read(ClockMinuts_Offset, ref ClockMinuts_Result);
            PeltaFen.Read(ClockSegons_Offset, ref ClockSegons_Result);

            PeltaFen.Read(ClockVolts_Offset, ref ClockVolts_Result);
            PeltaFen.Read(ClockSelect_Offset, ref ClockSelect_Result);
            PeltaFen.Read(ClockControl_Offset, ref ClockControl_Result);

            PeltaFen.Read(Batt_Offset, ref Batt_Result);
            PeltaFen.Read(volts_Offset, ref volts_Result);
        }

        
        public static void update()
        {
            loaded = true;

            updatePositions();
        }

        #endregion

        #region ACTUALITZAR POSICIONS
        public static void updatePositions()
        {
            int t = 0;
            int v = 0;
            decimal unitat;


            // Readings are copied into working fields first, and temp is later rescaled in place.
            temp = ClockGraus_Result;
            volt = volts_Result;
            hores = ClockHores_Result;
            minuts = ClockMinuts_Result;
            segons = ClockSegons_Result;

            batt = Batt_Result;
            botoVolts = ClockVolts_Result;
            botoSel = ClockSelect_Result;
            botoCntrl = ClockControl_Result;


            # region COMPROVACIO BOTONS
            // Select toggles between clock and stopwatch. Entering the stopwatch zeros the
            // counters and the six time digits. Leaving it sets the previous time values to 99, so
            // each pair is rewritten on the next clock pass unless the reading is itself 99.
            if (botoSel == 1 & botoSel_ant == 0)
            {
                if (mode == "clock")
                {
                    mode = "crono_zero";
                    sevenSegment1 = "0";
                    sevenSegment2 = "0";
                    sevenSegment3 = "0";
                    sevenSegment4 = "0";
                    sevenSegment5 = "0";
                    sevenSegment6 = "0";
                    crono_hores = 0;
                    crono_minuts = 0;
                    crono_segons = 0;
                }
                else if (mode == "crono_off" || mode == "crono_on" || mode == "crono_zero")
                {
                    mode = "clock";
                    hores_ant = 99;
                    minuts_ant = 99;
                    segons_ant = 99;
                }
            }

            // Control cycles the stopwatch from zero to running, then to stopped, then back to
            // zero, which clears it again. Starting copies the current seconds into segons_ant, so
            // the first tick waits for the seconds reading to change.
            if (botoCntrl == 1 & botoCntrl_ant == 0)
            {
                if (mode == "crono_zero")
                {
                    mode = "crono_on";
                    segons_ant = segons;
                }
                else if (mode == "crono_on")
                {
                    mode = "crono_off";
                }
                else if (mode == "crono_off")
                {
                    mode = "crono_zero";
                    sevenSegment1 = "0";
                    sevenSegment2 = "0";
                    sevenSegment3 = "0";
                    sevenSegment4 = "0";
                    sevenSegment5 = "0";
                    sevenSegment6 = "0";
                    crono_hores = 0;
                    crono_minuts = 0;
                    crono_segons = 0;
                }
            }

            // Volts cycles Celsius, Fahrenheit and volts. Only the volts setting shows digit 9 and
            // the point, and it hides the unit letter.
            if (botoVolts == 1 & botoVolts_ant == 0)
            {
                if (temp_volt == "temp")
                {
                    temp_volt = "tempf";
                    fText = "F";
                    fTextVisible = true;
                    sevenSegment9Visible = false;
                    puntVisible = false;
                }
                else if (temp_volt == "tempf")
                {
                    temp_volt = "volt";
                    fText = "V";
                    fTextVisible = false;
                    sevenSegment9Visible = true;
                    puntVisible = true;
                }
                else if (temp_volt == "volt")
                {
                    temp_volt = "temp";
                    fText = "C";
                    fTextVisible = true;
                    sevenSegment9Visible = false;
                    puntVisible = false;
                }
            }
            #endregion

            #region CALCUL NUMEROS
            // The raw temperature is divided by 256 in integer arithmetic: 5632 becomes 22, and
            // any fraction is dropped.
            temp = temp / 256;

            // Only an exact battery reading of 1 shows the display. The visibility flags are set
            // again on every pass so they come back after the battery-off branch has hidden them.
            if (batt == 1)
            {
                sevenSegment1Visible = true;
                sevenSegment2Visible = true;
                sevenSegment3Visible = true;
                sevenSegment4Visible = true;
                sevenSegment5Visible = true;
                sevenSegment6Visible = true;
                sevenSegment7Visible = true;
                sevenSegment8Visible = true;

                fTextVisible = true;

                puntsVisibles = true;



                #region TEMPERATURA i VOLTAGE
                // The unit flags are reapplied from temp_volt on each pass because the battery-off
                // branch clears them.
                if (temp_volt == "volt")
                {
                    fText = "V";
                    fTextVisible = false;
                    sevenSegment9Visible = true;
                    puntVisible = true;
                }

                if (temp_volt == "tempf")
                {
                    fText = "F";
                    fTextVisible = true;
                    sevenSegment9Visible = false;
                    puntVisible = false;
                }
                else if (temp_volt == "temp")
                {
                    fText = "C";
                    fTextVisible = true;
                    sevenSegment9Visible = false;
                    puntVisible = false;
                }


                // The tens digit is t = n / 10 and the units digit is (n / 10 - t) * 10, using
                // decimal so the fraction is exact: 47 gives 4 and 7. Integer division truncates
                // toward zero, so -23 gives -2 and -3, with each digit carrying the sign.
                if (temp_volt == "temp")
                {
                    if (temp < 0)
                    {
                        t = temp / 10;
                        sevenSegment7 = Convert.ToString(t);
                        unitat = (((decimal)temp) / 10) - t;
                        sevenSegment8 = Convert.ToString((int)(unitat * 10));
                    }
                    else
                    {
                        t = temp / 10;
                        sevenSegment7 = Convert.ToString(t);
                        unitat = (((decimal)temp) / 10) - t;
                        sevenSegment8 = Convert.ToString((int)(unitat * 10));
                    }
                }
                else if (temp_volt == "tempf")
                {
                    // Converting 22 °C gives 22 * 9 / 5 + 32 = 71.6, which the int cast truncates
                    // to 71.
                    temp = (int)(temp * 9F / 5F + 32F);  //FORMULA DE CONVERIMENT DE ºC A ºF
                    if (temp < 0)
                    {
                        t = temp / 10;
                        sevenSegment7 = Convert.ToString(t);
                        unitat = (((decimal)temp) / 10) - t;
                        sevenSegment8 = Convert.ToString((int)(unitat * 10));
                    }
                    else
                    {
                        t = temp / 10;
                        sevenSegment7 = Convert.ToString(t);
                        unitat = (((decimal)temp) / 10) - t;
                        sevenSegment8 = Convert.ToString((int)(unitat * 10));
                    }
                }
                else
                {
                    // Digit 9 is the first decimal of the voltage, from Math.Round to one place:
                    // 12.46 has fraction 0.46, which rounds to 0.5 and gives 5. A fraction that
                    // rounds up to 1.0, as from 12.96, would give 10, so it is held at 9. Digits 7
                    // and 8 come from the integer part, so 12 gives 1 and 2.
                    v = (int)(Math.Round(volt - Math.Truncate(volt), 1) * 10);
                    if (v >= 10) v = 9;
                    sevenSegment9 = Convert.ToString(v);


                    t = ((int)volt) / 10;
                    sevenSegment7 = Convert.ToString(t);
                    unitat = (((decimal)volt) / 10) - t;
                    sevenSegment8 = Convert.ToString((int)(unitat * 10));
                }

                #endregion


                #region CLOCK

                // In clock mode each pair of digits is rewritten only when its reading has changed
                // since it was last written.
                if (mode == "clock")
                {


                    if (hores != hores_ant)
                    {
                        t = hores / 10;
                        sevenSegment1 = Convert.ToString(t);
                        unitat = (((decimal)hores) / 10) - t;
                        sevenSegment2 = Convert.ToString((int)(unitat * 10));
                        hores_ant = hores;
                    }

                    if (minuts != minuts_ant)
                    {
                        t = minuts / 10;
                        sevenSegment3 = Convert.ToString(t);
                        unitat = (((decimal)minuts) / 10) - t;
                        sevenSegment4 = Convert.ToString((int)(unitat * 10));
                        minuts_ant = minuts;
                    }

                    if (segons != segons_ant)
                    {
                        t = segons / 10;
                        sevenSegment5 = Convert.ToString(t);
                        unitat = (((decimal)segons) / 10) - t;
                        sevenSegment6 = Convert.ToString((int)(unitat * 10));
                        segons_ant = segons;
                    }
                }
                #endregion

                #region CRONO    
                if (mode == "crono_on")
                {
                    // Each change in the seconds reading adds one stopwatch second, however far
                    // the reading moved. Minutes digits are rewritten only on a seconds rollover
                    // and hours digits only on a minutes rollover: at 59 seconds the next tick
                    // shows 0 and advances the minutes.
                    if (segons != segons_ant)
                    {

                        crono_segons++;
                        if (crono_segons > 59)
                        {
                            crono_segons = 0;
                            crono_minuts++;

                            if (crono_minuts > 59)
                            {
                                crono_minuts = 0;
                                crono_hores++;

                                if (crono_hores > 99)
                                {
                                    crono_hores = 0;
                                }

                                t = crono_hores / 10;
                                sevenSegment1 = Convert.ToString(t);
                                unitat = (((decimal)crono_hores) / 10) - t;
                                sevenSegment2 = Convert.ToString((int)(unitat * 10));
                                hores_ant = hores;
                            }

                            t = crono_minuts / 10;
                            sevenSegment3 = Convert.ToString(t);
                            unitat = (((decimal)crono_minuts) / 10) - t;
                            sevenSegment4 = Convert.ToString((int)(unitat * 10));
                            minuts_ant = minuts;
                        }

                        t = crono_segons / 10;
                        sevenSegment5 = Convert.ToString(t);
                        unitat = (((decimal)crono_segons) / 10) - t;
                        sevenSegment6 = Convert.ToString((int)(unitat * 10));
                        segons_ant = segons;
                    }
                }
                #endregion
            }
            else
            {
                // With the battery off, every digit, the letter and both point flags are hidden,
                // while the digit strings keep their last values.
                sevenSegment1Visible = false;
                sevenSegment2Visible = false;
                sevenSegment3Visible = false;
                sevenSegment4Visible = false;
                sevenSegment5Visible = false;
                sevenSegment6Visible = false;
                sevenSegment7Visible = false;
                sevenSegment8Visible = false;

                fTextVisible = false;

                puntsVisibles = false;

                sevenSegment9Visible = false;
                puntVisible = false;
            }
            // Saving the readings here, after the button checks, is what makes those checks
            // edge-triggered; saving them before the checks would make every press look like a
            // held button.
            botoCntrl_ant = botoCntrl;
            botoSel_ant = botoSel;
            botoVolts_ant = botoVolts;
            #endregion

            easing();
        }
        #endregion

        #region EASING
        private static void easing()
        {
        }
        #endregion

        #region TEST
        public string test()
        {
            return "Clock";
        }
        #endregion
    }
}
