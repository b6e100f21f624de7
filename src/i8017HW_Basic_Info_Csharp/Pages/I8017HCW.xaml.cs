/*
 * Runs a page for one pac8017HW module. Choosing an entry in slot_cbx initializes the module at
 * that index and shows its jumper mode, firmware version and eight pairs of per-channel values
 * from Ch_mAGainOffset. Read_btn then samples analog inputs from the last selected slot, using the
 * fixed gain field and whichever format checkbox is ticked. The slot and channel count are shared
 * fields, written on selection and read when reading.
 */
using System;
using Windows.UI.Xaml.Controls;
using pac8017HWNet;

namespace i8017HW_Basic_Info_Csharp.Pages {
    public sealed partial class I8017HCW: Page {
        short s17hc = -1;
        short jp = 0;
        /// <summary>
        /// Stays 0 until an initialization succeeds, so Read_btn reads no channel before a slot has
        /// been set up.
        /// </summary>
        short maxch = 0;
        short ver = 0;
        /// <summary>
        /// Passed unchanged to every ReadAI and ReadAIHex call, and no handler changes it.
        /// </summary>
        short gain = 4;

        TextBox[] AI_txt;
        TextBox[] G_txt;
        TextBox[] O_txt;

        public I8017HCW() {
            this.InitializeComponent();
            // These arrays map channel indexes 0 to 7 to the page's text boxes, so only eight
            // channels have places to show values.
            AI_txt = new TextBox[] { C0_txt, C1_txt, C2_txt, C3_txt, C4_txt, C5_txt, C6_txt, C7_txt };
            G_txt = new TextBox[] { G0_txt, G1_txt, G2_txt, G3_txt, G4_txt, G5_txt, G6_txt, G7_txt };
            O_txt = new TextBox[] { O0_txt, O1_txt, O2_txt, O3_txt, O4_txt, O5_txt, O6_txt, O7_txt };
        }

        private void slot_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            short b;
            ushort m = 0;
            short n = 0;

            s17hc = (short)slot_cbx.SelectedIndex;
            // A nonzero result from Init counts as failure and leaves the earlier fields and
            // displays as they were.
            if (pac8017HW.Init(s17hc) == 0) {
                pac8017HW.SingleEndJumper(s17hc, ref jp);
                if(jp == 0) {
                    maxch = 8;
                    Jumper_txt.Text = "Differential";
                }
                else {
                    maxch = 16;
                    Jumper_txt.Text = "Single Ended";
                }
                pac8017HW.FirmwareVersion(s17hc, ref ver);
                // X4 shows the version as four uppercase hex digits, so 0x0205 shows as 0205.
                FW_ver_txt.Text = String.Format("{0:X4}", ver);
                for(b = 0; b < 8; b++) {
                    pac8017HW.Ch_mAGainOffset(s17hc, b, ref m, ref n);
                    G_txt[b].Text = m.ToString();
                    O_txt[b].Text = n.ToString();
                }
                Float_Format_chk.IsChecked = true;
                Status_txt.Text = "Init OK!!";
            }
            else {
                Status_txt.Text = "Init Failed!!";
            }
        }

        private void Float_Format_chk_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e) {
            // Clicking either box sets the other to the opposite state, so after a click exactly
            // one format is selected.
            if (Float_Format_chk.IsChecked.Value) {
                HEX_Format_chk.IsChecked = false;
            }
            else {
                HEX_Format_chk.IsChecked= true;
            }
        }

        private void HEX_Format_chk_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e) {
            if (HEX_Format_chk.IsChecked.Value) {
                Float_Format_chk.IsChecked = false;
            }
            else {
                Float_Format_chk.IsChecked= true;
            }
        }

        private void Read_btn_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e) {
            short b;
            short m = 0;
            float n = 0f;
            
            // Bounded by both maxch and the eight text boxes, so a single-ended module with 16
            // channels still reads only channels 0 to 7.
            for(b=0;b<maxch && b<AI_txt.Length;b++) {
                if (Float_Format_chk.IsChecked.Value == true) {
                    pac8017HW.ReadAI(s17hc, b, gain, ref n);
                    // 00.000 pads to two integer digits and three decimals, so 1.5 shows as
                    // 01.500.
                    AI_txt[b].Text = String.Format("{0:00.000}", n);
                }
                else {
                    pac8017HW.ReadAIHex(s17hc, b,gain, ref m);
                    AI_txt[b].Text = String.Format("{0:X4}", m);
                }
            }
        }
    }
}
