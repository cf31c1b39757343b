using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Net.Sockets;
using System.Windows.Shell;
using System.Windows.Media.Animation;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Interop;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Threading;

namespace RemoteAssistant
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // MTPデバイス
        private List<MtpDevice> _mtpDevices = new List<MtpDevice>();


        // カメラモデル名 
        private List<string> _camModelNames = new List<string>();

        // 保存先フォルダ
        private string _saveFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);

        // ライブビューパネルのサイズ比
        double _lvSizeRatio = 1.0;

        // 画像オブジェクト格納リスト
        private List<BitmapImage> ExpModeImages = new List<BitmapImage>();
        private List<BitmapImage> BatteryLevelImages = new List<BitmapImage>();
        private List<BitmapImage> GPSStatusImages = new List<BitmapImage>();
        private List<BitmapImage> ApertureKeepImages = new List<BitmapImage>();
        private List<BitmapImage> AFModeImages = new List<BitmapImage>();
        private List<BitmapImage> DriveModeImages = new List<BitmapImage>();
        private List<BitmapImage> DriveModeNewImages = new List<BitmapImage>();
        private List<BitmapImage> WBModeImages = new List<BitmapImage>();
        private List<BitmapImage> SD1Images = new List<BitmapImage>();
        private List<BitmapImage> SD2Images = new List<BitmapImage>();
        private List<BitmapImage> SD1ImagesNew = new List<BitmapImage>();
        private List<BitmapImage> SD2ImagesNew = new List<BitmapImage>();
        private List<BitmapImage> FormatImages = new List<BitmapImage>();
        private List<BitmapImage> FormatImagesWithDng = new List<BitmapImage>();
        private List<BitmapImage> FormatImagesNew = new List<BitmapImage>();
        private List<BitmapImage> ImageSizeImages = new List<BitmapImage>();
        private List<BitmapImage> MoviePixSizeImages = new List<BitmapImage>();
        private List<BitmapImage> StarImages = new List<BitmapImage>();
        private List<BitmapImage> MovieFrameRateImages = new List<BitmapImage>();
        private List<BitmapImage> WindowResizeBtnImages = new List<BitmapImage>();
        private List<BitmapImage> FileTransferringIndicaterImages = new List<BitmapImage>();
        private List<BitmapImage> AdjustGuideXImages = new List<BitmapImage>();
        private List<BitmapImage> AdjustGuideYImages = new List<BitmapImage>();
        private List<BitmapImage> AdjustGuideRImages = new List<BitmapImage>();
        private List<BitmapImage> MovieExpModeImages = new List<BitmapImage>();
        private List<BitmapImage> LsAfModeImages = new List<BitmapImage>();
        private List<BitmapImage> LsCIModeImages = new List<BitmapImage>();
        private List<BitmapImage> LsExpModeImages = new List<BitmapImage>();
        private List<BitmapImage> LsProgModeImages = new List<BitmapImage>();


        // ボタン状態用
        private bool IsConnected { get; set; }

        // Initialize index Number for Dislpay Property Value
        private int _lastMovieSlotSetting = -1;
        // Count Moviw Rec, to diplay Movie Rec Time.
        private int _movieRecordingTimeCounter = -1;


        // Exposure Status initialize
        private int LastExposureMode = -1;
        /// <summary>
        /// -1 means no value has been shown yet, so the first value read always counts as a change
        /// and gets drawn.
        /// </summary>
        private int LastProgramMode = -1;
        private int LastDriveMode = -1;
        private int LastDriveModeNew = -1;
        private int LastAFMode = -1;
        private int LastLSFocusSetting = -1;
        private int LastWBMode = -1;
        private int LastCIMode = -1;
        private int LastBatteryLevel = -1;
        private int LastLvAfMode = -1;
        private int LastSD1Format = -1;
        private int LastSD2Format = -1;


        // File directory to keep images.
        private System.Windows.Forms.FolderBrowserDialog saveFolderDlg = new System.Windows.Forms.FolderBrowserDialog();

        // Brush list for Live View grid
        List<Brush> LVGridBrushList = new List<Brush>();

        // Grid Scaling factor
        private ScaleTransform gridScaleTransform = new ScaleTransform();

        private int scaleSize = 10;

        // For Live view
        RotateTransform LVPanelRotation = new RotateTransform(0, 0.333333, 0.5);
        RotateTransform LVImageRotation = new RotateTransform(0, 0.5, 0.5);

        // For Post view
        Thickness PostViewMargin = new Thickness(300, 550, 0, 0);
        RotateTransform PostViewPanelRotation = new RotateTransform(0, 0.333333, 0.5);
        RotateTransform PostViewImageRotation = new RotateTransform(0, 0.5, 0.5);

        // Bulb舑娫
        TimeSpan TSBulbTime = Properties.Settings.Default.DefaultBulbTime;
        /// <summary>
        /// The upper limit for the bulb time is 23:59:59, one second short of a full day.
        /// </summary>
        TimeSpan TSBulbTimeLimit = new TimeSpan(23, 59, 59);
        TimeSpan OneSecond = TimeSpan.FromSeconds(1);
        TimeSpan OneMinute = TimeSpan.FromMinutes(1);
        TimeSpan OneHour = TimeSpan.FromHours(1);
        /// <summary>
        /// The bulb time changes by one second per step by default. OneSecond, OneMinute and
        /// OneHour are the alternative step sizes.
        /// </summary>
        TimeSpan TimeStep = TimeSpan.FromSeconds(1);

        Brush HighlightColor = new SolidColorBrush(Colors.Yellow);
        Brush DefaultColor = new SolidColorBrush(System.Windows.SystemColors.ControlLightBrush.Color);

        public MainWindow()
        {
            InitializeComponent();

            // Create window wrapper from the mv.win handle.
            win32handle = new WindowWrapper((new WindowInteropHelper(this)).Handle);

            // Open single sveral process.
            App.ArgsReceived += new App.ArgsReceivedEventHandler((args) =>
            {
                // Arguments handed over from a second launch arrive through this handler. The
                // window is brought to the front first, then the switches are applied the same way
                // as at startup.
                Activate();
                DecodeCommandLineOption(args);
            });

            // Decode CommandLine
            if (App.CmdLineArgs.Length != 0)
            {
                // Startup switches are decoded before the focal length list is built. An "exit"
                // switch therefore closes the window from inside the constructor.
                DecodeCommandLineOption(App.CmdLineArgs);
            }

            // Prapare initial focal length list.
            _ocFocalLength = new ObservableCollection<string>();
            // These are placeholder entries that fill the combo box until real values are
            // available.
            this._ocFocalLength.Add("0mm");
            this._ocFocalLength.Add("10mm");
            // Items must be empty before the DataContext-bound collection is used; WPF throws if
            // Items and ItemsSource are mixed.
            this.FocalLengthCbx.Items.Clear();
            this.FocalLengthCbx.DataContext = this._ocFocalLength;
        }

        /// <summary>
        /// Decode command line option
        /// </summary>
        private void DecodeCommandLineOption(string[] args)
        {

            // Only the first argument is read; any arguments after it are ignored. An empty args
            // array throws here, since this check is outside the try block.
            if (args[0].StartsWith("/") || args[0].StartsWith("-"))
            {
                try
                {
                    // Substring(1, 2) matches any switch that starts with "lr" after the prefix,
                    // so "/lrx" also links the plugin. The "nolr" and "exit" branches are tested
                    // only when this one does not match.
                    if (args[0].Substring(1, 2).ToLower() == "lr")
                    {
                        // This flag records the choice for later use; the device flag below is set
                        // only while connected. The Exit button is hidden while the plugin link is
                        // active.
                        _cmdopIsLinkLrPlugin = true;
                        ExitBtn.Visibility = Visibility.Hidden;
                        if (IsConnected)
                        {
                            _mtpDevice.LrPlginLinkSw = true;
                        }
                    }
                    else if (args[0].Substring(1, 4).ToLower() == "nolr")
                    {
                        _cmdopIsLinkLrPlugin = false;
                        ExitBtn.Visibility = Visibility.Visible;
                        if (IsConnected)
                        {
                            _mtpDevice.LrPlginLinkSw = false;
                        }
                    }
                    else if (args[0].Substring(1, 4).ToLower() == "exit")
                    {
                        // The device is disconnected before the window closes. When not connected,
                        // the window closes directly.
                        if (IsConnected)
                        {
                            DisconnectDevice();
                        }
                        this.Close();
                    }
                }
                catch { }
            }
            return;
        }
    }
}
