/*
 * Shows the native i8017HW library's version and build date when the page is built. Whenever the
 * module type in Type_cbx changes, it loads a module-specific page into the grid_rm frame. The
 * Exit button closes the app.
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

namespace i8017HW_Basic_Info_Csharp
{
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();
            // X4 renders the short as four uppercase hex digits, so 0x0103 becomes "0103".
            this.Library_ver_txt.Text = String.Format("{0:X4}", pac8017HWNet.pac8017HW.LibVersion());  // Print Library Version to List.
            this.Library_date_txt.Text = pac8017HWNet.pac8017HW.LibDate();  // Print Library Date to List.
        }

        /// <summary>
        /// Indices 0, 2 and 3 share one page. Any other index, including -1 when nothing is
        /// selected, leaves the frame unchanged.
        /// </summary>
        private void Type_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (this.Type_cbx.SelectedIndex)
            {
                case 0:
                    this.grid_rm.Navigate(typeof(Pages.I8017HW_I8017HDW_I9017));
                    break;
                case 1:
                    this.grid_rm.Navigate(typeof(Pages.I8017HCW));
                    break;
                case 2:
                    this.grid_rm.Navigate(typeof(Pages.I8017HW_I8017HDW_I9017));
                    break;
                case 3:
                    this.grid_rm.Navigate(typeof(Pages.I8017HW_I8017HDW_I9017));
                    break;
                case 4:
                    this.grid_rm.Navigate(typeof(Pages.I9017_15));
                    break;
                case 5:
                    this.grid_rm.Navigate(typeof(Pages.I9017C_15));
                    break;
                default:
                    break;
            }
        }

        private void Exit_btn_Click(object sender, RoutedEventArgs e)
        {
            // This ends the whole application, not just this page.
            Application.Current.Exit();
        }
    }
}
