/*
 * Runs a live camera preview window: a background thread reads frames through OpenCV, optionally
 * applies a software brightness and contrast change and one gray, threshold or color-range filter,
 * then posts a copy of each frame to two image controls on the UI thread. UI handlers never touch
 * frames directly; they only update fields such as _grayIsOn or _redMax, which the loop reads on
 * its next pass. They also write camera hardware properties as offsets from values read right
 * after opening. Pausing uses captureThreadStatus together with resumeEvent, and stop or close
 * suspend, restore hardware values, abort and join the thread, then release the camera, in that
 * order. The remaining handlers manage overlays (a generated grid image, a center cross, a circle
 * or square), flips and rotations of the two viewers, a screen color picker and screenshots of the
 * preview area.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System;
using System.Windows;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Threading;
using DirectShowLib;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Media;
using System.ComponentModel;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Windows.Interop;
using Image = System.Drawing.Image;
using Point = OpenCvSharp.Point;
using System.Security.Policy;

namespace JCam2
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Created in CameraRun_Click each time a camera opens; it stays null until then, which
        /// CloseAll checks before aborting.
        /// </summary>
        Thread thread_Capture;
        /// <summary>
        /// Starts unsignaled, so a suspended capture thread blocks in WaitOne until
        /// VideoCaptureResume sets it; VideoCaptureSuspend resets it.
        /// </summary>
        ManualResetEvent resumeEvent = new ManualResetEvent(false);
        /// <summary>
        /// Written on the UI thread and read by the capture loop at the top of every pass: Runing
        /// lets frames flow, Suspend makes the loop wait, and Stop is set after the thread has been
        /// joined.
        /// </summary>
        ThreadStatus captureThreadStatus;
        /// <summary>
        /// One capture object for the window's lifetime; it is opened with a device index in
        /// CameraRun_Click and released on stop and close.
        /// </summary>
        VideoCapture cvCamera = new VideoCapture();
        /// <summary>
        /// Buffer that every Read writes into; the software adjustment is applied to it in place.
        /// </summary>
        Mat videoSource;
        /// <summary>
        /// Points at whichever Mat the current filter produced, possibly videoSource itself, which
        /// is why it is cloned before being handed to the UI thread.
        /// </summary>
        Mat videoDst;
        /// <summary>
        /// Output of Threshold, InRange or the plain gray conversion.
        /// </summary>
        Mat videoTemp;
        /// <summary>
        /// Gray intermediate, used only when a threshold follows the gray conversion.
        /// </summary>
        Mat videoGray;
        WriteableBitmap wb;

        //SourceAdjust
        bool _swAdjustIsOn;
        /// <summary>
        /// Added to every channel value by ConvertTo when software adjustment is on; 0 leaves
        /// pixels unchanged.
        /// </summary>
        double _swBrightness;
        /// <summary>
        /// Multiplier for every channel value; 1.0 together with brightness 0 leaves the frame
        /// unchanged, matching ResetSWSettingButton_Click.
        /// </summary>
        double _swContrast = 1.0;

        //Filter
        bool _grayIsOn;
        /// <summary>
        /// Only consulted when _grayIsOn is set and _cvInRangeIsOn is not.
        /// </summary>
        bool _cvThresholdIsOn;
        /// <summary>
        /// Threshold passes _tMin as the threshold and _tMax as the value written to pixels that
        /// pass.
        /// </summary>
        int _tMin;
        int _tMax = 255;
        /// <summary>
        /// Holds the enum's zero value, Binary in OpenCV, until ThresholdTypeList_SelectionChanged
        /// runs.
        /// </summary>
        ThresholdTypes _tType;

        //BGR
        bool _cvInRangeIsOn;
        /// <summary>
        /// Inclusive per-channel limits for InRange; they are packed into Scalars in blue, green,
        /// red order because frames are stored BGR.
        /// </summary>
        int _redMin;
        int _redMax = 255;
        int _blueMin;
        int _blueMax = 255;
        int _greenMin;
        int _greenMax = 255;

        //GridCV
        Scalar gridCVColor = new Scalar(80, 80, 80, 255);
        /// <summary>
        /// Spacing in pixels between grid lines; it divides the half width in CVGridGenerator, so
        /// it must be at least 1.
        /// </summary>
        int gridPixel = 20;

        /// <summary>
        /// Hardware values read right after opening; they serve as the zero point of the camera
        /// sliders and are written back by ResetCameraSetting.
        /// </summary>
        double defaultHWBrigtness;
        double defaultHWContrast;
        double defaultHWHue;
        double defaultHWSaturation;
        double defaultHWExposure;
        double defaultHWSharpness;

        /// <summary>
        /// Size and frame rate as the device reports them after InitCameraSetting requested the
        /// values from Setting, so they show what actually took effect.
        /// </summary>
        double defaultHWMaxWidth;
        double defaultHWMaxHeight;
        double defaultHWMaxFps;



        /// <summary>
        /// Controls are built first because every later step reads or fills them; InitVideoParam
        /// runs last so the capture fields start out matching the controls' initial states.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            InitCameraList();
            // Hooks window closing so that the capture thread and the camera are shut down along
            // with the window.
            this.Closing += new System.ComponentModel.CancelEventHandler(CloseAll);
            LoadSetting();
            InitVideoParam();
        }

        /// <summary>
        /// Copies the current checkbox and slider states into the fields the capture loop reads,
        /// since those fields are otherwise only updated by the controls' change handlers. Casting
        /// a bool? to bool throws if a checkbox is in its indeterminate state.
        /// </summary>
        public void InitVideoParam()
        {
            ZeroCameraSettingSlider();
            _swAdjustIsOn = (bool)SWAdjustIsOn.IsChecked;
            _swBrightness = CvBrightnessSlider.Value;
            _swContrast = CvContrastSlider.Value;
            _cvInRangeIsOn = (bool)InRangeOn.IsChecked;
            _redMax = (int)RedMaxSlider.Value;
            _redMin = (int)RedMinSlider.Value;
            _greenMax = (int)GreenMaxSlider.Value;
            _greenMin = (int)GreenMinSlider.Value;
            _blueMax = (int)BlueMaxSlider.Value;
            _blueMin = (int)BlueMinSlider.Value;
            _grayIsOn = (bool)GrayOn.IsChecked;
            _tMax = (int)ThresholdMaxSlider.Value;
            _tMin = (int)ThresholdMinSlider.Value;
        }

        #region Event
        private void EventRegister()
        {
        }

        #endregion

        #region LoadSetting
        /// <summary>
        /// Setting is filled from its file here; RunCapture and InitCameraSetting later read the
        /// frame rate and size from it.
        /// </summary>
        public void LoadSetting()
        {
            Setting.ReadSettingFromFile();
        }

        #endregion



        #region RunCapture
        /// <summary>
        /// 影像獲取方法
        /// </summary>
        private void RunCapture()
        {
            // Runs on thread_Capture until it is aborted. Only ThreadAbortException is caught; any
            // other exception leaves the method once the finally block has run.
            try
            {
                // cameraFPS is a string; int.Parse throws on text that is not a whole number.
                int _fps = int.Parse(Setting.cameraFPS);
                // Integer division: at 30 fps, 1000 / 30 = 33, and subtracting 5 gives a 28 ms
                // pause per frame.
                int _waitKeyTime = 1000 / _fps - 5;
                DebugLog.Println("waitKeyTime = " + _waitKeyTime);
            
                // Placeholders; both are replaced on every pass that uses InRange.
                Scalar minColor= new Scalar(0, 0, 0);
                Scalar maxColor = new Scalar(255, 255, 255);

                videoSource = new Mat();//攝像頭讀取
                // One frame is read before the loop; after that videoSource is reused as the
                // destination of every Read.
                cvCamera.Read(videoSource);

                // Allocated once here; OpenCV reallocates an output Mat whenever a call needs a
                // different size or type.
                videoDst = new Mat();//圖像調節
                videoTemp = new Mat();//遮罩
                videoGray = new Mat();//灰階
                // The loop has no exit condition; it ends only when CameraStop_Click or CloseAll
                // aborts the thread.
                while (true)
                {
                    // The flag is checked once per pass, so a pause takes effect after the frame
                    // in progress has been posted. VideoCaptureSuspend resets the event before
                    // setting the flag, so this wait cannot pass straight through.
                    if (captureThreadStatus == ThreadStatus.Suspend)
                    {
                        resumeEvent.WaitOne();//Suspend caller thread's process.
                    }

                    // When Read returns false, the whole body is skipped, including the WaitKey
                    // pause, and the loop tries again.
                    if (cvCamera.Read(videoSource))
                    {

                        #region SourceAdjust
                        //對比與亮度：軟體調整影像
                        if (_swAdjustIsOn)
                        {
                            // ConvertTo computes pixel * contrast + brightness and saturates the
                            // result to 0..255 while keeping the type. With contrast 1.2 and
                            // brightness 10, a value of 100 becomes 130, and 220 becomes 255
                            // instead of 274.
                            videoSource.ConvertTo(videoSource, videoSource.Type(), _swContrast, _swBrightness);
                        }
                        #endregion

                        #region Filter
                        //預設：原色和灰階轉換
                        if (!_grayIsOn && !_cvInRangeIsOn)
                        {
                            // No copy is made here: videoDst shares videoSource's buffer, which
                            // the next Read overwrites.
                            videoDst = videoSource;
                        }
                        // GrayOn_Click and InRangeOn_Click clear each other through the UI, so at
                        // most one of the two filter branches runs.
                        if (_grayIsOn && !_cvInRangeIsOn)
                        {
                            if (_cvThresholdIsOn) //二值化 + 灰階
                            {
                                // Produces a single-channel image, so the shown result is
                                // grayscale in both gray branches.
                                Cv2.CvtColor(videoSource, videoGray, ColorConversionCodes.RGB2GRAY);
                                // Pixels are compared with _tMin and set to _tMax or 0 according
                                // to _tType. With Otsu or Triangle, OpenCV computes the threshold
                                // itself and _tMin is ignored.
                                Cv2.Threshold(videoGray, videoTemp, _tMin, _tMax, _tType);
                                videoDst = videoTemp;
                            }
                            else //灰階
                            {
                                Cv2.CvtColor(videoSource, videoTemp, ColorConversionCodes.RGB2GRAY);
                                videoDst = videoTemp;
                            }
                        }
                        #endregion

                        #region BGR
                        //RGB：設定範圍值以把顏色留下
                        if (!_grayIsOn && _cvInRangeIsOn)
                        {
                            // InRange writes 255 into a single-channel mask wherever all three
                            // channels lie within their limits, and 0 elsewhere. For example, red
                            // 200–255 with green and blue 0–50 keeps only strongly red pixels,
                            // shown as white.
                            maxColor = new Scalar(_blueMax, _greenMax, _redMax);
                            minColor = new Scalar(_blueMin, _greenMin, _redMin);
                            Cv2.InRange(videoSource, minColor, maxColor, videoTemp);
                            videoDst = videoTemp;
                        }

                        #endregion

                        // The posted action owns this clone and disposes it once it has been
                        // converted, so each frame's copy is freed on the UI thread.
                        Mat _frame = videoDst.Clone();//UI執行緒顯示用的複本，不受下一次讀取覆寫
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        new Action(() =>
                        {
                            // Both viewers get the same bitmap; the mirror viewer differs only by
                            // its own transform, opacity and visibility.
                            ImgViewer.Source = _frame.ToWriteableBitmap();
                            ImgViewer_M.Source = ImgViewer.Source;
                            _frame.Dispose();
                        }));
                        // WaitKey serves only as a delay here, pacing the loop to roughly the
                        // configured frame rate.
                        Cv2.WaitKey(_waitKeyTime);
                    }//if

                }//While(true)
            }

            catch (ThreadAbortException ter)
            {
                // An abort from CameraStop_Click or CloseAll lands here; the runtime rethrows
                // ThreadAbortException at the end of the handler, after finally runs.
                Console.WriteLine("Capture stop!" + ter.ToString());
            }
            finally
            {

                //資源釋放&畫面歸零
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() =>
                    {
                        // The queued action cannot run until the stopping UI handler returns. By
                        // then the camera has been released, so the slider reset below finds it
                        // closed and writes nothing to the hardware.
                        ImgViewer.Source = null;
                        ImgViewer_M.Source = null;
                        ZeroCameraSettingSlider();
                    }));
                GC.Collect();
            }
        }
        #endregion

        #region Camera調整區域
        /// <summary>
        /// Requests the configured size and frame rate, then records what the camera reports, since
        /// a device may ignore a Set. It must run after Open succeeds, because the recorded values
        /// become the slider zero points.
        /// </summary>
        private void InitCameraSetting()
        {
            cvCamera.Set(VideoCaptureProperties.FrameWidth, Setting.CameraWidth_int());
            cvCamera.Set(VideoCaptureProperties.FrameHeight, Setting.CameraHeight_int());
            cvCamera.Set(VideoCaptureProperties.Fps, Setting.CameraFPS());
            GetCameraDefaultSetting();
        }

        private void GetCameraDefaultSetting()
        {
            defaultHWBrigtness = cvCamera.Get(VideoCaptureProperties.Brightness);
            defaultHWContrast = cvCamera.Get(VideoCaptureProperties.Contrast);
            defaultHWHue = cvCamera.Get(VideoCaptureProperties.Hue);
            defaultHWSaturation = cvCamera.Get(VideoCaptureProperties.Saturation);
            defaultHWExposure = cvCamera.Get(VideoCaptureProperties.Exposure);
            defaultHWSharpness = cvCamera.Get(VideoCaptureProperties.Sharpness);


            defaultHWMaxWidth = cvCamera.Get(VideoCaptureProperties.FrameWidth);
            defaultHWMaxHeight = cvCamera.Get(VideoCaptureProperties.FrameHeight);
            defaultHWMaxFps = cvCamera.Get(VideoCaptureProperties.Fps);

            // Displays, for example, "1280 * 720 @30.00fps"; the f2 format gives the frame rate
            // two decimals.
            DefaultDimention.Content = defaultHWMaxWidth + " * " + defaultHWMaxHeight + " @" + defaultHWMaxFps.ToString("f2") + "fps";
            DefBValue.Content = defaultHWBrigtness;
            DefCValue.Content = defaultHWContrast;
            DefHValue.Content = defaultHWHue;
            DefSValue.Content = defaultHWSaturation;
            DefEValue.Content = defaultHWExposure;
            DefSPValue.Content = defaultHWSharpness;

            return;
        }

        /// <summary>
        /// 還原部分camera參數
        /// </summary>
        private void ResetCameraSetting()
        {
            // Writes only while a device is open; stop and close call this before the camera is
            // released.
            if (cvCamera.IsOpened())
            {
                cvCamera.Set(VideoCaptureProperties.Brightness, defaultHWBrigtness);
                cvCamera.Set(VideoCaptureProperties.Contrast, defaultHWContrast);
                cvCamera.Set(VideoCaptureProperties.Hue, defaultHWHue);
                cvCamera.Set(VideoCaptureProperties.Saturation, defaultHWSaturation);
                cvCamera.Set(VideoCaptureProperties.Sharpness, defaultHWSharpness);
            }
        }

        /// <summary>
        /// Camera slider values are offsets from the recorded defaults, so zero means the camera's
        /// own value in CameraSettingSlider_ValueChanged.
        /// </summary>
        private void ZeroCameraSettingSlider()
        {
            BrightnessSlider.Value = 0;
            ContrastSlider.Value = 0;
            HUESlider.Value = 0;
            SaturationSlider.Value = 0;
            SharpnessSlider.Value = 0;
        }



        #endregion

        #region Camera偵測及操作
        /// <summary>
        /// 初始化攝像頭列表
        /// </summary>
        private void InitCameraList()
        {
            // Item positions in CameraList follow this array's order, and CameraRun_Click passes
            // the selected position to cvCamera.Open as the device index.
            DsDevice[] _sysCameras = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            if (_sysCameras.Count() > 0)
            {

                //判斷列表內攝影機數量建立對應數量ComboBox物件CameraItem
                ComboBoxItem[] cameraItem = new ComboBoxItem[_sysCameras.Count()];
                for (int i = 0; i < _sysCameras.Count(); i++)
                {
                    cameraItem[i] = new ComboBoxItem();
                    cameraItem[i].Content = _sysCameras[i].Name;
                    // Items are appended, so a re-scan must clear CameraList first, as
                    // CameraListReload_Click does.
                    CameraList.Items.Add(cameraItem[i]);
                }
                // The run and stop buttons are enabled only when at least one device is found.
                CameraRun.IsEnabled = true;
                CameraStop.IsEnabled = true;
                return;
            }
            else
            {
                //攝影機列表為空, 顯示指定
                CameraRun.IsEnabled = false;
                CameraStop.IsEnabled = false;
            }
            return;
        }
        /// <summary>
        /// Ignores the click while a camera is already open, so a second capture thread is not
        /// started.
        /// </summary>
        private void CameraRun_Click(object sender, RoutedEventArgs e)
        {
            if (cvCamera.IsOpened())
            {
                return;
            }

            ZeroCameraSettingSlider();
            // The selected list position is used as the device index; with nothing selected it is
            // -1.
            cvCamera.Open(CameraList.SelectedIndex, VideoCaptureAPIs.ANY);
            if (cvCamera.IsOpened())
            {
                InitCameraSetting();
                // The thread starts only after InitCameraSetting, so its first Read already uses
                // the requested size and rate.
                thread_Capture = new Thread(new ThreadStart(RunCapture));
                thread_Capture.Start();
                captureThreadStatus = ThreadStatus.Runing;
                DebugLog.Println("Video Capture will be run");
            }
        }

        /// <summary>
        /// Order matters: suspend, restore hardware values while the device is still open, abort,
        /// Join so the thread has finished before the capture object is released, then mark Stop.
        /// </summary>
        private void CameraStop_Click(object sender, RoutedEventArgs e)
        {
            if (cvCamera.IsOpened())
            {
                VideoCaptureSuspend();
                ResetCameraSetting();
                thread_Capture.Abort();
                thread_Capture.Join();
                cvCamera.Release();
                captureThreadStatus = ThreadStatus.Stop;
                // Returns the pause button to its running look in case the stop came while paused.
                CameraPause.Content = Application.Current.FindResource("str_pause");
                CameraPause.Background = Application.Current.FindResource("colBrush_normal") as System.Windows.Media.Brush;
                DebugLog.Println("Video Capture stop");
            }
        }
        /// <summary>
        /// In the Stop state a click does nothing.
        /// </summary>
        private void CameraPause_Click(object sender, RoutedEventArgs e)
        {
            switch (captureThreadStatus)
            {
                case ThreadStatus.Runing:
                    VideoCaptureSuspend();
                    CameraPause.Content = Application.Current.FindResource("str_continue");
                    CameraPause.Background = Application.Current.FindResource("colBrush_pause") as System.Windows.Media.Brush;
                    break;
                case ThreadStatus.Suspend:
                    VideoCaptureResume();
                    CameraPause.Content = Application.Current.FindResource("str_pause");
                    CameraPause.Background = Application.Current.FindResource("colBrush_normal") as System.Windows.Media.Brush;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Resetting before setting the flag keeps the capture loop from seeing Suspend while the
        /// event is still signaled.
        /// </summary>
        private void VideoCaptureSuspend()
        {
            resumeEvent.Reset();
            captureThreadStatus = ThreadStatus.Suspend;
            DebugLog.Println("Video Capture pause ");
        }

        /// <summary>
        /// Setting the flag first and then the event releases the thread blocked in WaitOne
        /// straight into a Runing state.
        /// </summary>
        private void VideoCaptureResume()
        {
            captureThreadStatus = ThreadStatus.Runing;
            resumeEvent.Set();
            DebugLog.Println("Video Capture running");
        }
        #endregion

        #region CameraSettingChange

        /// <summary>
        /// Shared handler for the camera sliders, told apart by control name. It sends default plus
        /// slider offset: a default brightness of 128 with the slider at -20 writes 108. Nothing is
        /// sent while no camera is open.
        /// </summary>
        private void CameraSettingSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (cvCamera.IsOpened())
            {
                switch ((sender as Slider).Name)
                {
                    case "BrightnessSlider":
                        cvCamera.Set(VideoCaptureProperties.Brightness, defaultHWBrigtness + BrightnessSlider.Value);
                        break;
                    case "ContrastSlider":
                        cvCamera.Set(VideoCaptureProperties.Contrast, defaultHWContrast + ContrastSlider.Value);
                        break;
                    case "HUESlider":
                        cvCamera.Set(VideoCaptureProperties.Hue, defaultHWHue + HUESlider.Value);
                        break;
                    case "SaturationSlider":
                        cvCamera.Set(VideoCaptureProperties.Saturation, defaultHWSaturation + SaturationSlider.Value);
                        break;
                    case "SharpnessSlider":
                        cvCamera.Set(VideoCaptureProperties.Sharpness, defaultHWSharpness + SharpnessSlider.Value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroing the sliders writes the recorded defaults back through
        /// CameraSettingSlider_ValueChanged.
        /// </summary>
        private void ResetSettingButton_Click(object sender, RoutedEventArgs e)
        {
            ZeroCameraSettingSlider();
        }

        //重置SW調整選項
        private void ResetSWSettingButton_Click(object sender, RoutedEventArgs e)
        {
            // 1 and 0 are the identity values for ConvertTo's scale and offset.
            CvContrastSlider.Value = 1;
            CvBrightnessSlider.Value = 0;
        }

        /// <summary>
        /// Clears first because InitCameraList only appends; then selects the first device if any
        /// were found.
        /// </summary>
        private void CameraListReload_Click(object sender, RoutedEventArgs e)
        {
            CameraList.Items.Clear();
            InitCameraList();
            if (CameraList.Items.Count > 0)
            {
                CameraList.SelectedIndex = 0;
            }
        }

        private void DisplayInfoCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?; the null state falls to the default case and shows the area.
            switch (DisplayInfoOn.IsChecked)
            {
                case true:
                    DeviceInfoArea.Visibility = Visibility.Visible;
                    break;

                case false:
                    DeviceInfoArea.Visibility = Visibility.Collapsed;
                    break;
                default:
                    DeviceInfoArea.Visibility = Visibility.Visible;
                    break;

            }
        }

        private void SWAdjustIsOn_Click(object sender, RoutedEventArgs e)
        {
            // The capture thread picks up this field, and the others set by the handlers below, on
            // its next pass.
            _swAdjustIsOn = (bool)SWAdjustIsOn.IsChecked;
        }

        private void CvBrightnessSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _swBrightness = CvBrightnessSlider.Value;
        }

        private void CvContrastSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _swContrast = CvContrastSlider.Value;
        }

        /// <summary>
        /// Setting IsChecked in code does not raise Click, so the event is raised by hand to run
        /// GrayOn_Click, which clears _grayIsOn too. That handler then sees GrayOn unchecked and
        /// does not call back.
        /// </summary>
        private void InRangeOn_Click(object sender, RoutedEventArgs e)
        {
            _cvInRangeIsOn = (bool)InRangeOn.IsChecked;
            if ((bool)InRangeOn.IsChecked)
            {
                GrayOn.IsChecked = false;
                GrayOn.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent, GrayOn));
            }
        }



        private void RedMaxSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Slider values are truncated to int before they go into the InRange Scalars.
            _redMax = (int)RedMaxSlider.Value;
        }

        private void RedMinSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _redMin = (int)RedMinSlider.Value;
        }

        private void GreenMaxSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _greenMax = (int)GreenMaxSlider.Value;
        }

        private void GreenMinSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _greenMin = (int)GreenMinSlider.Value;
        }

        private void BlueMaxSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _blueMax = (int)BlueMaxSlider.Value;
        }

        private void BlueMinSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _blueMin = (int)BlueMinSlider.Value;
        }

        /// <summary>
        /// Samples only while the picker tool is on and the left button is held. Mouse capture
        /// keeps move events arriving after the pointer leaves the control, so colors anywhere on
        /// the screen can be read.
        /// </summary>
        private void ColorSamplePicker_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Media.Color sampleColor;
            ColorHSV sampleHSV;

            if ((bool)ColorPickerToolOn.IsChecked == false)
            {
                return;
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Mouse.Captured == null)
                {
                    Mouse.Capture(ColorSamplePicker);
                }
                // Converts the pointer position from window coordinates to screen coordinates and
                // reads the pixel color there.
                sampleColor = ColorPicker.PointColor(PointToScreen(e.GetPosition(this)));

                sampleHSV = JColorConverter.ConvertRgbToHsv(sampleColor);

                SampleRedValue.Content = (sampleColor.R).ToString();
                SampleGreenValue.Content = (sampleColor.G).ToString();
                SampleBlueValue.Content = (sampleColor.B).ToString();

                SampleHValue.Content = Math.Round(sampleHSV.H).ToString();
                // S and V are shown multiplied by 100 and rounded, so 0.456 shows as 46; hue is
                // only rounded.
                SampleSValue.Content = Math.Round(sampleHSV.S * 100).ToString();
                SampleVValue.Content = Math.Round(sampleHSV.V * 100).ToString();

                SampleHEXValue.Content = JColorConverter.ConvertRgbToHEXCode(sampleColor);
                ColorSamplePicker.Background = new SolidColorBrush(sampleColor);
            }
            else
            {
                // Releasing capture once the button is up ends sampling.
                Mouse.Capture(null);
            }
        }

        private void ColorPickerToolOn_Click(object sender, RoutedEventArgs e)
        {
            switch (ColorPickerToolOn.IsChecked)
            {
                case true:
                    ColorSamplePicker.IsEnabled = true;
                    break;

                case false:
                    ColorSamplePicker.IsEnabled = false;
                    break;
                default:
                    break;

            }
        }



        /// <summary>
        /// Mirrors InRangeOn_Click: checking gray clears the range filter through that filter's own
        /// Click handler.
        /// </summary>
        private void GrayOn_Click(object sender, RoutedEventArgs e)
        {
            _grayIsOn = (bool)GrayOn.IsChecked;
            if ((bool)GrayOn.IsChecked)
            {
                InRangeOn.IsChecked = false;
                InRangeOn.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent, InRangeOn));
            }
        }


        private void ThresholdOn_Click(object sender, RoutedEventArgs e)
        {
            _cvThresholdIsOn = (bool)ThresholdOn.IsChecked;
        }

        private void ThresholdMaxSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _tMax = (int)ThresholdMaxSlider.Value;
        }

        private void ThresholdMinSlide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _tMin = (int)ThresholdMinSlider.Value;
        }

        /// <summary>
        /// List positions 0 to 4 are cast straight to enum values 0 to 4 (Binary to TozeroInv). The
        /// later entries map to flags whose values differ from their positions: Mask 7, Otsu 8,
        /// Triangle 16. Otsu or Triangle alone combine with Binary, since Binary is 0.
        /// </summary>
        private void ThresholdTypeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            switch (ThresholdTypeList.SelectedIndex)
            {
                case 5:
                    _tType = ThresholdTypes.Mask;
                    break;
                case 6:
                    _tType = ThresholdTypes.Otsu;
                    break;
                case 7:
                    _tType = ThresholdTypes.Triangle;
                    break;
                default:
                    _tType = (ThresholdTypes)ThresholdTypeList.SelectedIndex;
                    break;
            }
        }

        #endregion

        #region ImageAdjust
        /// <summary>
        /// Edits a modifiable clone of the viewer's TransformGroup and assigns it back; Children[0]
        /// is the scale used for flipping. If both direction boxes are checked, the vertical branch
        /// runs last and its values remain.
        /// </summary>
        private void IsVideoFlip_Click(object sender, RoutedEventArgs e)
        {
            TransformGroup transformGroup = (ImgViewer.RenderTransform as TransformGroup).CloneCurrentValue();
            var imgScale = transformGroup.Children[0] as ScaleTransform;


            if ((bool)ImgFlipOn.IsChecked)
            {
                // Turning flip on hides the mirror overlay through its Click handler, so only one
                // of the two modes is active at a time.
                ImgMirrorOverlayOn.IsChecked = false;
                ImgMirrorOverlayOn.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent, ImgMirrorOverlayOn));
                IsFlipH.IsEnabled = true;
                IsFlipV.IsEnabled = true;

                if ((bool)IsFlipH.IsChecked)
                {
                    imgScale.ScaleX = -1;
                    imgScale.ScaleY = 1;
                    ImgViewer.RenderTransform = transformGroup;
                }
                if ((bool)IsFlipV.IsChecked)
                {
                    imgScale.ScaleX = 1;
                    imgScale.ScaleY = -1;
                    ImgViewer.RenderTransform = transformGroup;
                }
            }
            else
            {
                // Turning flip off resets the scale to 1 and disables the direction choices.
                IsFlipH.IsEnabled = false;
                IsFlipV.IsEnabled = false;
                imgScale.ScaleX = 1;
                imgScale.ScaleY = 1;
                ImgViewer.RenderTransform = transformGroup;
            }
        }

        /// <summary>
        /// Shows and flips the mirror viewer, which receives the same frames as ImgViewer, and
        /// turns off main-image flipping through that handler. When turned off, the viewer is only
        /// hidden and keeps its transform.
        /// </summary>
        private void ImgViewerM_IsFlip_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)ImgMirrorOverlayOn.IsChecked)
            {
                ImgFlipOn.IsChecked = false;
                ImgFlipOn.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent, ImgFlipOn));
                ImgViewer_M.Visibility = Visibility.Visible;
                TransformGroup transformGroup = (ImgViewer_M.RenderTransform as TransformGroup).CloneCurrentValue();
                var imgScale = transformGroup.Children[0] as ScaleTransform;

                if ((bool)ImgViewerM_FlipH.IsChecked)
                {
                    imgScale.ScaleX = -1;
                    imgScale.ScaleY = 1;
                    ImgViewer_M.RenderTransform = transformGroup;
                }
                if ((bool)ImgViewerM_FlipV.IsChecked)
                {
                    imgScale.ScaleX = 1;
                    imgScale.ScaleY = -1;
                    ImgViewer_M.RenderTransform = transformGroup;
                }
            }
            else
            {
                ImgViewer_M.Visibility = Visibility.Hidden;
            }
        }



        private void ImgViewerM_Transp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps the slider to an opacity fraction, so a value of 35 gives 0.35.
            ImgViewer_M.Opacity = (sender as Slider).Value / 100.0;
        }

        //Image Rotate
        private void ImgRotateSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //ImgRoateLinkageOn為true時，開啟聯動模式
            if ((bool)ImgRotateLinkageOn.IsChecked)
            {
                // LinkageSyn copies the angle into the mirror slider and LinkageInv copies its
                // negation; the mirror slider's ValueChanged then rotates ImgViewer_M.
                if ((bool)LinkageSyn.IsChecked)
                {
                    ImgMRotateSlider.Value = ImgRotateSlider.Value;
                }
                if ((bool)LinkageInv.IsChecked)
                {
                    ImgMRotateSlider.Value = -ImgRotateSlider.Value;
                }
            }
            RotateImage(ImgViewer, ImgRotateSlider.Value);
        }

        private void ImgMRotateSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RotateImage(ImgViewer_M, ImgMRotateSlider.Value);
        }

        /// <summary>
        /// Children[2] must be the RotateTransform in both viewers' groups; the clone is edited and
        /// reassigned, as in the flip handlers.
        /// </summary>
        private void RotateImage(System.Windows.Controls.Image img, double angle)
        {
            var transform = (img.RenderTransform as TransformGroup).CloneCurrentValue();
            var r = transform.Children[2] as RotateTransform;
            r.Angle = angle;
            img.RenderTransform = transform;
        }

        private void ImgRotateLinkageOn_Click(object sender, RoutedEventArgs e)
        {
            // While linked, the mirror slider is driven only by ImgRotateSlider.
            if ((bool)ImgRotateLinkageOn.IsChecked)
            {
                ImgMRotateSlider.IsEnabled = false;
            }
            else
            {
                ImgMRotateSlider.IsEnabled = true;
            }
        }

        /// <summary>
        /// 同時對兩個影像做重製
        /// </summary>
        private void ResetRotateButton_Click(object sender, RoutedEventArgs e)
        {
            // With linkage on, this first assignment already pushes its value into
            // ImgMRotateSlider.
            ImgRotateSlider.Value = 0;
            ImgMRotateSlider.Value = 0;
        }



        #endregion

        #region ImageOverlay

        private void GridOn_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)GridOn.IsChecked)
            {
                // The grid is regenerated each time it is shown, so it uses the current size and
                // color.
                CVGridGenerator(1, gridPixel, gridCVColor);   //建立Grid影像
                GridViewerCV.Visibility = Visibility.Visible; //打開影像
            }
            else
            {
                GridViewerCV.Visibility = Visibility.Collapsed;
                // Dropping the bitmap reference lets its memory be collected.
                GridImg.Source = null;

                GC.Collect();
            }
        }

        private void GridColor_Click(object sender, RoutedEventArgs e)
        {

            // gridCVColor is a BGRA Scalar: Val0 is blue, Val1 green, Val2 red and Val3 alpha,
            // which is why the red choice sets Val2. Each choice redraws the grid at once, even
            // while it is hidden.
            switch ((sender as System.Windows.Controls.RadioButton).Name)
            {
                case "GridColorBk":
                    gridCVColor.Val0 = 0;
                    gridCVColor.Val1 = 0;
                    gridCVColor.Val2 = 0;
                    gridCVColor.Val3 = 255;
                    CVGridGenerator(1, gridPixel, gridCVColor);
                    break;
                case "GridColorW":
                    gridCVColor.Val0 = 255;
                    gridCVColor.Val1 = 255;
                    gridCVColor.Val2 = 255;
                    gridCVColor.Val3 = 255;
                    CVGridGenerator(1, gridPixel, gridCVColor);
                    break;
                case "GridColorGR":
                    gridCVColor.Val0 = 80;
                    gridCVColor.Val1 = 80;
                    gridCVColor.Val2 = 80;
                    gridCVColor.Val3 = 255;
                    CVGridGenerator(1, gridPixel, gridCVColor);
                    break;
                case "GridColorR":
                    gridCVColor.Val0 = 0;
                    gridCVColor.Val1 = 0;
                    gridCVColor.Val2 = 255;
                    gridCVColor.Val3 = 255;
                    CVGridGenerator(1, gridPixel, gridCVColor);
                    break;
                case "GridColorG":
                    gridCVColor.Val0 = 0;
                    gridCVColor.Val1 = 255;
                    gridCVColor.Val2 = 0;
                    gridCVColor.Val3 = 255;
                    CVGridGenerator(1, gridPixel, gridCVColor);
                    break;
                case "GridColorB":
                    gridCVColor.Val0 = 255;
                    gridCVColor.Val1 = 0;
                    gridCVColor.Val2 = 0;
                    gridCVColor.Val3 = 255;
                    CVGridGenerator(1, gridPixel, gridCVColor);
                    break;
                default:
                    break;
            }
        }

        private void GridSizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Redraws on every change; the value is truncated to whole pixels.
            gridPixel = (int)GridSizeSlider.Value;
            CVGridGenerator(1, gridPixel, gridCVColor);
        }


        private void GridOpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            GridViewerCV.Opacity = GridOpacitySlider.Value / 100.0;
        }

        /// <summary>
        /// Draws on a fixed 1600 by 1600 ARGB canvas: one center line each way, then intervalNumber
        /// lines on each side spaced intervalPixel apart, and shows the result in GridImg. With
        /// spacing 20, 800 / 20 = 40 lines go above the center at y = 780 down to 0, and 40 go
        /// below at y = 819 up to 1599.
        /// </summary>
        private void CVGridGenerator(int lineWidth, int intervalPixel, Scalar cvColor)
        {
            const int imageWidth = 1600;
            const int imageHeight = 1600;
            // A new GDI+ bitmap starts fully transparent, so only the drawn lines cover the
            // preview.
            Bitmap mBitmap = new Bitmap(imageWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Mat frame = mBitmap.ToMat();

            #region 水平線
            int CenterHorizontal = imageHeight / 2;
            int interval = intervalPixel;     //間隔距離
            // Integer division drops a partial last step: spacing 30 gives 26 lines per side, the
            // farthest at y = 20 and y = 1579.
            int intervalNumber = CenterHorizontal / interval;  //間隔次數
            Point hLinePointA_1 = new Point(0, CenterHorizontal);
            Point hLinePointB_1 = new Point(imageWidth, CenterHorizontal);
            Cv2.Line(frame, hLinePointA_1, hLinePointB_1, cvColor, lineWidth, LineTypes.Link4);  //水平中線
            
            
            for (int i = 0; i < intervalNumber; i++)
            {
               
                Point hLinePointA_2 = new Point(0, CenterHorizontal - interval);
                Point hLinePointB_2 = new Point(imageWidth, CenterHorizontal - interval);

                Cv2.Line(frame, hLinePointA_2, hLinePointB_2, cvColor, lineWidth, LineTypes.Link4);
                interval += intervalPixel;
            }
            interval = intervalPixel;

            for (int i = 0; i < intervalNumber; i++)
            {
                // The -1 puts the farthest lower line at 1599, the last row of the image, instead
                // of 1600, which lies just outside it.
                Point hLinePointA_2 = new Point(0, CenterHorizontal + interval - 1);
                Point hLinePointB_2 = new Point(imageWidth, CenterHorizontal + interval - 1);
                Cv2.Line(frame, hLinePointA_2, hLinePointB_2, cvColor, lineWidth, LineTypes.Link4);
                interval += intervalPixel;
            }


            #endregion
            #region 垂直線
            int CenterVertical = imageWidth / 2;
            Point vLinePointA_1 = new Point(CenterVertical, 0);
            Point vLinePointB_1 = new Point(CenterVertical, imageHeight);
            Cv2.Line(frame, vLinePointA_1, vLinePointB_1, cvColor, lineWidth, LineTypes.Link4);
            interval = intervalPixel;

            int intervalNumberVer = imageWidth / 2 / intervalPixel;  //間隔次數
            for (int i = 0; i < intervalNumberVer; i++)
            {

                Point vLinePointA_2 = new Point(CenterVertical - interval, 0);
                // Uses imageWidth as the end y, which equals the height because the canvas is
                // square.
                Point vLinePointB_2 = new Point(CenterVertical - interval, imageWidth);

                Cv2.Line(frame, vLinePointA_2, vLinePointB_2, cvColor, lineWidth, LineTypes.Link4);

                interval += intervalPixel;
            }
            interval = intervalPixel;

            for (int i = 0; i < intervalNumberVer; i++)
            {
                // Same -1 offset as the horizontal lines, keeping the last column at 1599.
                Point vLinePointA_2 = new Point(CenterVertical + interval - 1, 0);
                Point vLinePointB_2 = new Point(CenterVertical + interval - 1, imageWidth);
                Cv2.Line(frame, vLinePointA_2, vLinePointB_2, cvColor, lineWidth, LineTypes.Link4);
                interval += intervalPixel;
            }


            #endregion

            GridImg.Source = frame.ToWriteableBitmap();
        }

        private void CenterCrossOn_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)CenterCrossOn.IsChecked)
            {
                CrossViewer.Visibility = Visibility.Visible;
            }
            else
            {
                CrossViewer.Visibility = Visibility.Hidden;
            }
        }

        private void CenterCrossColor_Click(object sender, RoutedEventArgs e)
        {
            switch ((sender as System.Windows.Controls.RadioButton).Name)
            {
                case "CrossColorBk":
                    // Every choice gives both cross lines one shared brush.
                    CrossLineH.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    CrossLineV.Background = CrossLineH.Background;
                    break;
                case "CrossColorW":
                    CrossLineH.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    CrossLineV.Background = CrossLineH.Background;
                    break;
                case "CrossColorGR":
                    CrossLineH.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(80, 80, 80));
                    CrossLineV.Background = CrossLineH.Background;
                    break;
                case "CrossColorR":
                    CrossLineH.Background = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    CrossLineV.Background = CrossLineH.Background;
                    break;
                case "CrossColorG":
                    CrossLineH.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0));
                    CrossLineV.Background = CrossLineH.Background;
                    break;
                case "CrossColorB":
                    CrossLineH.Background = new SolidColorBrush(System.Windows.Media.Colors.Blue);
                    CrossLineV.Background = CrossLineH.Background;
                    break;
                default:
                    break;
            }
        }

        private void CrossOpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            CrossViewer.Opacity = CrossOpacitySlider.Value / 100.0;
        }

        private void PatternOn_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)PatternOn.IsChecked)
            {
                PatternViewer.Visibility = Visibility.Visible;
                // Shows the circle or the square according to the two radio buttons; if neither is
                // checked, both keep their current visibility.
                if ((bool)PatternCircleOn.IsChecked)
                {
                    PatternRect.Visibility = Visibility.Collapsed;
                    PatternCircle.Visibility = Visibility.Visible;
                }
                if ((bool)PatternRectOn.IsChecked)
                {
                    PatternRect.Visibility = Visibility.Visible;
                    PatternCircle.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                PatternViewer.Visibility = Visibility.Hidden;
            }
        }

        private void PatternColor_Click(object sender, RoutedEventArgs e)
        {
            switch ((sender as System.Windows.Controls.RadioButton).Name)
            {
                case "PatternColorBk":
                    PatternCircle.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    PatternRect.Stroke = PatternCircle.Stroke;
                    break;
                case "PatternColorW":
                    PatternCircle.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
                    PatternRect.Stroke = PatternCircle.Stroke;
                    break;
                case "PatternColorGR":
                    PatternCircle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(80, 80, 80));
                    PatternRect.Stroke = PatternCircle.Stroke;
                    break;
                case "PatternColorR":
                    PatternCircle.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    PatternRect.Stroke = PatternCircle.Stroke;
                    break;
                case "PatternColorG":
                    PatternCircle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0));
                    PatternRect.Stroke = PatternCircle.Stroke;
                    break;
                case "PatternColorB":
                    PatternCircle.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Blue);
                    PatternRect.Stroke = PatternCircle.Stroke;
                    break;
                default:
                    break;
            }
            return;
        }

        private void PatternOpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Uses the same percent-to-fraction mapping as the other opacity sliders: a value of
            // 50 gives 0.5.
            PatternViewer.Opacity = PatternOpacitySlider.Value / 100.0;
        }

        private void PatternSizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Both shapes get equal width and height, so the circle stays round and the rectangle
            // stays square.
            PatternRect.Width = PatternSizeSlider.Value;
            PatternRect.Height = PatternRect.Width;
            PatternCircle.Width = PatternSizeSlider.Value;
            PatternCircle.Height = PatternCircle.Width;
        }
        #endregion

        #region Common
        /** ==========================
        滑鼠滾輪控制Slider
        ==========================**/

        private void MouseWhellSlider(object sender, MouseWheelEventArgs e)
        {
            // Steps one TickFrequency in the wheel's direction and clamps to the slider's range:
            // 95 with step 10 and maximum 100 becomes 100. A zero Delta changes nothing.
            Slider ss = sender as Slider;
            if (e.Delta > 0)
            {
                if (ss.Value + ss.TickFrequency > ss.Maximum)
                {
                    ss.Value = ss.Maximum;
                }
                else
                {
                    ss.Value = ss.Value + ss.TickFrequency;
                }
            }
            if (e.Delta < 0)
            {
                if (ss.Value - ss.TickFrequency < ss.Minimum)
                {
                    ss.Value = ss.Minimum;
                }
                else
                {
                    ss.Value = ss.Value - ss.TickFrequency;
                }
            }
        }

        #endregion

        #region 選單
        private void DonateMenu_Click(object sender, RoutedEventArgs e)
        {
            DonateWindow _donateForm = new DonateWindow();
            // ShowDialog blocks this handler until the dialog closes; the same holds for the other
            // menu windows.
            _donateForm.ShowDialog();
        }

        private void AboutMenu_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow _aboutForm = new AboutWindow();
            _aboutForm.ShowDialog();
        }

        private void SettingMenu_Click(object sender, RoutedEventArgs e)
        {
            SettingWindow _settingForm = new SettingWindow();
            _settingForm.ShowDialog();
        }

        #endregion

        #region 關閉系統
        /// <summary>
        /// 關閉所有視窗及程式的動作
        /// </summary>
        private void CloseAll(object sender, CancelEventArgs e)
        {
            // Follows the same shutdown order as CameraStop_Click. The null check covers a camera
            // that was never started, and aborting a thread that has already ended has no effect.
            VideoCaptureSuspend();
            ResetCameraSetting();
            if (thread_Capture != null)
            {
                thread_Capture.Abort();
                thread_Capture.Join();
            }
            cvCamera.Release();
        }

        private void ExitMenu_Click(object sender, RoutedEventArgs e)
        {
            // Restores the recorded hardware values while the device is still open, then releases
            // it before shutting the application down.
            VideoCaptureSuspend();
            ResetCameraSetting();
            cvCamera.Release();
            System.Windows.Application.Current.Shutdown();
        }
        #endregion

        #region ScreenShot

        private void CaptureButton_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the previous state so that a capture which was paused or stopped is not
            // resumed afterwards.
            ThreadStatus _lastStatus = captureThreadStatus;
            // Suspending holds the loop so the preview stays still while the screen is copied.
            VideoCaptureSuspend();

            var rect = GetAbsolutePlacement(ScreenShotArea, true);
            // PointToScreen already returns device pixels, but ActualWidth and ActualHeight are in
            // 96-DPI units, so only the size is scaled. At 144 DPI the scale is 1.5 and a 400 by
            // 300 area copies 600 by 450 pixels.
            float scale = ScreenInfo.DpiX / 96f;
            DebugLog.Println("Screen Scale : " + scale);
            int w = (int)(rect.Width * scale);
            int h = (int)(rect.Height * scale);
            Bitmap _bitmap = new Bitmap(w, h);
            Graphics g = Graphics.FromImage(_bitmap);
            g.CopyFromScreen( (int)rect.X,(int)rect.Y ,0,0,new System.Drawing.Size(w, h), CopyPixelOperation.SourceCopy);

            // Either asks for a file name and saves nothing on cancel, or saves straight to the
            // configured automatic path and confirms with a message box.
            if (Setting.ScreenShotDialogOn())
            {
                var _saveDialog = new System.Windows.Forms.SaveFileDialog();
                _saveDialog.Filter = "PNG File | *.png";
                if (_saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _bitmap.Save(_saveDialog.FileName, ImageFormat.Png);
                }
            }
            else
            {
                _bitmap.Save(Setting.ScreenShotAutoFullPath(), ImageFormat.Png);
                System.Windows.MessageBox.Show("已保存截图", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // When the previous state was Suspend or Stop, the flag is put back and the event
            // stays reset, so a paused capture stays paused.
            if (_lastStatus == ThreadStatus.Runing)
            {
                VideoCaptureResume();
            }
            else
            {
                captureThreadStatus = _lastStatus;
            }
        }

        // Gets the position of UI in Application.  
        private System.Windows.Rect GetAbsolutePlacement(FrameworkElement ui, bool relativeToScreen = false)
        {
            // Screen position of the element's top-left corner, in device pixels.
            var absolutePos = ui.PointToScreen(new System.Windows.Point(0, 0));
            if (relativeToScreen)
            {
                return new System.Windows.Rect(absolutePos.X, absolutePos.Y, ui.ActualWidth, ui.ActualHeight);
            }
            // Otherwise the position is made relative to the main window's top-left corner, also
            // in device pixels, while the size stays in device-independent units.
            var posMW = System.Windows.Application.Current.MainWindow.PointToScreen(new System.Windows.Point(0, 0));

            absolutePos = new System.Windows.Point(absolutePos.X - posMW.X, absolutePos.Y - posMW.Y);
            return new System.Windows.Rect(absolutePos.X, absolutePos.Y, ui.ActualWidth, ui.ActualHeight);
        }
        #endregion

    }
}
