/*
 * Reads the analog inputs of the module in a chosen slot and shows them as floats or as four-digit
 * hex. Picking a slot runs Init on that slot index. On success it queries the jumper to set the
 * channel count to 15 or 30, shows the firmware version and switches to float output. The jumper
 * combo box can later change the mode and the count. Read_btn_Click uses the slot index, channel
 * count and fixed gain kept in fields, so a read before any slot or jumper choice loops zero
 * times.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace i8017HW_Basic_Info_Csharp.Pages
{
    /// <summary>
    /// The page of the current-input I-9017C-15: as I9017_15, but every read is on the +/-20 mA
    /// range, so it has no range list.
    /// </summary>
    public sealed partial class I9017C_15 : Page
    {

        /// <summary>
        /// Thirty boxes indexed by channel number; in 15-channel mode only the first 15 are filled.
        /// </summary>
        TextBox[] AI_txt;

        short s17c_15 = -1;
        short jp = 0;
        short maxch = 0;
        short ver = 0;
        /// <summary>
        /// Gain code passed unchanged to every ReadAI and ReadAIHex call; nothing on the page
        /// changes it.
        /// </summary>
        short gain = 4;

        public I9017C_15()
        {
            this.InitializeComponent();

            AI_txt = new TextBox[] { C0_txt, C1_txt, C2_txt, C3_txt, C4_txt, C5_txt, C6_txt, C7_txt, C8_txt, C9_txt,
                                     C10_txt, C11_txt, C12_txt, C13_txt, C14_txt, C15_txt, C16_txt, C17_txt, C18_txt, C19_txt,
                                     C20_txt, C21_txt, C22_txt, C23_txt, C24_txt, C25_txt, C26_txt, C27_txt, C28_txt, C29_txt};
        }

        private void slot_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            s17c_15 = (short)((Selector)sender).SelectedIndex;

            // A nonzero return leaves the jumper, channel count and firmware fields as they were.
            if (pac8017HWNet.pac8017HW.Init(s17c_15) == 0)
            {
                pac8017HWNet.pac8017HW.SingleEndJumper(s17c_15, ref jp);
                if (jp == 0)
                {
                    maxch = 15;
                    // Setting SelectedIndex can raise Jumper_cbx_SelectionChanged, which writes
                    // the same mode back to the module and sets maxch again.
                    Jumper_cbx.SelectedIndex = 0;
                }
                else
                {
                    maxch = 30;
                    Jumper_cbx.SelectedIndex = 1;
                }

                pac8017HWNet.pac8017HW.FirmwareVersion(s17c_15, ref ver);
                // X4 pads to four hex digits, so firmware 0x0203 shows as 0203.
                FW_ver_txt.Text = String.Format("{0:X4}", ver);

                Float_Format_chk.IsChecked = true;

                Status_txt.Text = "Init OK!!";
            }
            else
            {
                Status_txt.Text = "Init Failed!!";
            }
        }

        private void Jumper_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            jp = (short)((Selector)sender).SelectedIndex;
            pac8017HWNet.pac8017HW.Select_SingleEnd_Differential(s17c_15, jp);
            if (jp == 0)
            {
                maxch = 15;
            }
            else
            {
                maxch = 30;
            }
        }

        private void Float_Format_chk_Click(object sender, RoutedEventArgs e)
        {
            if (Float_Format_chk.IsChecked == true)
            {
                // Float and HEX are exclusive.
                HEX_Format_chk.IsChecked = false;
            }
            else
            {
                // Unchecking Float turns HEX on, so after a click on either box one format is
                // still chosen.
                HEX_Format_chk.IsChecked = true;
            }
        }

        private void HEX_Format_chk_Click(object sender, RoutedEventArgs e)
        {
            if (HEX_Format_chk.IsChecked == true)
            {
                // Float and HEX are exclusive.
                Float_Format_chk.IsChecked = false;
            }
            else
            {
                Float_Format_chk.IsChecked = true;
            }
        }

        private void Read_btn_Click(object sender, RoutedEventArgs e)
        {
            short i = 0;
            short hex = 0;
            float flo = 0;

            // After a slot or jumper choice maxch is 15 or 30, so the index never passes the 30
            // text boxes.
            for (i = 0; i < maxch; i++)
            {
                if (Float_Format_chk.IsChecked == true)
                {
                    pac8017HWNet.pac8017HW.ReadAI(s17c_15, i, gain, ref flo);
                    // For example, 1.5 shows as 01.500 and -10 as -10.000.
                    AI_txt[i].Text = String.Format("{0:00.000}", flo);
                }
                else
                {
                    pac8017HWNet.pac8017HW.ReadAIHex(s17c_15, i, gain, ref hex);
                    // A negative reading shows as its 16-bit two's complement, so -1 shows as
                    // FFFF.
                    AI_txt[i].Text = String.Format("{0:X4}", hex);
                }
            }
        }
    }
}
