/*
 * Keeps the program settings as strings in public static fields that ReadSettingFromFile fills
 * from a key=value file and WriteSettingToFile writes back. The typed accessors parse those
 * strings on each call, so ReadSettingFromFile must run first, or they parse null and throw.
 * SettingWindow changes the same fields directly and then calls WriteSettingToFile.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace JCam2
{
    /// <summary>
    /// 程式設定，以字串保存，存於執行檔旁的key=value檔案
    /// </summary>
    public static class Setting
    {
        /// <summary>
        /// The path comes from the application base directory, so it does not depend on the current
        /// working directory.
        /// </summary>
        internal static readonly string settingFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.ini");

        public static string cameraWidth;
        public static string cameraHeight;
        public static string cameraFPS;
        public static string screenShotDialogOn;
        public static string screenShotAutoPath;

        #region 數值轉換
        public static int CameraWidth_int()
        {
            // A non-numeric value in a hand-edited file makes this throw a FormatException,
            // because no check runs on read.
            return int.Parse(cameraWidth);
        }

        public static int CameraHeight_int()
        {
            return int.Parse(cameraHeight);
        }

        public static int CameraFPS()
        {
            return int.Parse(cameraFPS);
        }

        public static bool ScreenShotDialogOn()
        {
            // bool.Parse accepts "True" or "False" in any case and throws on any other text.
            return bool.Parse(screenShotDialogOn);
        }

        /// <summary>
        /// 以目前日期時間命名的截圖檔完整路徑
        /// </summary>
        public static string ScreenShotAutoFullPath()
        {
            // The milliseconds in the name keep two screenshots taken within the same second from
            // overwriting each other.
            return Path.Combine(screenShotAutoPath, "JCam2_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
        }
        #endregion

        #region 讀寫設定檔
        /// <summary>
        /// 讀取設定檔，檔案中沒有的項目(首次啟動時全部)使用預設值
        /// </summary>
        public static void ReadSettingFromFile()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(settingFilePath))
            {
                foreach (string line in File.ReadAllLines(settingFilePath))
                {
                    // The line is split only at the first '=', so the value can contain '='. Lines
                    // with no '=' or with an empty key (split 0) are skipped.
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        // Keys are not trimmed, so " cameraWidth" does not match. A repeated key
                        // keeps its last value.
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }

            // Any key that is missing falls back to its default here, and any key that is not
            // known is ignored.
            cameraWidth = ValueOrDefault(values, "cameraWidth", "640");
            cameraHeight = ValueOrDefault(values, "cameraHeight", "480");
            cameraFPS = ValueOrDefault(values, "cameraFPS", "30");
            screenShotDialogOn = ValueOrDefault(values, "screenShotDialogOn", bool.TrueString);
            screenShotAutoPath = ValueOrDefault(values, "screenShotAutoPath", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
        }

        public static void WriteSettingToFile()
        {
            // The whole file is replaced, so lines with keys that are not known do not survive a
            // save.
            File.WriteAllLines(settingFilePath, new string[]
            {
                "cameraWidth=" + cameraWidth,
                "cameraHeight=" + cameraHeight,
                "cameraFPS=" + cameraFPS,
                "screenShotDialogOn=" + screenShotDialogOn,
                "screenShotAutoPath=" + screenShotAutoPath
            });
        }

        private static string ValueOrDefault(Dictionary<string, string> values, string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }
        #endregion
    }
}
