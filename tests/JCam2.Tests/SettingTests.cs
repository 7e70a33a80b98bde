/*
 * Round-trips the static Setting values through its settings file and checks the defaults when no
 * file exists; both tests share that file and static state.
 */
using System;
using System.IO;
using Xunit;

namespace JCam2.Tests
{
    public class SettingTests
    {
        [Fact]
        public void SavedSettingsComeBackFromTheFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "JCam2=Shots");
            Setting.cameraWidth = "1280";
            Setting.cameraHeight = "720";
            Setting.cameraFPS = "15";
            Setting.screenShotDialogOn = false.ToString();
            Setting.screenShotAutoPath = folder;
            Setting.WriteSettingToFile();

            // Clearing every field makes the asserts depend only on what ReadSettingFromFile
            // loads, not on values left from the writes.
            Setting.cameraWidth = Setting.cameraHeight = Setting.cameraFPS = Setting.screenShotDialogOn = Setting.screenShotAutoPath = null;
            Setting.ReadSettingFromFile();
            // Deleting before asserting means a failing assert doesn't leave the file behind for
            // the other test.
            File.Delete(Setting.settingFilePath);

            Assert.Equal(1280, Setting.CameraWidth_int());
            Assert.Equal(720, Setting.CameraHeight_int());
            Assert.Equal(15, Setting.CameraFPS());
            Assert.False(Setting.ScreenShotDialogOn());
            // The generated path must sit in the saved folder and name a .png file.
            string shot = Setting.ScreenShotAutoFullPath();
            Assert.Equal(folder, Path.GetDirectoryName(shot));
            Assert.EndsWith(".png", shot);
        }

        [Fact]
        public void FirstStartWithoutFileKeepsDefaults()
        {
            // Removing the file simulates a first start; File.Delete doesn't throw when the file
            // is already absent.
            File.Delete(Setting.settingFilePath);

            Setting.ReadSettingFromFile();

            Assert.Equal(640, Setting.CameraWidth_int());
            Assert.Equal(480, Setting.CameraHeight_int());
            Assert.Equal(30, Setting.CameraFPS());
            Assert.True(Setting.ScreenShotDialogOn());
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), Setting.screenShotAutoPath);
        }
    }
}
