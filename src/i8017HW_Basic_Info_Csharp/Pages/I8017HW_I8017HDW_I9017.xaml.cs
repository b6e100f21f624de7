/*
 * Initializes the analog input module in the slot picked in slot_cbx through pac8017HW, then shows
 * its jumper mode, firmware version and the gain and offset for the chosen range. Reads fill up to
 * sixteen channel boxes as floats or hex. Slot selection sets s17h and maxch, and range selection
 * sets gain; the read loop uses all three. Before any slot is picked, maxch is 0, so a read does
 * nothing.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using pac8017HWNet;
namespace i8017HW_Basic_Info_Csharp.Pages
{
    public sealed partial class I8017HW_I8017HDW_I9017 : Page
    {
        /// <summary>
        /// Channel boxes indexed by channel number; only the first maxch of them are written.
        /// </summary>
        TextBox[] AI_txt;
        /// <summary>
        /// Slot index, -1 until a slot is chosen.
        /// </summary>
        short s17h = -1;
        short jp = 0;
        /// <summary>
        /// Channel count for the read loop, set from the jumper: 8 or 16.
        /// </summary>
        short maxch = 0;
        short ver = 0;
        short gain = 0;

        public I8017HW_I8017HDW_I9017()
        {
            InitializeComponent();
            AI_txt = new TextBox[]{ C0_txt, C1_txt, C2_txt, C3_txt, C4_txt, C5_txt, C6_txt, C7_txt,
                                    C8_txt, C9_txt, C10_txt, C11_txt, C12_txt, C13_txt, C14_txt, C15_txt};

        }

        private void slot_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            s17h = (short)slot_cbx.SelectedIndex;

            if (pac8017HW.Init(s17h) == 0) //Init OK!
            {
                pac8017HW.SingleEndJumper(s17h, ref jp);
                // A jumper value of 0 means differential inputs and 8 channels; any other value
                // means 16 single-ended channels.
                if (jp == 0)
                {
                    maxch = 8;
                    Jumper_txt.Text = "Differential";
                }
                else
                {
                    maxch = 16;
                    Jumper_txt.Text = "Single Ended";
                }

                //firmware version
                pac8017HW.FirmwareVersion(s17h, ref ver);
                // Four hex digits, so a version of 258 shows as "0102".
                FW_ver_txt.Text = string.Format("{0:X4}", ver);

                //range: at index 0 already no SelectionChanged comes, so gain and offset are read here
                if (Range_cbx.SelectedIndex == 0)
                {
                    // The handler ignores its event args, so null is passed.
                    Range_cbx_SelectionChanged(Range_cbx, null);
                }
                else
                {
                    Range_cbx.SelectedIndex = 0;
                }

                //data format
                Float_Format_chk.IsChecked = true;

                Status_txt.Text = "Init OK!!";
            }
            else //Init failed!
            {
                Status_txt.Text = "Init Failed!!";
            }
        }

        private void Range_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ushort gain_HW = 0;
            short offset_HW = 0;

            // The combo box index itself is the gain code passed to GainOffset_Info and the read
            // calls.
            gain = (short)Range_cbx.SelectedIndex;
            pac8017HW.GainOffset_Info(s17h, gain, ref gain_HW, ref offset_HW);
            Gain_txt.Text = gain_HW.ToString();
            Offset_txt.Text = offset_HW.ToString();
        }

        private void Float_Format_chk_Click(object sender, RoutedEventArgs e)
        {
            // Clicking either format box sets the other one opposite, so exactly one format stays
            // checked.
            if (Float_Format_chk.IsChecked == true)
            {
                HEX_Format_chk.IsChecked = false;
            }
            else
            {
                HEX_Format_chk.IsChecked = true;
            }

        }

        private void HEX_Format_chk_Click(object sender, RoutedEventArgs e)
        {
            if (HEX_Format_chk.IsChecked == true)
            {
                Float_Format_chk.IsChecked = false;
            }
            else
            {
                Float_Format_chk.IsChecked = true;
            }

        }

        private void Read_btn_Click(object sender, RoutedEventArgs e)
        {
            short CH_no = 0, StateH = 0;
            float value = 0;


            for (CH_no = 0; CH_no < maxch; CH_no++)
            {
                //if float format is checked
                if (Float_Format_chk.IsChecked == true)
                {
                    pac8017HW.ReadAI(s17h, CH_no, gain, ref value);
                    // For example, 1.5 shows as "01.500".
                    AI_txt[CH_no].Text = string.Format("{0:00.000}", value);
                }
                else
                {
                    pac8017HW.ReadAIHex(s17h, CH_no, gain, ref StateH);
                    // The raw value is a short, so -1 shows as "FFFF".
                    AI_txt[CH_no].Text = string.Format("{0:X4}", StateH);
                }

            }
        }
    }
}
