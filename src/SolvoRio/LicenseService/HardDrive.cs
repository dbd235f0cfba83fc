/*
 * Builds an identifier string for the machine's IDE hard drives by querying WMI. getHdCollection
 * creates one HardDrive per Win32_DiskDrive row with its model and interface type. It then fills
 * in serial numbers from Win32_PhysicalMedia rows, matched by position. getHdSerials calls it,
 * keeps only IDE drives, and joins their fields into the shared static thisPCHD, which it also
 * returns.
 */
namespace SolvoRio.LicenseService
{
    using System;
    using System.Collections;
    using System.Management;

    /// <summary>
    /// The code will put all your PC's HD in a Class Collection.
    /// This class collection can be stored and reused.
    /// </summary>
    internal class HardDrive
    {
        /// <summary>
        /// Reset to empty on every getHdSerials call; it holds the last result for other code to
        /// read.
        /// </summary>
        public static string thisPCHD;

        private string model = null;
        private string type = null;
        private string serialNo = null;
        private ArrayList hdCollection = new ArrayList();

        /// <summary>
        /// Gets or sets Model
        /// The Hard Drive model.
        /// </summary>
        public string Model
        {
            get
            {
                return this.model; 
            }

            set 
            {
                this.model = value; 
            }
        }

        /// <summary>
        /// Gets or sets The Hard Drive Type.
        /// Such as IDE, etc.
        /// </summary>
        public string Type
        {
            get
            {
                return this.type; 
            }

            set
            {
                this.type = value; 
            }
        }

        /// <summary>
        /// Gets or sets The Hard Drive Serial Number.
        /// </summary>
        public string SerialNo
        {
            get
            {
                return this.serialNo; 
            }

            set
            {
                this.serialNo = value; 
            }
        }

        /// <summary>
        /// Collects the hard drives of this PC.
        /// </summary>
        /// <returns>The array with the HD serial</returns>
        public static ArrayList getHdCollection()
        {
            // First pass: one entry per disk drive, in the order WMI returns them. These entries
            // fix how many serials the second pass can assign.
            ManagementObjectSearcher mySearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

            ArrayList hdCol = new ArrayList();

            foreach (ManagementObject wmi_HD in mySearcher.Get())
            {
                HardDrive hd = new HardDrive();
                hd.Model = wmi_HD["Model"].ToString();
                hd.Type = wmi_HD["InterfaceType"].ToString();
                hdCol.Add(hd);
            }

            mySearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");

            // Because we should take the number of elements as the physical drive numbers
            // and reset the counter in every search iteration, so it moved out of the loop.
            int count = 0;

            // Pairs the nth physical media row with the nth disk drive entry. Serials land on the
            // right drive only if both queries list the drives in the same order.
            foreach (ManagementObject wmi_HD in mySearcher.Get())
            {
                HardDrive hd = (HardDrive)hdCol[count];
                // A drive that reports no serial gets the literal "None", so it still contributes
                // a visible serial field.
                if (wmi_HD["SerialNumber"] == null)
                {
                    hd.SerialNo = "None";
                }
                else
                {
                    hd.SerialNo = wmi_HD["SerialNumber"].ToString();
                }

                count++;
                // Stops once every disk drive has a serial, so extra physical media rows are
                // ignored rather than indexed past the list.
                if (count == hdCol.Count)
                {
                    break;
                }
            }

            return hdCol;
        }

        /// <summary>
        /// Get arrays of collected HD data.
        /// </summary>
        /// <returns>String with the serials</returns>
        public static string getHdSerials()
        {
            thisPCHD = string.Empty;

            ArrayList col = getHdCollection();

            // Traverse the collected HD data.
            foreach (HardDrive cHD in col)
            {
                // We don't need external HDDs.
                if (cHD.Type == "IDE")
                {
                    // This is our array for making ids.
                    thisPCHD += cHD.Model + ">>>";
                    // For an IDE drive with model M and serial S, the entry is M>>>IDE>>>S
                    // followed by a newline. With no IDE drives the result is empty.
                    thisPCHD += cHD.Type + ">>>";
                    thisPCHD += cHD.SerialNo + Environment.NewLine;
                }
            }

            return thisPCHD;
        }
    }
}
