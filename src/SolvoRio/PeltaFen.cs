/*
 * Keeps one shared byte array, the registry, that network receivers write into and that loaded
 * models read from. Values are stored at byte offsets in the machine's byte order, as BitConverter
 * gives it. Most accessors shift the offset by a padding amount fixed in initialize, while
 * WriteDirect, setPaddingData and getAll use raw positions. Accesses that touch the array inside
 * the class's methods hold a single lock, so writes from receive callbacks and reads from updates
 * do not interleave. initialize must run first; before it, the guarded methods do nothing or
 * return null.
 */
using System;
using System.Text;

using System.Timers;

using SolvoRio.Models.VellaFen;
using SolvoRio.Models.General;

namespace SolvoRio
{
    public class PeltaFen
    {
        public static int version = 12;

        /// <summary>
        /// Stays null until initialize runs; reset keeps its length and only clears the contents.
        /// </summary>
        private static Byte[] PeltaFenRegistry = null;
        private static bool initialized = false;
        public static Timer timerUpdateValues;

        private static object thisLock = new Object();

        /// <summary>
        /// Added to the offset by every padded Read and Write.
        /// </summary>
        private static int padding = 0;
        public static int counter = 0;
        public static bool enganys = false;
        public static int countTimeout = 0;

        /// <summary>
        /// The registry is 65536 bytes unless a size is given. A nonzero padding is stored as one
        /// less, e.g. padding 5 stores 4, so Write(10, ...) lands at index 14, while padding 0 or 1
        /// both leave offsets unshifted.
        /// </summary>
        public static void initialize(int size = 65536, int padding = 0)
        {
            PeltaFenRegistry = new byte[size];
            if (padding != 0)
                PeltaFen.padding = padding - 1;
            else
                PeltaFen.padding = 0;
            initialized = true;
        }
        public static void reset()
        {
            // Zeroes the registry by replacing it with a new array of the same length; padding is
            // kept. It needs initialize first, as it reads the length of the existing array.
            PeltaFenRegistry = new byte[PeltaFenRegistry.Length];
            
            initialized = true;
        }

        /* UPDATE VALUES */
        public static void updateAllValues()
        {
            // counter rises by one on every call, whether or not any model is loaded.
            counter++;

            // Each model's updateValues runs only if its loaded flag is set, in the fixed order
            // below.
            if (ADF.loaded)
                ADF.updateValues();
            if (Airspeed.loaded)
                Airspeed.updateValues();
            if (Acceleration.loaded)
                Acceleration.updateValues();
            if (Altimeter.loaded)
                Altimeter.updateValues();
            if (Altimeter2.loaded)
                Altimeter2.updateValues();
            if (AMP.loaded)
                AMP.updateValues();
            if (AltLoad.loaded)
                AltLoad.updateValues();
            if (Anunciator.loaded)
                Anunciator.updateValues();
            if (Attitude.loaded)
                Attitude.updateValues();
            if (Attitude2.loaded)
                Attitude2.updateValues();
            if (BaronManpress1.loaded)
                BaronManpress1.updateValues();
            if (BaronManpress2.loaded)
                BaronManpress2.updateValues();
            if (CHT.loaded)
                CHT.updateValues();

            if (Clock.loaded)
                Clock.updateValues();
            if (Compass.loaded)
                Compass.updateValues();
            if (EGT.loaded)
                EGT.updateValues();
            if (EGT_CHT.loaded)
                EGT_CHT.updateValues();
            if (Egt_FuelFlow.loaded)
                Egt_FuelFlow.updateValues();
            if (FlapsTrim.loaded)
                FlapsTrim.updateValues();
            if (Fuel.loaded)
                Fuel.updateValues();
            if (Fuel_Left.loaded)
                Fuel_Left.updateValues();
            if (Fuel_Right.loaded)
                Fuel_Right.updateValues();
            if (Heading.loaded)
                Heading.updateValues();
            if (HSI.loaded)
                HSI.updateValues();
            if (LandingGear.loaded)
                LandingGear.updateValues();
            if (ManFuelPress.loaded)
                ManFuelPress.updateValues();
            if (OAT.loaded)
                OAT.updateValues();
            if (OIL.loaded)
                OIL.updateValues();
            if (Oil_Press.loaded)
                Oil_Press.updateValues();
            if (Oil_Temp.loaded)
                Oil_Temp.updateValues();
            if (RMI.loaded)
                RMI.updateValues();
            if (Tachometer.loaded)
                Tachometer.updateValues();
            if (Turbo.loaded)
                Turbo.updateValues();
            if (TurnCoordinator.loaded)
                TurnCoordinator.updateValues();
            if (VAC.loaded)
                VAC.updateValues();
            if (VAC_AMP.loaded)
                VAC_AMP.updateValues();
            if (VOR1.loaded)
                VOR1.updateValues();
            if (VOR2.loaded)
                VOR2.updateValues();
            if (VSI.loaded)
                VSI.updateValues();

            if (ITT.loaded)
                ITT.updateValues();
            if (ITT_c90.loaded)
                ITT_c90.updateValues();
            if (Torque.loaded)
                Torque.updateValues();
            if (Torque_c90.loaded)
                Torque_c90.updateValues();
            if (PropRPM.loaded)
                PropRPM.updateValues();
            if (TurbineFuelFlow.loaded)
                TurbineFuelFlow.updateValues();

            if (AltCabin.loaded)
                AltCabin.updateValues();
            if (Grob115_Manpress_Fuelflow.loaded)
                Grob115_Manpress_Fuelflow.updateValues();
        }

        public static void setPaddingData(Byte[] data)
        {
            // Copies to index 0 without padding, the lock or the initialized check; data longer
            // than the registry makes Array.Copy throw.
            System.Array.Copy(data, 0, PeltaFenRegistry, 0, data.Length);
        }

        public static void Write(int offset, byte[] data)
        {
            lock (thisLock)
            {
                if (initialized)
                {
                    // The padded offset plus the data length must fit in the registry, or
                    // Array.Copy throws and nothing is written.
                    System.Array.Copy(data, 0, PeltaFenRegistry, offset + padding, data.Length);
                }
            }
        }

        public static void WriteDirect(int offset, byte[] data)
        {
            lock (thisLock)
            {
                if (initialized)
                {
                    // Uses the offset exactly as given, which suits the JalveVan receiver that
                    // sends raw registry positions.
                    System.Array.Copy(data, 0, PeltaFenRegistry, offset, data.Length);
                }
            }
        }

        public static void Write(int offset, int offsetbit, bool data)
        {
            lock (thisLock)
            {
                if (initialized)
                {
                    // Sets or clears a single bit, e.g. offsetbit 3 uses mask 0x08, and the other
                    // bits of that byte are left unchanged.
                    if (data)
                        PeltaFenRegistry[offset + padding] |= (byte)(1 << offsetbit);
                    else
                        PeltaFenRegistry[offset + padding] &= (byte)~(1 << offsetbit);
                }
            }
        }

        public static void Write(int offset, byte data)
        {
            lock (thisLock)
            {
                // Unlike the array overload, this write has no initialized check, so it throws if
                // the registry has not been created yet.
                PeltaFenRegistry[offset + padding] = data;
            }
        }

        public static void Write(int offset, short data)
        {
            // The numeric overloads turn the value into bytes and pass them to the padded array
            // Write, e.g. a short takes two bytes and a double takes eight.
            byte[] tempdata = BitConverter.GetBytes(data);
            Write(offset, tempdata);
        }

        public static void Write(int offset, UInt16 data)
        {
            byte[] tempdata = BitConverter.GetBytes(data);
            Write(offset, tempdata);
        }

        public static void Write(int offset, int data)
        {
            byte[] tempdata = BitConverter.GetBytes(data);
            Write(offset, tempdata);
        }

        public static void Write(int offset, long data)
        {
            byte[] tempdata = BitConverter.GetBytes(data);
            Write(offset, tempdata);
        }

        public static void Write(int offset, float data)
        {
            byte[] tempdata = BitConverter.GetBytes(data);
            Write(offset, tempdata);
        }

        public static void Write(int offset, double data)
        {
            byte[] tempdata = BitConverter.GetBytes(data);
            Write(offset, tempdata);
        }

        public static byte[] Read(int offset, int length)
        {
            lock (thisLock)
            {
                if (initialized)
                {
                    // Returns a fresh copy, so changing it does not affect the registry.
                    byte[] b = new byte[length];
                    System.Array.Copy(PeltaFenRegistry, offset + padding, b, 0, length);
                    return b;
                }
                else
                    return null;
            }
        }

        public static void Read(int offset, ref byte data)
        {
            lock (thisLock)
            {
                // Like the single-byte Write, this read has no initialized check.
                data = PeltaFenRegistry[offset + padding];
            }
        }

        public static void Read(int offset, ref Int16 data)
        {
            // Before initialize, Read returns null and BitConverter throws ArgumentNullException,
            // so the ref value is left unchanged.
            byte[] b = Read(offset, 2);
            data = BitConverter.ToInt16(b, 0);
        }

        public static void Read(int offset, ref UInt16 data)
        {
            byte[] b = Read(offset, 2);
            data = BitConverter.ToUInt16(b, 0);
        }

        public static void Read(int offset, ref Int32 data)
        {
            byte[] b = Read(offset, 4);
            data = BitConverter.ToInt32(b, 0);
        }

        public static void Read(int offset, ref Int64 data)
        {
            byte[] b = Read(offset, 8);
            data = BitConverter.ToInt64(b, 0);
        }

        public static void Read(int offset, ref float data)
        {
            byte[] b = Read(offset, 4);
            data = BitConverter.ToSingle(b, 0);
        }

        public static void Read(int offset, ref double data)
        {
            byte[] b = Read(offset, 8);
            data = BitConverter.ToDouble(b, 0);
        }

        public static byte[] getAll()
        {
            lock (thisLock)
            {
                if (initialized)
                {
                    // Copies the whole raw registry under the lock, padding region included, so
                    // the caller gets a consistent snapshot.
                    byte[] buffer = new byte[PeltaFenRegistry.Length];
                    System.Array.Copy(PeltaFenRegistry, 0, buffer, 0, PeltaFenRegistry.Length);
                    return buffer;
                }
                else
                    return null;
            }
        }
    }
}
