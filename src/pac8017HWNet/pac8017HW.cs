/*
 * Exposes a static C# facade over the native i8017HW library through P/Invoke. Most public methods
 * forward their arguments to one entry point in the nested NativeMethods class. They return the
 * native short status unchanged, and measured or configured values come back through ref
 * parameters. LibVersion instead returns the version itself. LibDate is the only method that
 * reshapes data, turning a fixed byte buffer into a string through AscArr2Str.
 */
namespace pac8017HWNet
{
    using System;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Text;

    public class pac8017HW
    {
        /// <summary>
        /// Every entry point binds to one DLL by its exact exported name. The DLL is located by
        /// file name only when the first call is made, so a missing file or a build for another
        /// architecture fails at that call.
        /// </summary>
        private class NativeMethods
        {
            private const string lib = "pac_i8017HW_UWP_x64.dll";

            [DllImport(lib, EntryPoint = "pac_i8017HW_GetLibVersion")]
            public static extern short pac_i8017HW_GetLibVersion();

            [DllImport(lib, EntryPoint = "pac_i8017HW_GetLibDate")]
            public static extern void pac_i8017HW_GetLibDate(byte[] libDate);

            [DllImport(lib, EntryPoint = "pac_i8017HW_GetFirmwareVersion")]
            public static extern short pac_i8017HW_GetFirmwareVersion(int slot, ref short firmware);

            [DllImport(lib, EntryPoint = "pac_i8017HW_Select_SingleEnd")]
            public static extern short pac_i8017HW_Select_SingleEnd(int slot, short selection);

            [DllImport(lib, EntryPoint = "pac_i8017HW_GetSingleEndJumper")]
            public static extern short pac_i8017HW_GetSingleEndJumper(int slot, ref short Jumper);

            [DllImport(lib, EntryPoint = "pac_i8017HW_ReadGainOffset_Info")]
            public static extern short pac_i8017HW_ReadGainOffset_Info(int slot, int gain, ref ushort gainValue, ref short offsetValue);

            [DllImport(lib, EntryPoint = "pac_i8017HW_Read_mA_GainOffset")]
            public static extern short pac_i8017HW_Read_mA_GainOffset(int slot, short ch, ref ushort GainValue, ref short offsetValue);

            [DllImport(lib, EntryPoint = "pac_i8017HW_Init")]
            public static extern short pac_i8017HW_Init(int slot);

            [DllImport(lib, EntryPoint = "pac_i8017HW_SetLED")]
            public static extern short pac_i8017HW_SetLED(int slot, UInt32 led);

            [DllImport(lib, EntryPoint = "pac_i8017HW_ReadAI")]
            public static extern short pac_i8017HW_ReadAI(int slot, int ch, int gain, ref float fValue);

            [DllImport(lib, EntryPoint = "pac_i8017HW_ReadAIHex")]
            public static extern short pac_i8017HW_ReadAIHex(int slot, int ch, int gain, ref short iValue);

            [DllImport(lib, EntryPoint = "pac_i8017HW_ReadAI_AVG")]
            public static extern short pac_i8017HW_ReadAI_AVG(int slot, int ch, int gain, UInt16 averageCnt, ref float fValue);

            [DllImport(lib, EntryPoint = "pac_i8017HW_ReadAIHex_AVG")]
            public static extern short pac_i8017HW_ReadAIHex_AVG(int slot, int ch, int gain, UInt16 averageCnt, ref short iValue);

            [DllImport(lib, EntryPoint = "pac_i8017HW_Get_D_Sub_Status")]
            public static extern Int16 pac_i8017HW_Get_D_Sub_Status(int iSlot, ref Int16 D_Sub_Status);                        
        }
        static int[] slotCurrentChIndex = new int[8];
        static int[] slotCurrentGain = new int[8];
        /// <summary>
        /// Returns the version as a plain short, not as a status code.
        /// </summary>
        public static short LibVersion()
        {
			return NativeMethods.pac_i8017HW_GetLibVersion();
        }
		
		public static short FirmwareVersion(int slot, ref short firmware)
        {
			return NativeMethods.pac_i8017HW_GetFirmwareVersion(slot, ref firmware);
        }
		
        public static string LibDate()
        {
            // The buffer is allocated at 32 bytes and passed without a length. AscArr2Str then
            // converts all 32 bytes, whatever the native side wrote.
            byte[] b = new byte[32];
            NativeMethods.pac_i8017HW_GetLibDate(b);
            return AscArr2Str(b);
        }
		
        public static short Init(int slot)
        {
			return NativeMethods.pac_i8017HW_Init(slot);
        }

        /// <summary>
        /// Returns the native status code unchanged, and the float reading is written into fValue.
        /// </summary>
        public static short ReadAI(int slot, int ch, int gain, ref float fValue)
        {
			return NativeMethods.pac_i8017HW_ReadAI(slot, ch, gain, ref fValue);
        }
		
        /// <summary>
        /// Works like ReadAI but yields the raw 16-bit value instead of a float.
        /// </summary>
        public static short ReadAIHex(int slot, int ch, int gain, ref short hex16Bit)
        {
			return NativeMethods.pac_i8017HW_ReadAIHex(slot, ch, gain, ref hex16Bit);
        }
        /// <summary>
        /// averageCnt passes through as a UInt16, so it ranges from 0 to 65535. How the samples are
        /// averaged is decided natively.
        /// </summary>
        public static short ReadAI_AVG(int slot, int ch, int gain, UInt16 averageCnt, ref float fValue)
        {
            return NativeMethods.pac_i8017HW_ReadAI_AVG(slot, ch, gain, averageCnt, ref fValue);
        }

        public static short ReadAIHex_AVG(int slot, int ch, int gain, UInt16 averageCnt, ref short hex16Bit)
        {
            return NativeMethods.pac_i8017HW_ReadAIHex_AVG(slot, ch, gain, averageCnt, ref hex16Bit);
        }

        public static short SingleEndJumper(int slot, ref short selJumper)
        {
            return NativeMethods.pac_i8017HW_GetSingleEndJumper(slot, ref selJumper);
        }

        public static short Select_SingleEnd_Differential(int slot, short selection)
        {
            return NativeMethods.pac_i8017HW_Select_SingleEnd(slot, selection);
        }

        public static short GainOffset_Info(int slot, int gain, ref UInt16 gainValue, ref Int16 offsetValue)
        {
            return NativeMethods.pac_i8017HW_ReadGainOffset_Info(slot, gain, ref gainValue, ref offsetValue);
        }
        public static short Ch_mAGainOffset(int slot, int ch, ref UInt16 gainValue, ref Int16 offsetValue)
        {
            // The channel is narrowed to short with a cast that is unchecked in the default
            // context, so a channel of 65536 would arrive as 0.
            return NativeMethods.pac_i8017HW_Read_mA_GainOffset(slot, (short)ch, ref gainValue, ref offsetValue);
        }

        public static short SetLED(int slot, UInt32 led)
        {
            return NativeMethods.pac_i8017HW_SetLED(slot, led);
        }
        public static short D_Sub_Status(int slot, ref Int16 status)
        {
            return NativeMethods.pac_i8017HW_Get_D_Sub_Status(slot, ref status);
        }
        static private string AscArr2Str(byte[] b)
        {
            // Encoding.Convert widens each ASCII byte to a two-byte UTF-16 unit, so 32 input bytes
            // become 64 and b.Length * 2 covers them all. Trailing zero bytes stay in the string
            // as '\0' characters, and bytes above 0x7F become '?'.
            return Encoding.Unicode.GetString(Encoding.Convert(Encoding.ASCII, Encoding.Unicode, b), 0, b.Length * 2);
        }
        static public string Arr2Str(byte[] buffer)
        {
            // Reads the buffer as UTF-16 pairs, two bytes per character, so a 32-byte buffer
            // yields 16 characters.
            return new UnicodeEncoding().GetString(buffer, 0, buffer.Length);
        }
    }
}
