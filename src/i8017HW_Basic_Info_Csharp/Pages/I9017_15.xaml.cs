/*
 * Initializes an analog input module in the chosen slot through pac8017HWNet.pac8017HW, shows its
 * jumper mode, firmware version and per-range gain and offset, and on Read fills the channel boxes
 * with readings. The fields hold the shared state: s17_15 is the slot passed to every hardware
 * call, gain is the range index used both for the calibration lookup and for reads, and maxch is
 * the channel count set from the jumper mode. Before any successful init or jumper choice, maxch
 * is 0, so Read fills no box.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

// 空白頁項目範本已記錄在 https://go.microsoft.com/fwlink/?LinkId=234238

namespace i8017HW_Basic_Info_Csharp.Pages
{
    /// <summary>
    /// 可以在本身使用或巡覽至框架內部的空白頁面。
    /// </summary>
    public sealed partial class I9017_15 : Page
    {

        /// <summary>
        /// Indexed by channel number in Read_btn_Click; 30 boxes cover the 30-channel mode, and
        /// only the first 15 are written in the 15-channel mode.
        /// </summary>
        TextBox[] AI_txt;
        
        /// <summary>
        /// Starts at -1 and becomes the slot combo box index on each selection, even when Init
        /// fails.
        /// </summary>
        short s17_15 = -1;
        short jp = 0;
        short maxch = 0;
        short ver = 0;
        short gain = 0;
        
        public I9017_15()
        {
            this.InitializeComponent();

            // Order follows channel numbers, so AI_txt[i] shows channel i.
            AI_txt = new TextBox[] { C0_txt, C1_txt, C2_txt, C3_txt, C4_txt, C5_txt, C6_txt, C7_txt, C8_txt, C9_txt,
                                     C10_txt, C11_txt, C12_txt, C13_txt, C14_txt, C15_txt, C16_txt, C17_txt, C18_txt, C19_txt,
                                     C20_txt, C21_txt, C22_txt, C23_txt, C24_txt, C25_txt, C26_txt, C27_txt, C28_txt, C29_txt};
        }

        private void slot_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            s17_15= (short)((Selector)sender).SelectedIndex;

            if (pac8017HWNet.pac8017HW.Init(s17_15) == 0)
            {
                pac8017HWNet.pac8017HW.SingleEndJumper(s17_15, ref jp);
                // A jumper value of 0 gives 15 channels and any other value gives 30. If setting
                // the combo box changes its index, Jumper_cbx_SelectionChanged runs and writes the
                // same mode back to the module.
                if(jp==0)
                {
                    maxch = 15;
                    Jumper_cbx.SelectedIndex = 0;
                }
                else
                {
                    maxch = 30;
                    Jumper_cbx.SelectedIndex = 1;
                }

                pac8017HWNet.pac8017HW.FirmwareVersion(s17_15, ref ver);
                // X4 prints the version as four hex digits; for example, 259 becomes "0103".
                FW_ver_txt.Text =  String.Format("{0:X4}", ver);

                // Changing the index raises Range_cbx_SelectionChanged, so gain and offset are
                // shown for the first range; at index 0 already nothing is raised, so it is called.
                if (Range_cbx.SelectedIndex == 0)
                {
                    // Passing null for the event args works because the handler reads only sender.
                    Range_cbx_SelectionChanged(Range_cbx, null);
                }
                else
                {
                    Range_cbx.SelectedIndex = 0;
                }
                // Read tests only this box, so readings come back as floats after each successful
                // init.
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
            // Index 0 selects 15 channels and index 1 selects 30, the same mapping used after
            // init.
            pac8017HWNet.pac8017HW.Select_SingleEnd_Differential(s17_15, jp);
            if (jp == 0)
            {
                maxch = 15;
            }
            else
            {
                maxch = 30;
            }
        }

        private void Range_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ushort g = 0;
            short o = 0;

            // The range index is also the gain code that ReadAI and ReadAIHex receive, so changing
            // it affects later reads.
            gain = (short)((Selector)sender).SelectedIndex;
            pac8017HWNet.pac8017HW.GainOffset_Info(s17_15, gain, ref g, ref o);

            Gain_txt.Text = g.ToString();
            Offset_txt.Text = o.ToString();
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
                // Unchecking Float checks HEX, so a click never leaves both boxes clear.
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

            // Reads channels 0 to maxch-1 one at a time; with maxch 15, boxes C15 to C29 keep
            // their old text.
            for(i=0;i< maxch; i++)
            {
                if (Float_Format_chk.IsChecked == true)
                {
                    pac8017HWNet.pac8017HW.ReadAI(s17_15, i, gain, ref flo);
                    // The format pads to two integer digits and three decimals; for example, 5.2
                    // becomes "05.200".
                    AI_txt[i].Text = String.Format("{0:00.000}", flo);
                }
                else
                {
                    pac8017HWNet.pac8017HW.ReadAIHex(s17_15, i, gain, ref hex);
                    // A negative raw value prints as its 16-bit two's complement; for example, -1
                    // becomes "FFFF".
                    AI_txt[i].Text = String.Format("{0:X4}", hex);
                }
            }
        }
    }
}
