/*
 * Dialog that shows the running assembly's version and closes from its button.
 */
using System.Reflection;
using System.Windows;

namespace JCam2
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The version prints as dotted numbers, such as 1.2.0.0.
            VersionLabel.Content = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
