using System;
using System.Windows;
using System.Windows.Input;

namespace WFServiceManager
{
    /// <summary>
    /// Interaction logic for WinInfo.xaml
    /// </summary>
    public partial class WinInfo
    {
        public WinInfo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            lbl_Product_Name.Content = Pgc.ProductName;
            // The version comes from AssemblyFileVersionAttribute; if it is missing, only "v. "
            // shows.
            lbl_Product_Version.Content = "v. " + Pgc.ProductVersion;

            txt_Message.Text = "The developer does not assume any liability for the content and technology of this piece of software and it\u2019s impacts. Typing errors and mistakes reserved, no warranty for correctness, completeness or actuality nor the operability on any computing system.\r\n\r\nSample Software Ltd, Jane Doe \r\n\r\n\r\n\r\n\r\n\r\n\r\n" + Pgc.CopyRightsDetail;

        }

        private void cmd_exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void lbl_URL_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(@"http:\\" + "www.vendor.example"));
            // Marking the event handled stops the double-click from bubbling up to parent
            // elements.
            e.Handled = true;
        }
    }
}
