using System.Windows;

namespace JCam2
{
    public partial class SettingWindow : Window
    {
        /// <summary>
        /// Calls ScreenShotDialogOn, which parses the stored string, so the settings must already
        /// be read.
        /// </summary>
        public SettingWindow()
        {
            InitializeComponent();
            CameraWidthBox.Text = Setting.cameraWidth;
            CameraHeightBox.Text = Setting.cameraHeight;
            CameraFPSBox.Text = Setting.cameraFPS;
            ScreenShotDialogCheck.IsChecked = Setting.ScreenShotDialogOn();
            ScreenShotPathBox.Text = Setting.screenShotAutoPath;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            using (var _folderDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // The dialog opens at the current path. Cancelling leaves the box unchanged.
                _folderDialog.SelectedPath = ScreenShotPathBox.Text;
                if (_folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ScreenShotPathBox.Text = _folderDialog.SelectedPath;
                }
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            //RunCapture以fps做除數，數值須為正整數
            int width, height, fps;
            // TryParse rejects "12.5". "0" parses but fails the positive check.
            if (!int.TryParse(CameraWidthBox.Text, out width) || !int.TryParse(CameraHeightBox.Text, out height)
                || !int.TryParse(CameraFPSBox.Text, out fps) || width <= 0 || height <= 0 || fps <= 0)
            {
                MessageBox.Show("Width, height and FPS must be positive whole numbers.", "Setting", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Writing back the parsed number normalizes the text, so " 0640 " is stored as "640".
            Setting.cameraWidth = width.ToString();
            Setting.cameraHeight = height.ToString();
            Setting.cameraFPS = fps.ToString();
            Setting.screenShotDialogOn = ScreenShotDialogCheck.IsChecked.ToString();
            // The folder path is stored as typed, without checking that it exists.
            Setting.screenShotAutoPath = ScreenShotPathBox.Text;
            // The file is saved before the window closes, so an exception from the write leaves
            // the window open.
            Setting.WriteSettingToFile();
            Close();
        }
    }
}
