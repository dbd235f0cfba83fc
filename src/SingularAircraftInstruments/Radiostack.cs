/*
 * Mirrors twenty values for the XPDR, DME, Comm1, Comm2, audio panel and autopilot fields between
 * PeltaFen and public static fields. update reads each offset into its field, and save writes
 * every field back in the same order with no conversion, so callers change the fields between the
 * two calls. The fields are shared statics, so every user of the class sees one copy.
 */
using SolvoRio.Interface;

namespace SolvoRio.Models.SingularAircraftInstruments
{
    public class Radiostack : Instrument
    {
        /// <summary>
        /// Each offset is the previous offset plus the previous field's size: the byte at 0x00C5 is
        /// followed by the int at 0x00C6, the ushort at 0x00CA and the int at 0x00CC. Changing a
        /// field's type without moving the offsets after it breaks this packing.
        /// </summary>
        public static int offsetXPDRrealPlane = 0x00C5;
        public static byte XPDRrealPlane = 0x0;

        public static int offsetXPDRinstantFreq = 0x00C6;
        public static int XPDRinstantFreq = 0;

        public static int offsetXPDRinstantDigitSel = 0x00CA;
        public static ushort XPDRinstantDigitSel = 0;

        public static int offsetXPDRrealPlaneFreq = 0x00CC;
        public static int XPDRrealPlaneFreq = 0;

        public static int offsetDME = 0x00D0;
        public static ushort DME = 0;

        /// <summary>
        /// The four Comm frequency ints sit four bytes apart, from 0x00D2 to 0x00DE, and the next
        /// block starts at 0x00E2.
        /// </summary>
        public static int offsetComm1instantFreq = 0x00D2;
        public static int Comm1instantFreq = 0;

        public static int offsetComm1realPlaneFreq = 0x00D6;
        public static int Comm1realPlaneFreq = 0;

        public static int offsetComm2instantFreq = 0x00DA;
        public static int Comm2instantFreq = 0;

        public static int offsetComm2realPlaneFreq = 0x00DE;
        public static int Comm2realPlaneFreq = 0;

        /// <summary>
        /// Seven single-byte switch fields fill 0x00E2 to 0x00E8, one byte each, so the first
        /// vertical speed int starts at 0x00E9.
        /// </summary>
        public static int offsetAudioPanelComm1Switch = 0x00E2;
        public static byte AudioPanelComm1Switch = 0x0;

        public static int offsetAudioPanelComm2Switch = 0x00E3;
        public static byte AudioPanelComm2Switch = 0x0;

        public static int offsetAudioPanelBothSwitch = 0x00E4;
        public static byte AudioPanelBothSwitch = 0x0;

        public static int offsetAutoPilotAP = 0x00E5;
        public static byte AutoPilotAP = 0x0;

        public static int offsetAutoPilotHDG = 0x00E6;
        public static byte AutoPilotHDG = 0x0;

        public static int offsetAutoPilotNAV = 0x00E7;
        public static byte AutoPilotNAV = 0x0;

        public static int offsetAutoPilotALT = 0x00E8;
        public static byte AutoPilotALT = 0x0;

        /// <summary>
        /// The four autopilot ints step by four from 0x00E9; the last one, at 0x00F5, ends at
        /// 0x00F9.
        /// </summary>
        public static int offsetAutoPilotinstantVerticalSpeed = 0x00E9;
        public static int AutoPilotinstantVerticalSpeed = 0;

        public static int offsetAutoPilotrealPaneVerticalSpeed = 0x00ED;
        public static int AutoPilotrealPaneVerticalSpeed = 0;

        public static int offsetAutoPilotinstantAltSel = 0x00F1;
        public static int AutoPilotinstantAltSel = 0;

        public static int offsetAutoPilotrealPlaneAltSel = 0x00F5;
        public static int AutoPilotrealPlaneAltSel = 0;

        /// <summary>
        /// Until update runs, each field holds its initializer, zero.
        /// </summary>
        public static void update()
        {
            // The Read overload is picked by the C# type of the ref field, so each field's type
            // decides which overload handles its offset.
            PeltaFen.Read(offsetXPDRrealPlane, ref XPDRrealPlane);
            PeltaFen.Read(offsetXPDRinstantFreq, ref XPDRinstantFreq);
            PeltaFen.Read(offsetXPDRinstantDigitSel, ref XPDRinstantDigitSel);
            PeltaFen.Read(offsetXPDRrealPlaneFreq, ref XPDRrealPlaneFreq);
            PeltaFen.Read(offsetDME, ref DME);
            PeltaFen.Read(offsetComm1instantFreq, ref Comm1instantFreq);
            PeltaFen.Read(offsetComm1realPlaneFreq, ref Comm1realPlaneFreq);
            PeltaFen.Read(offsetComm2instantFreq, ref Comm2instantFreq);
            PeltaFen.Read(offsetComm2realPlaneFreq, ref Comm2realPlaneFreq);
            PeltaFen.Read(offsetAudioPanelComm1Switch, ref AudioPanelComm1Switch);
            PeltaFen.Read(offsetAudioPanelComm2Switch, ref AudioPanelComm2Switch);
            PeltaFen.Read(offsetAudioPanelBothSwitch, ref AudioPanelBothSwitch);
            PeltaFen.Read(offsetAutoPilotAP, ref AutoPilotAP);
            PeltaFen.Read(offsetAutoPilotHDG, ref AutoPilotHDG);
            PeltaFen.Read(offsetAutoPilotNAV, ref AutoPilotNAV);
            PeltaFen.Read(offsetAutoPilotALT, ref AutoPilotALT);
            PeltaFen.Read(offsetAutoPilotinstantVerticalSpeed, ref AutoPilotinstantVerticalSpeed);
            PeltaFen.Read(offsetAutoPilotrealPaneVerticalSpeed, ref AutoPilotrealPaneVerticalSpeed);
            PeltaFen.Read(offsetAutoPilotinstantAltSel, ref AutoPilotinstantAltSel);
            PeltaFen.Read(offsetAutoPilotrealPlaneAltSel, ref AutoPilotrealPlaneAltSel);
        }

        public static void save()
        {
            // Writes all twenty fields, including any a caller did not change, so a save after a
            // skipped update sends the old values back.
            PeltaFen.Write(offsetXPDRrealPlane, XPDRrealPlane);
            PeltaFen.Write(offsetXPDRinstantFreq, XPDRinstantFreq);
            PeltaFen.Write(offsetXPDRinstantDigitSel, XPDRinstantDigitSel);
            PeltaFen.Write(offsetXPDRrealPlaneFreq, XPDRrealPlaneFreq);
            PeltaFen.Write(offsetDME, DME);
            PeltaFen.Write(offsetComm1instantFreq, Comm1instantFreq);
            PeltaFen.Write(offsetComm1realPlaneFreq, Comm1realPlaneFreq);
            PeltaFen.Write(offsetComm2instantFreq, Comm2instantFreq);
            PeltaFen.Write(offsetComm2realPlaneFreq, Comm2realPlaneFreq);
            PeltaFen.Write(offsetAudioPanelComm1Switch, AudioPanelComm1Switch);
            PeltaFen.Write(offsetAudioPanelComm2Switch, AudioPanelComm2Switch);
            PeltaFen.Write(offsetAudioPanelBothSwitch, AudioPanelBothSwitch);
            PeltaFen.Write(offsetAutoPilotAP, AutoPilotAP);
            PeltaFen.Write(offsetAutoPilotHDG, AutoPilotHDG);
            PeltaFen.Write(offsetAutoPilotNAV, AutoPilotNAV);
            PeltaFen.Write(offsetAutoPilotALT, AutoPilotALT);
            PeltaFen.Write(offsetAutoPilotinstantVerticalSpeed, AutoPilotinstantVerticalSpeed);
            PeltaFen.Write(offsetAutoPilotrealPaneVerticalSpeed, AutoPilotrealPaneVerticalSpeed);
            PeltaFen.Write(offsetAutoPilotinstantAltSel, AutoPilotinstantAltSel);
            PeltaFen.Write(offsetAutoPilotrealPlaneAltSel, AutoPilotrealPlaneAltSel);
        }
    }
}
