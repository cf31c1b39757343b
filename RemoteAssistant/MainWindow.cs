/*
 * Main window of a WPF remote-control client for MTP cameras. It holds the current device, the
 * per-setting image lists, the last-shown camera state, the user-edit flags, and the timers and
 * transforms used by the live view, post view and bulb timer. The constructor builds the window
 * and wires command-line handling. Switches arrive from two places: the arguments this process
 * started with, and arguments later passed in through App.ArgsReceived. Both go through
 * DecodeCommandLineOption, which can toggle the plug-in link mode or close the window.
 */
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
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel;
using RemoteAssistant.MtpDeviceUtility;

namespace RemoteAssistant
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // MTPデバイス
        private List<MtpDevice> _mtpDevices = new List<MtpDevice>();
        // 接続中のデバイス
        private MtpDevice _mtpDevice;

        // PropertyChanged イベントハンドラ
        private PropertyChangedEventHandler _mtpCamLVChanged;
        /// <summary>
        /// Event handlers kept in fields, so the same delegate instance that was added to an event
        /// is still available to be removed from it.
        /// </summary>
        private PropertyChangedEventHandler _mtpCamTransferringFileNameNotified;
        private PropertyChangedEventHandler _mtpCamPostViewChanged;
        private PropertyChangedEventHandler _mtpCamLargePostViewChanged;
        private PropertyChangedEventHandler _mtpCamFileTransferred;
        private PropertyChangedEventHandler _mtpCamConditionChanged;
        private PropertyChangedEventHandler _mtpCamParameterListChanged;
        private PropertyChangedEventHandler _mtpDestinationFolderChanged;
        private PropertyChangedEventHandler _mtpCameraSettingFailed;
        private PropertyChangedEventHandler _bulbTimerTicked;


        // カメラモデル名 
        private List<string> _camModelNames = new List<string>();

        // 保存先フォルダ
        private string _saveFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);

        // ライブビューパネルのサイズ比
        double _lvSizeRatio = 1.0;

        // 画像オブジェクト格納リスト
        private List<BitmapImage> ExpModeImages = new List<BitmapImage>();
        /// <summary>
        /// One list of bitmaps per camera setting or indicator, filled at runtime.
        /// </summary>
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
        /// Camera state last seen by this window; every int starts at -1 and every bool at false
        /// until a value is stored.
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
        private bool LastSD1Activity = false;
        private bool LastSD2Activity = false;
        private bool LastMirrorUpMode = false;
        private bool LastMovieModeFlag = false;
        private bool LastRemoteControlWithLvFlag = false;
        private int LastGPSStatus = -1;
        private int LastColorTemp = -1;
        private int LastSupportImageToneNum = -1;

        // 操作中フラグ（ユーザー操作中はカメラ側の値で上書きしない）
        private bool _IsTvModifing = false;
        /// <summary>
        /// Each flag covers one setting control.
        /// </summary>
        private bool _IsAvModifing = false;
        private bool _IsSvModifing = false;
        private bool _IsXvModifing = false;
        private bool _IsWBModifing = false;
        private bool _IsLSWBModifing = false;
        private bool _IsCIModeModifing = false;
        private bool _IsDriveModeModifing = false;
        private bool _isBktModeModifing = false;
        private bool _isBktStepModifing = false;
        private bool _IsFileFormatChanging = false;
        private bool _IsFileImageSizeChanging = false;
        private bool _IsJpegCmpChanging = false;
        private bool _IsMoviePixSizeChanging = false;
        private bool _IsMovieFrameRateChanging = false;
        private bool _IsSlotSettingChanging = false;
        private bool _IsMovieSlotSettingChanging = false;
        private bool _IsFocalLengthChanging = false;
        private bool _IsLSFocusSettingChanging = false;
        private bool _isCardWriteModeChanging = false;

        // 状態フラグ
        private bool IndependentMirrorUp = false;
        /// <summary>
        /// Window-wide state flags; _mainWindowState stores an AppWindowSizeState value cast to int
        /// and starts at Normal.
        /// </summary>
        private bool IsOperationInhibited = false;
        private bool IsMouseOperating = false;
        private bool SlotSettingCbxImgChengeRequest = false;
        private bool _isInitiateCaptureFromApp = false;
        private bool _isLvZoomCanceled = false;
        private bool _brackettingStarted = false;
        private bool _isAstro3Disp = false;
        private bool _gradNDDisp = false;
        private bool _imageSaveWarningShowed = false;
        private bool _isConnectWaiting = false;
        private bool _isBulb = false;
        private bool _fixefTvValue = false;
        private bool _useAppBulbTimerFlag = false;
        private bool _expStepFlg = false;
        private bool _isMovRec = false;
        private int _mainWindowState = (int)AppWindowSizeState.Normal;

        // 構図補正の方向と量
        private byte cmpAdjDirX = CmpAdjDir.reset;
        private byte cmpAdjDirY = CmpAdjDir.reset;
        private byte cmpAdjDirR = CmpAdjDir.reset;
        private byte cmpAdjX = 0;
        private byte cmpAdjY = 0;
        private byte cmpAdjR = 0;

        // 焦点距離リスト
        private ObservableCollection<string> _ocFocalLength;

        // デコーダ
        private JpegBitmapDecoder jpgLv;
        private JpegBitmapDecoder jpgPostView;

        // ポストビューウインドウ
        private PostViewWindow PVWindow;

        // 保存先ドライブと空き容量（ネットワークドライブの場合）
        private DriveInfo _driveToSave;
        /// <summary>
        /// Byte counts for the save drive; unsigned 64-bit, so they fit multi-terabyte volumes.
        /// </summary>
        private ulong freeBytesAvailable;
        private ulong totalNumberOfBytes;
        private ulong totalNumberOfFreeBytes;

        // アプリ、外部ビューア、DCU5
        private string _appDir;
        /// <summary>
        /// _existOuterViewer, _tempDcu5LinkSw and _isDotNet451Later start false.
        /// _cmdopIsLinkLrPlugin is set or cleared by the lr and nolr switches in
        /// DecodeCommandLineOption.
        /// </summary>
        private string _outerViewerPath;
        private bool _existOuterViewer = false;
        private string _pathOfDcu5;
        private bool _tempDcu5LinkSw = false;
        private bool _cmdopIsLinkLrPlugin = false;
        private bool _isDotNet451Later = false;

        // フォルダ選択ダイアログのオーナー
        private WindowWrapper win32handle;

        // タイマー
        private System.Threading.Timer movieRecordingTimer;
        /// <summary>
        /// System.Threading timers run their callbacks on thread-pool threads, not the WPF
        /// dispatcher thread, so any UI work they trigger must be marshalled back through the
        /// Dispatcher.
        /// </summary>
        private System.Threading.TimerCallback movieRecordingTimerDelegate;
        private System.Threading.Timer ReleaseBtnPressDelayTimer;
        private System.Threading.TimerCallback ReleaseBtnPressDelayDelegate;
        private System.Threading.Timer ExposureTimer;
        private System.Threading.TimerCallback BulbTimerTickDelegate;

        // テストボタン用の回転状態
        private int rotate = -1;

        // デバイス情報（切断検出用）
        private byte[] deviceInfo;


        // File directory to keep images.
        private System.Windows.Forms.FolderBrowserDialog saveFolderDlg = new System.Windows.Forms.FolderBrowserDialog();

        // Brush list for Live View grid
        List<Brush> LVGridBrushList = new List<Brush>();

        // Grid Scaling factor
        private ScaleTransform gridScaleTransform = new ScaleTransform();

        /// <summary>
        /// Starting value paired with gridScaleTransform.
        /// </summary>
        private int scaleSize = 10;

        // For Live view
        RotateTransform LVPanelRotation = new RotateTransform(0, 0.333333, 0.5);
        /// <summary>
        /// Both rotations start at angle 0, so nothing is rotated until Angle is set. The panel
        /// rotation turns around (0.333333, 0.5) and the image rotation around (0.5, 0.5).
        /// </summary>
        RotateTransform LVImageRotation = new RotateTransform(0, 0.5, 0.5);

        // For Post view
        Thickness PostViewMargin = new Thickness(300, 550, 0, 0);
        /// <summary>
        /// The post view starts offset 300 units from the left and 550 from the top, with the same
        /// two rotation centres as the live view.
        /// </summary>
        RotateTransform PostViewPanelRotation = new RotateTransform(0, 0.333333, 0.5);
        RotateTransform PostViewImageRotation = new RotateTransform(0, 0.5, 0.5);

        // Bulb舑娫
        TimeSpan TSBulbTime = Properties.Settings.Default.DefaultBulbTime;
        /// <summary>
        /// The bulb time starts from the saved DefaultBulbTime setting. It is bounded by 23:59:59,
        /// just under one day. The one-second, one-minute and one-hour spans are the step sizes for
        /// the hour, minute and second fields. TimeStep starts at one second, matching
        /// SelectedBulbTimeElement = sec.
        /// </summary>
        TimeSpan TSBulbTimeLimit = new TimeSpan(23, 59, 59);
        TimeSpan OneSecond = TimeSpan.FromSeconds(1);
        TimeSpan OneMinute = TimeSpan.FromMinutes(1);
        TimeSpan OneHour = TimeSpan.FromHours(1);
        TimeSpan TimeStep = TimeSpan.FromSeconds(1);
        // 選択中の時間単位（時・分・秒）
        BulbTimeElement SelectedBulbTimeElement = BulbTimeElement.sec;
        // バルブタイマー動作中
        private bool _isBulbTimerStarted = false;
        // セルフタイマーの待ち秒数
        private int _selfTimerWait = 0;

        /// <summary>
        /// DefaultColor copies the system ControlLight colour once, when the window is built. A
        /// later change to the system theme does not update this brush.
        /// </summary>
        Brush HighlightColor = new SolidColorBrush(Colors.Yellow);
        Brush DefaultColor = new SolidColorBrush(System.Windows.SystemColors.ControlLightBrush.Color);

        /// <summary>
        /// The order of steps matters here. The handle wrapper and the ArgsReceived subscription
        /// are set up before the startup switches are decoded. The focal length list is built last.
        /// </summary>
        public MainWindow()
        {
            // Creates the XAML-declared controls; ExitBtn, FocalLengthCbx and the rest are null
            // until this runs.
            InitializeComponent();

            // Create window wrapper from the mv.win handle.
            win32handle = new WindowWrapper(new WindowInteropHelper(this));

            // Open single sveral process.
            App.ArgsReceived += new App.ArgsReceivedEventHandler((args) =>
            {
                // Brings the running window to the front before it applies the switches it was
                // handed.
                Activate();
                DecodeCommandLineOption(args);
            });

            // Decode CommandLine
            if (App.CmdLineArgs.Length != 0)
            {
                // Startup switches are decoded before the focal length list is built. An "exit"
                // switch closes the window once it has loaded.
                DecodeCommandLineOption(App.CmdLineArgs);
            }

            // Prapare initial focal length list.
            _ocFocalLength = new ObservableCollection<string>();
            // Seed values shown before any device reports its own list.
            this._ocFocalLength.Add("0mm");
            this._ocFocalLength.Add("10mm");
            // Any items already held by the combo box are removed. The list is then supplied
            // through DataContext instead. Because it is an ObservableCollection, later Add or
            // Remove calls raise change notifications for whatever is bound to it.
            this.FocalLengthCbx.Items.Clear();
            this.FocalLengthCbx.DataContext = this._ocFocalLength;
        }

        /// <summary>
        /// Decode command line option
        /// </summary>
        private void DecodeCommandLineOption(string[] args)
        {

            // Only the first argument is read; any further arguments are ignored. A switch may
            // start with either '/' or '-'. Anything else is dropped without any change.
            if (args[0].StartsWith("/") || args[0].StartsWith("-"))
            {
                // Switches are tried in order: lr, nolr, exit. A switch too short for the
                // substring being compared makes Substring throw. For example, "/x" is one
                // character short for Substring(1, 2). The empty catch below swallows that
                // exception, so nothing changes.
                try
                {
                    // Only two characters are compared, case-insensitively. "/LR" and "-lrxyz"
                    // both match. "/nolr" yields "no" here and falls through to the next test.
                    if (args[0].Substring(1, 2).ToLower() == "lr")
                    {
                        // The flag is always stored, but the device itself is updated only while
                        // one is connected. The exit button is hidden in this mode.
                        _cmdopIsLinkLrPlugin = true;
                        ExitBtn.Visibility = Visibility.Hidden;
                        if (IsConnected)
                        {
                            _mtpDevice.LrPlginLinkSw = true;
                        }
                    }
                    else if (args[0].Substring(1, 4).ToLower() == "nolr")
                    {
                        // Reverses the lr switch: the flag is cleared, the exit button is shown
                        // again, and a connected device has its link switch turned off.
                        _cmdopIsLinkLrPlugin = false;
                        ExitBtn.Visibility = Visibility.Visible;
                        if (IsConnected)
                        {
                            _mtpDevice.LrPlginLinkSw = false;
                        }
                    }
                    else if (args[0].Substring(1, 4).ToLower() == "exit")
                    {
                        // Disconnects a connected device before the window closes.
                        if (IsConnected)
                        {
                            DisconnectDevice();
                        }
                        // From the constructor the window is not shown yet, so it closes once it
                        // has loaded.
                        if (IsLoaded)
                        {
                            this.Close();
                        }
                        else
                        {
                            Loaded += (sender, e) => this.Close();
                        }
                    }
                }
                catch { }
            }
            // Every path leaves the method here.
            return;
        }
    }
}
