namespace pac8017HWNet.Tests
{
    using System.IO;
    using System.Text;
    using Xunit;

    /// <summary>
    /// Runs pac8017HW against the driver stand-in in stubs/, which serves the rack file written
    /// here: a module in slots 0 and 1, none in slot 2.
    /// </summary>
    public class pac8017HWTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the file is rewritten before every test
        /// and no test depends on another's changes.
        /// </summary>
        public pac8017HWTests()
        {
            File.WriteAllText("pac_i8017HW_rack.txt",
                "0 0 0x0105 0x8000 -3 1.5 -12 0.25\n" +
                "1 1 0x0203 0x7ff0 5 12.5\n");
        }

        [Fact]
        public void LibVersionAndDate()
        {
            Assert.Equal(0x0100, pac8017HW.LibVersion());
            string date = pac8017HW.LibDate();
            Assert.Equal(32, date.Length);
            // The date arrives in a fixed 32-character buffer padded with NUL characters, which
            // TrimEnd removes before the comparison.
            Assert.Equal("2026/12/13 10:00:00", date.TrimEnd('\0'));
        }

        [Fact]
        public void InitReportsJumperAndFirmware()
        {
            short jumper = -1, firmware = 0;
            Assert.Equal(0, pac8017HW.Init(1));
            Assert.Equal(0, pac8017HW.SingleEndJumper(1, ref jumper));
            Assert.Equal(0, pac8017HW.FirmwareVersion(1, ref firmware));
            Assert.Equal(1, jumper);
            Assert.Equal(0x0203, firmware);

            // Slot 2 has no row, so Init fails. The FirmwareVersion call after it also fails and
            // leaves firmware holding the 0x0203 read from slot 1.
            Assert.NotEqual(0, pac8017HW.Init(2));
            Assert.NotEqual(0, pac8017HW.FirmwareVersion(2, ref firmware));
            Assert.Equal(0x0203, firmware);
        }

        [Fact]
        public void SelectSingleEndDifferential()
        {
            short jumper = -1;
            pac8017HW.Init(1);
            // Switching slot 1 from jumper 1 to 0 shows up in the next SingleEndJumper read.
            Assert.Equal(0, pac8017HW.Select_SingleEnd_Differential(1, 0));
            pac8017HW.SingleEndJumper(1, ref jumper);
            Assert.Equal(0, jumper);
        }

        [Fact]
        public void GainOffsetCalibration()
        {
            ushort gain = 0;
            short offset = 0;
            pac8017HW.Init(0);
            Assert.Equal(0, pac8017HW.GainOffset_Info(0, 0, ref gain, ref offset));
            Assert.Equal(0x8000, gain);
            Assert.Equal(-3, offset);

            pac8017HW.Init(1);
            // Channel 3 returns slot 1's gain and offset even though that row has only one channel
            // value, so the pair is kept per slot.
            Assert.Equal(0, pac8017HW.Ch_mAGainOffset(1, 3, ref gain, ref offset));
            Assert.Equal(0x7ff0, gain);
            Assert.Equal(5, offset);
        }

        [Fact]
        public void ReadFloatAndHex()
        {
            float value = 0;
            short hex = 0;
            pac8017HW.Init(0);
            Assert.Equal(0, pac8017HW.ReadAI(0, 0, 0, ref value));
            Assert.Equal(1.5f, value);
            pac8017HW.ReadAI(0, 1, 0, ref value);
            // The row stores -12 for channel 1, yet the read at gain 0 is expected to return -10.
            Assert.Equal(-10f, value);
            Assert.Equal(0, pac8017HW.ReadAIHex(0, 0, 1, ref hex));
            Assert.Equal(9830, hex);
            // Gain code 5 is rejected with a nonzero return.
            Assert.NotEqual(0, pac8017HW.ReadAI(0, 0, 5, ref value));
        }

        [Fact]
        public void ReadAveraged()
        {
            float value = 0;
            short hex = 0;
            pac8017HW.Init(0);
            Assert.Equal(0, pac8017HW.ReadAI_AVG(0, 2, 2, 10, ref value));
            // Averaging a channel whose stored value is fixed returns that same value.
            Assert.Equal(0.25f, value);
            Assert.Equal(0, pac8017HW.ReadAIHex_AVG(0, 2, 2, 10, ref hex));
            Assert.Equal(3277, hex);
            // A count of 0 in place of 10 is rejected with a nonzero return.
            Assert.NotEqual(0, pac8017HW.ReadAI_AVG(0, 2, 2, 0, ref value));
        }

        [Fact]
        public void LedAndDSubStatus()
        {
            short status = 0;
            pac8017HW.Init(0);
            Assert.Equal(0, pac8017HW.SetLED(0, 0x5));
            Assert.Equal(0, pac8017HW.D_Sub_Status(0, ref status));
            Assert.Equal(1, status);
        }

        [Fact]
        public void Arr2StrDecodesUtf16()
        {
            // Encoding.Unicode is UTF-16 little-endian, so this checks that Arr2Str reads two
            // bytes per character.
            Assert.Equal("I-9017C-15", pac8017HW.Arr2Str(Encoding.Unicode.GetBytes("I-9017C-15")));
        }
    }
}
