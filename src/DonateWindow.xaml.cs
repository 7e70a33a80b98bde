/*
 * Dialog with no logic beyond loading its XAML layout and closing from its button.
 */
using System.Windows;

namespace JCam2
{
    public partial class DonateWindow : Window
    {
        public DonateWindow()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
