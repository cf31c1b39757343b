using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Forms;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using GroupBox = System.Windows.Controls.GroupBox;
using Image = System.Windows.Controls.Image;
using InlineCollection = System.Windows.Documents.InlineCollection;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Label = System.Windows.Controls.Label;
using ToolTip = System.Windows.Controls.ToolTip;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using DataFormats = System.Windows.DataFormats;
using DragEventArgs = System.Windows.DragEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;
using Orientation = System.Windows.Controls.Orientation;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using Clipboard = System.Windows.Clipboard;
using Canvas = System.Windows.Controls.Canvas;
using Color = System.Windows.Media.Color;
using Application1 = System.Windows.Application;
using BitmapDecoder = System.Windows.Media.Imaging.BitmapDecoder;
using TextBox = System.Windows.Controls.TextBox;
using Keyboard = System.Windows.Input.Keyboard;
using Button = System.Windows.Controls.Button;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using Binding = System.Windows.Data.Binding;
using BindingExpression = System.Windows.Data.BindingExpression;

namespace RemoteAssistant
{
    /// 
    /// Interaction logic for MainWindow.xaml
    /// 
    public partial class MainWindow
    {
        /// <summary>
        /// Set to this window in InitializeComponent, so handlers subscribed through it run for
        /// this same instance.
        /// </summary>
        internal MainWindow MainWindow01;
        /// <summary>
        /// Each field is created as soon as the window object is constructed, so none is null when
        /// InitializeComponent subscribes to it.
        /// </summary>
        internal System.Windows.Controls.MenuItem WinCntxItemShrink = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem WinCntxItemRestore = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem WinCntxItemExpand = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem WinCntxItemMinimize = new System.Windows.Controls.MenuItem();
        internal Label SaveFolderLbl = new Label();
        internal TextBox SaveFolderTbx = new TextBox();
        internal Button SaveFolderBtn = new Button();
        /// <summary>
        /// The Click handler is subscribed rather than Checked/Unchecked, so it runs only on user
        /// clicks. Setting IsChecked from code changes the toggle state without calling it.
        /// </summary>
        internal ToggleButton ConnectBtn = new ToggleButton();
        internal Label ModelNameLbl = new Label();
        internal Label SerialNoLbl = new Label();
        internal Image ConnectStateImg = new Image();
        internal Image BatteryLevelImg = new Image();
        internal Image TempWarningImg = new Image();
        internal Image GPSStatusImg = new Image();
        /// <summary>
        /// Unlike the other toggles, this one is wired through Checked and Unchecked. Setting
        /// IsChecked from code also runs those handlers, so code that sets it must expect the
        /// handler to act.
        /// </summary>
        internal ToggleButton PreviewBtn = new ToggleButton();
        internal ToggleButton MovieModeBtn = new ToggleButton();
        internal Image ExpModeImg = new Image();
        internal Image UserModeImg = new Image();
        internal Image HyperModeImg = new Image();
        internal Image ShiftModeImg = new Image();
        internal Label AdvHypLbl = new Label();
        internal Label LsProgModeLbl = new Label();
        internal Image LsProgModeImg = new Image();
        internal Label LsUserMovieLbl = new Label();
        internal Image LsUserProgModeImg = new Image();
        internal Label AFModeLbl = new Label();
        internal Image AFModeImg = new Image();
        internal Label DriveModeLbl = new Label();
        /// <summary>
        /// Most combo boxes react through DropDownOpened/DropDownClosed, not SelectionChanged.
        /// Changing SelectedItem from code does not run their handlers. DropDownClosed also fires
        /// when the list closes with no new choice.
        /// </summary>
        internal ComboBox DriveModeCbx = new ComboBox();
        internal ComboBoxItem DriveCbxItem_ContH = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_ContM = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_ContL = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmr2s = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmrCont = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmrContHi = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmrContMi = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmrContLo = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmr2secContHi = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmr2secContMi = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_SelfTmr2secContLo = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Remote = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Remote3Sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_RemoteCont = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_RemoteCont_H = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_RemoteCont_M = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_RemoteCont_L = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Remote3secCont_H = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Remote3secCont_M = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Remote3secCont_L = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Bracket = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_BracketSelf = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_BracketSelf2sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_BracketRemote = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_BracketRemote3sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MotionBracket = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MotionBktSelf = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MotionBktSelf2sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MotionBktRemote = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MotionBktRemote3sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_DOFBracket = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_DOFBktSelf = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_DOFBktSelf2sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_DOFBktRemote = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_DOFBktRemote3sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MUp = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MUpSelfTimer = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MUpSelfTimer2sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MUpRemote = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MUpRemote3sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MultiExpCont = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MultiExpSelfTimer = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MultiExpSelfTimer2sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MultiExpRemote = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_MultiExpRemote3sec = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_Int = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_IntMulti = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_IntMovie = new ComboBoxItem();
        internal ComboBoxItem DriveCbxItem_StarStream = new ComboBoxItem();
        internal Label ExModeLbl = new Label();
        internal Image ExModeImg = new Image();
        internal Label WBModeLbl = new Label();
        internal ComboBox WBModeCbx = new ComboBox();
        internal ComboBoxItem WBCbxItemMultiAWB = new ComboBoxItem();
        internal ComboBoxItem WBCbxItemFlash = new ComboBoxItem();
        internal Label LSWBModeLbl = new Label();
        internal ComboBox LSWBModeCbx = new ComboBox();
        internal Label CIModeLbl = new Label();
        internal ComboBox CIModeCbx = new ComboBox();
        internal ComboBoxItem CICbxItemAutoSelect = new ComboBoxItem();
        internal ComboBoxItem CICbxItemVivid = new ComboBoxItem();
        internal ComboBoxItem CICbxItemNatural = new ComboBoxItem();
        internal ComboBoxItem CICbxItemPortrait = new ComboBoxItem();
        internal ComboBoxItem CICbxItemLandscape = new ComboBoxItem();
        internal ComboBoxItem CICbxItemMiyabi = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Satobi = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Gold = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Harubeni = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Katen = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Kyusyu = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Fuyuno = new ComboBoxItem();
        internal ComboBoxItem CICbxItemPoptune = new ComboBoxItem();
        internal ComboBoxItem CICbxItemHonoka = new ComboBoxItem();
        internal ComboBoxItem CICbxItem_Flat = new ComboBoxItem();
        internal ComboBoxItem CICbxItemBleachBypass = new ComboBoxItem();
        internal ComboBoxItem CICbxItemReversalFilm = new ComboBoxItem();
        internal ComboBoxItem CICbxItemMonotone = new ComboBoxItem();
        internal ComboBoxItem CICbxItemCrossprocess = new ComboBoxItem();
        internal ComboBoxItem CICbxItemMonochromeStandard = new ComboBoxItem();
        internal ComboBoxItem CICbxItemMonochromeHard = new ComboBoxItem();
        internal ComboBoxItem CICbxItemMonochromeSoft = new ComboBoxItem();
        internal Label LSCIModeLbl = new Label();
        internal Image LSCIModeImg = new Image();
        internal Button CIDetailsBtn = new Button();
        internal Button WBColorTempBtn = new Button();
        internal Label SD1Lbl = new Label();
        internal Image SD1Img = new Image();
        internal Label SD1FormatLbl = new Label();
        internal Image SD1FmtImg = new Image();
        internal Label SD1MovieLbl = new Label();
        internal Label SD1SizeLbl = new Label();
        internal Image SD1SizeImg = new Image();
        internal Label SD1StarLbl = new Label();
        internal Image SD1StarImg = new Image();
        internal Label SD1RemainLbl = new Label();
        internal Label SD2Lbl = new Label();
        internal Image SD2Img = new Image();
        internal Label InMemoryLbl = new Label();
        internal Image InMemoryImg = new Image();
        internal Label SD2FormatLbl = new Label();
        internal Image SD2FmtImg = new Image();
        internal Label SD2MovieLbl = new Label();
        internal Label SD2SizeLbl = new Label();
        internal Image SD2SizeImg = new Image();
        internal Label SD2StarLbl = new Label();
        internal Image SD2StarImg = new Image();
        internal Label SD2RemainLbl = new Label();
        /// <summary>
        /// Besides the drop-down events, KeyUp is handled here, so a keyboard selection made
        /// without opening the list also reaches a handler.
        /// </summary>
        internal ComboBox ShutterSpeedCbx = new ComboBox();
        internal Border UnchangeableTv = new Border();
        internal Label UnchangeableTvLabel = new Label();
        internal Border ExpTimerDisp = new Border();
        internal StackPanel BulbTimerStp = new StackPanel();
        internal StackPanel BulbTimeUpDnStp = new StackPanel();
        /// <summary>
        /// RepeatButton raises Click repeatedly while held, so its handler can run many times in
        /// one press.
        /// </summary>
        internal System.Windows.Controls.Primitives.RepeatButton BulbTimeUpBtn = new System.Windows.Controls.Primitives.RepeatButton();
        internal System.Windows.Controls.Primitives.RepeatButton BulbTimeDnBtn = new System.Windows.Controls.Primitives.RepeatButton();
        /// <summary>
        /// These three boxes handle MouseDown only. Typing into them runs none of the handlers
        /// wired here.
        /// </summary>
        internal TextBox TbxBulbSec = new TextBox();
        internal TextBox TbxBulbMin = new TextBox();
        internal TextBox TbxBulbHur = new TextBox();
        /// <summary>
        /// Handled like ShutterSpeedCbx, with both drop-down and KeyUp events.
        /// </summary>
        internal ComboBox ApertureCbx = new ComboBox();
        internal Button ApertureKeepBtn = new Button();
        internal Image ApertureKeepBtnImg = new Image();
        internal Border UnchangeableAv = new Border();
        internal Label UnchangeableAvLabel = new Label();
        internal ComboBox SensitivityCbx = new ComboBox();
        internal Label ISOAutoLbl = new Label();
        internal Border UnchangeableSv = new Border();
        internal Label UnchangeableSvLabel = new Label();
        internal Border LsUnchangeableSv = new Border();
        internal Label LsUnchangeableSvLabel = new Label();
        internal ComboBox ExpCmpCbx = new ComboBox();
        internal Border UnchangeableXv = new Border();
        internal Label UnchangeableXvLabel = new Label();
        /// <summary>
        /// The bracket, compensation and sensitivity boxes below follow the drop-down pattern and
        /// ignore selection changes made from code.
        /// </summary>
        internal Button GreenBtn = new Button();
        internal Label ExpBktLvl = new Label();
        internal ComboBox ExpBracketModeCbx = new ComboBox();
        internal ComboBox ExpBracketStepCbx = new ComboBox();
        internal ToggleButton LiveViewBtn = new ToggleButton();
        internal Button AFBtn = new Button();
        /// <summary>
        /// Handles both Click and PreviewMouseUp. PreviewMouseUp tunnels and fires on mouse release
        /// before Click is raised, so the two handlers run in that order for one click.
        /// </summary>
        internal Button ShutterBtn = new Button();
        internal Image StillShutterBtnImg = new Image();
        internal Image MovieShutterBtnImg = new Image();
        internal Image MovieShutterBtnOnRecordingImg = new Image();
        internal Canvas LVCanvas = new Canvas();
        /// <summary>
        /// LiveViewImg, AFAreaBdr and AFAreaRectangle share one MouseLeftButtonDown handler. A
        /// click that lands on the AF area overlay is treated like a click on the image itself.
        /// When the elements are nested, the bubbling event can reach the handler more than once
        /// unless it is marked handled.
        /// </summary>
        internal Image LiveViewImg = new Image();
        internal Canvas LVGrid = new Canvas();
        internal Border AFAreaBdr = new Border();
        internal Border AFAreaRectangle = new Border();
        internal Canvas PostViewPanel = new Canvas();
        internal Image PostViewImg = new Image();
        internal ComboBox FileFormatCbx = new ComboBox();
        internal Image FmtCbiImage_RAW = new Image();
        internal Image FmtCbiImage_RAW_PLUS = new Image();
        internal ComboBoxItem FmtCbi_TIFF = new ComboBoxItem();
        internal Label LblMovieFileFormat = new Label();
        internal Label LblRAWPlusFormat = new Label();
        internal ComboBox FileImageSizeCbx = new ComboBox();
        internal ComboBoxItem CbiImageSizeL = new ComboBoxItem();
        internal ComboBoxItem CbiImageSizeM = new ComboBoxItem();
        internal ComboBoxItem CbiImageSizeS = new ComboBoxItem();
        internal ComboBoxItem CbiImageSizeXS = new ComboBoxItem();
        internal ComboBoxItem CbiImageSize2M = new ComboBoxItem();
        internal ComboBoxItem CbiImageSize1M = new ComboBoxItem();
        internal ComboBoxItem CbiImageSizeVGA = new ComboBoxItem();
        internal ComboBox MoviePixSizeCbx = new ComboBox();
        internal ComboBoxItem CbiPixSize4K = new ComboBoxItem();
        internal ComboBoxItem CbiPixSizeFHD = new ComboBoxItem();
        internal ComboBox FileJpgCmpCbx = new ComboBox();
        internal ComboBox MovieFrameRateCbx = new ComboBox();
        /// <summary>
        /// MouseWheel is handled in addition to the drop-down events. A wheel over the closed box
        /// can change the selection without opening the list.
        /// </summary>
        internal ComboBox SlotSettingCbx = new ComboBox();
        internal ComboBoxItem SlotSequentialCbi = new ComboBoxItem();
        internal Image SlotSequentialCbiImg = new Image();
        internal ComboBoxItem SlotSeparateCbi = new ComboBoxItem();
        internal ComboBox MovieSlotSettingCbx = new ComboBox();
        internal ComboBoxItem MovieSlot1Cbi = new ComboBoxItem();
        internal Image image = new Image();
        internal ComboBoxItem MovieSlot2Cbi = new ComboBoxItem();
        internal Grid GrdCardWriteMode = new Grid();
        /// <summary>
        /// Wired through Click, so only user clicks reach these handlers.
        /// </summary>
        internal CheckBox SD1WritingModeChk = new CheckBox();
        internal CheckBox SD2WritingModeChk = new CheckBox();
        internal Image SD2WMChkLblImg = new Image();
        internal GroupBox GbxTransferFormat = new GroupBox();
        /// <summary>
        /// The acquisition check boxes use Click, so changing IsChecked from code does not run
        /// these handlers.
        /// </summary>
        internal CheckBox RawAcquisitionSw = new CheckBox();
        internal CheckBox JpegAcquisitionSw = new CheckBox();
        internal CheckBox TiffAcquisitionSw = new CheckBox();
        internal GroupBox GbxMovieTransferFormat = new GroupBox();
        internal CheckBox MovieAcquisitionSw = new CheckBox();
        internal ScrollViewer MsgTbSv = new ScrollViewer();
        internal TextBlock MessageTextBlock = new TextBlock();
        internal System.Windows.Controls.TabControl LvControlTab = new System.Windows.Controls.TabControl();
        internal TabItem LvSettingTi = new TabItem();
        internal StackPanel LvAfSwPanel = new StackPanel();
        /// <summary>
        /// This box, the zoom magnification boxes and the rotation and focus-assist boxes use
        /// SelectionChanged. Setting their selection from code runs the handler just as a user
        /// choice does.
        /// </summary>
        internal ComboBox TouchAFSwitchCbx = new ComboBox();
        internal Label LVClickActionLabel = new Label();
        internal StackPanel LvZoomPanel = new StackPanel();
        internal ToggleButton LVZoomSwitchBtn = new ToggleButton();
        internal ComboBox LvZoomMagnificationCbx = new ComboBox();
        internal ComboBoxItem Lvx2xCbi = new ComboBoxItem();
        internal ComboBoxItem Lvz10xCbi = new ComboBoxItem();
        internal ComboBoxItem Lvz12xCbi = new ComboBoxItem();
        internal ComboBoxItem Lvz16xCbi = new ComboBoxItem();
        /// <summary>
        /// This panel and LSFocusFineTunePanel share one MouseWheel handler, so both panels drive
        /// focus the same way.
        /// </summary>
        internal StackPanel FocusFineTunePanel = new StackPanel();
        internal Button FocusDriveFarBtn = new Button();
        internal Button FocusDriveNearBtn = new Button();
        internal StackPanel CamFocusAssistPanel = new StackPanel();
        internal ComboBox CamFocusAssistSettingCbx = new ComboBox();
        internal ComboBoxItem CamFocusAssistExtractCbi = new ComboBoxItem();
        internal TabItem LVSpecialFunctionTi = new TabItem();
        internal StackPanel LvRotationSettingPanel = new StackPanel();
        internal ComboBox LvRotationSettingCbx = new ComboBox();
        internal Label LVRotationSettingLabel = new Label();
        internal TabItem CompositionAdjTi = new TabItem();
        internal GroupBox CompositionAdjGrpBx = new GroupBox();
        /// <summary>
        /// Checked and Unchecked handlers run on programmatic IsChecked changes as well as user
        /// clicks.
        /// </summary>
        internal CheckBox CompositionCtrlChk = new CheckBox();
        internal Image AdjustGuideXImg = new Image();
        internal Label CompositionAdjustX = new Label();
        internal Image AdjustGuideYImg = new Image();
        internal Label CompositionAdjustY = new Label();
        internal Image AdjustGuideRImg = new Image();
        internal Label CompositionAdjustR = new Label();
        internal Button CompositionAdjUpBtn = new Button();
        internal Button CompositionAdjLeftBtn = new Button();
        internal Button CompositionAdjDownBtn = new Button();
        internal Button CompositionAdjRightBtn = new Button();
        internal Button CompositionAdjResetBtn = new Button();
        internal Button CompositionAdjRPlusBtn = new Button();
        internal Button CompositionAdjRMinusBtn = new Button();
        internal TabItem LS_Setting = new TabItem();
        internal GroupBox ZoomGrpBx = new GroupBox();
        internal StackPanel ZoomPanel = new StackPanel();
        /// <summary>
        /// ValueChanged fires on every step while dragging and also when Value is set from code.
        /// </summary>
        internal Slider ZoomSlider = new Slider();
        internal ComboBox FocalLengthCbx = new ComboBox();
        internal StackPanel LSFocusSettingPanel = new StackPanel();
        internal ComboBox LSFocusSettingCbx = new ComboBox();
        internal ComboBoxItem CbiMacro = new ComboBoxItem();
        internal ComboBoxItem CbiMacro1cm = new ComboBoxItem();
        internal ComboBoxItem CbiPanFocus = new ComboBoxItem();
        internal ComboBoxItem CbiFixed = new ComboBoxItem();
        internal Label LSFocusSettingLabel = new Label();
        internal StackPanel LSFocusFineTunePanel = new StackPanel();
        internal Button LSFocusDriveFarBtn = new Button();
        internal Button LSFocusDriveNearBtn = new Button();
        internal StackPanel LsLvZoomPanel = new StackPanel();
        internal ToggleButton LsLVZoomSwitchBtn = new ToggleButton();
        internal ComboBox LsLvZoomMagnificationCbx = new ComboBox();
        /// <summary>
        /// ResizeBtn and the window context menu items are wired separately, to different handlers.
        /// </summary>
        internal Button ResizeBtn = new Button();
        internal Image ResizeBtnImg = new Image();
        internal Button CamShutDwnBtn = new Button();
        internal Button ExitBtn = new Button();
        internal Button VersionBtn = new Button();
        internal Label FileNameLbl = new Label();
        internal Label FileNameInTransfer = new Label();
        internal Image FileTransferringImg = new Image();
        internal Button OptionBtn = new Button();

        /// <summary>
        /// Wires every event handler onto the control fields declared above. It only subscribes
        /// handlers: it never builds a layout or adds any control to the window's content. Each
        /// call adds the handlers again, so calling it twice makes every handler run twice per
        /// event.
        /// </summary>
        public void InitializeComponent()
        {
            MainWindow01 = this;
            MainWindow01.Closing += MainWindow01_Closing;
            MainWindow01.MouseLeftButtonDown += MainWindow01_MouseLeftButtonDown;
            MainWindow01.Loaded += MainWindow01_Loaded;
            MainWindow01.MouseLeftButtonUp += MainWindow01_MouseLeftButtonUp;

            WinCntxItemShrink.Click += MenuItemShrink_Click;
            WinCntxItemRestore.Click += MenuItemRestore_Click;
            WinCntxItemExpand.Click += MenuItemExpand_Click;
            WinCntxItemMinimize.Click += MenuItemMinimize_Click;

            SaveFolderTbx.MouseDoubleClick += SaveFolderTbx_MouseDoubleClick;
            SaveFolderTbx.KeyDown += SaveFolderTbx_KeyDown;
            SaveFolderBtn.Click += SaveFolderBtn_Click;
            ConnectBtn.Click += ConnectBtn_Click;

            PreviewBtn.Checked += PreviewBtn_Checked;
            PreviewBtn.Unchecked += PreviewBtn_Unchecked;
            MovieModeBtn.Click += MovieModeBtn_Click;

            DriveModeCbx.DropDownOpened += DriveModeCbx_DropDownOpened;
            DriveModeCbx.DropDownClosed += DriveModeCbx_DropDownClosed;
            WBModeCbx.DropDownOpened += WBModeCbx_DropDownOpened;
            WBModeCbx.DropDownClosed += WBModeCbx_DropDownClosed;
            LSWBModeCbx.DropDownOpened += LSWBModeCbx_DropDownOpened;
            LSWBModeCbx.DropDownClosed += LSWBModeCbx_DropDownClosed;
            CIModeCbx.DropDownOpened += CIModeCbx_DropDownOpened;
            CIModeCbx.DropDownClosed += CIModeCbx_DropDownClosed;
            CIDetailsBtn.Click += CIDetailsBtn_Click;
            WBColorTempBtn.Click += WBColorTempBtn_Click;

            ShutterSpeedCbx.DropDownClosed += ShutterSpeedCbx_DropDownClosed;
            ShutterSpeedCbx.KeyUp += ShutterSpeedCbx_KeyUp;
            ShutterSpeedCbx.DropDownOpened += ShutterSpeedCbx_DropDownOpened;
            BulbTimeUpBtn.Click += BulbTimeUpBtn_Click;
            BulbTimeDnBtn.Click += BulbtimeDnBtn_Click;
            TbxBulbSec.MouseDown += TbxBulbSec_MouseDown;
            TbxBulbMin.MouseDown += TbxBulbMin_MouseDown;
            TbxBulbHur.MouseDown += TbxBulbHur_MouseDown;
            ApertureCbx.KeyUp += ApertureCbx_KeyUp;
            ApertureCbx.DropDownClosed += ApertureCbx_DropDownClosed;
            ApertureCbx.DropDownOpened += ApertureCbx_DropDownOpened;
            ApertureKeepBtn.Click += ApertureKeepBtn_Click;
            SensitivityCbx.DropDownClosed += SensitivityCbx_DropDownClosed;
            SensitivityCbx.DropDownOpened += SensitivityCbx_DropDownOpened;
            ExpCmpCbx.DropDownOpened += ExpCmpCbx_DropDownOpened;
            ExpCmpCbx.DropDownClosed += ExpCmpCbx_DropDownClosed;
            GreenBtn.Click += GreenBtn_Click;
            ExpBracketModeCbx.DropDownClosed += ExpBracketModeCbx_DropDownClosed;
            ExpBracketModeCbx.DropDownOpened += ExpBracketModeCbx_DropDownOpened;
            ExpBracketStepCbx.DropDownClosed += ExpBracketStepCbx_DropDownClosed;
            ExpBracketStepCbx.DropDownOpened += ExpBracketStepCbx_DropDownOpened;

            LiveViewBtn.Click += LiveViewBtn_Click;
            AFBtn.Click += AFBtn_Click;
            ShutterBtn.Click += ShutterBtn_Click;
            ShutterBtn.PreviewMouseUp += ShutterBtn_PreviewMouseUp;
            LiveViewImg.MouseLeftButtonDown += LiveViewImg_MouseLeftButtonDown;
            AFAreaBdr.MouseLeftButtonDown += LiveViewImg_MouseLeftButtonDown;
            AFAreaRectangle.MouseLeftButtonDown += LiveViewImg_MouseLeftButtonDown;

            FileFormatCbx.DropDownOpened += FileFormatCbx_DropDownOpened;
            FileFormatCbx.DropDownClosed += FileFormatCbx_DropDownClosed;
            FileImageSizeCbx.DropDownOpened += FileImageSizeCbx_DropDownOpened;
            FileImageSizeCbx.DropDownClosed += FileImageSizeCbx_DropDownClosed;
            MoviePixSizeCbx.DropDownOpened += MoviePixSizeCbx_DropDownOpened;
            MoviePixSizeCbx.DropDownClosed += MoviePixSizeCbx_DropDownClosed;
            FileJpgCmpCbx.DropDownOpened += FileJpgCmpCbx_DropDownOpened;
            FileJpgCmpCbx.DropDownClosed += FileJpgCmpCbx_DropDownClosed;
            MovieFrameRateCbx.DropDownOpened += MovieFrameRateCbx_DropDownOpened;
            MovieFrameRateCbx.DropDownClosed += MovieFrameRateCbx_DropDownClosed;
            SlotSettingCbx.DropDownOpened += SlotSettingCbx_DropDownOpened;
            SlotSettingCbx.DropDownClosed += SlotSettingCbx_DropDownClosed;
            SlotSettingCbx.MouseWheel += SlotSettingCbx_MouseWheel;
            MovieSlotSettingCbx.DropDownOpened += MovieSlotSettingCbx_DropDownOpened;
            MovieSlotSettingCbx.DropDownClosed += MovieSlotSettingCbx_DropDownClosed;
            SD1WritingModeChk.Click += SD1WritingModeClicked;
            SD2WritingModeChk.Click += SD2WritingModeClicked;

            RawAcquisitionSw.Click += RawAcquisitionSw_Click;
            JpegAcquisitionSw.Click += JpegAcquisitionSw_Click;
            TiffAcquisitionSw.Click += TiffAcquisitionSw_Click;
            MovieAcquisitionSw.Click += MovieAcquisitionSw_Click;

            TouchAFSwitchCbx.SelectionChanged += TouchAFSwitchCbx_SelectionChanged;
            LVZoomSwitchBtn.Click += LVZoomSwitchBtn_Click;
            LvZoomMagnificationCbx.SelectionChanged += LvZoomMagnificationCbx_SelectionChanged;
            FocusFineTunePanel.MouseWheel += FocusFineTunePanel_MouseWheel;
            FocusDriveFarBtn.Click += FocusDriveFarBtn_Click;
            FocusDriveNearBtn.Click += FocusDriveNearBtn_Click;
            CamFocusAssistSettingCbx.SelectionChanged += CamFocusAssistSettingCbx_SelectionChanged;
            LvRotationSettingCbx.SelectionChanged += LvRotationSettingCbx_SelectionChanged;

            CompositionCtrlChk.Checked += CompositionCtrlChk_Checked;
            CompositionCtrlChk.Unchecked += CompositionCtrlChk_Unchecked;
            CompositionAdjUpBtn.Click += CompositionAdjUpBtn_Click;
            CompositionAdjLeftBtn.Click += CompositionAdjLeftBtn_Click;
            CompositionAdjDownBtn.Click += CompositionAdjDownBtn_Click;
            CompositionAdjRightBtn.Click += CompositionAdjRightBtn_Click;
            CompositionAdjResetBtn.Click += CompositionAdjResetBtn_Click;
            CompositionAdjRPlusBtn.Click += CompositionAdjRPlusBtn_Click;
            CompositionAdjRMinusBtn.Click += CompositionAdjRMinusBtn_Click;

            ZoomSlider.ValueChanged += ZoomSlider_ValueChanged;
            FocalLengthCbx.DropDownOpened += FocalLengthCbx_DropDownOpened;
            FocalLengthCbx.DropDownClosed += FocalLengthCbx_DropDownClosed;
            LSFocusSettingCbx.DropDownOpened += LSFocusSettingCbx_DropDownOpened;
            LSFocusSettingCbx.DropDownClosed += LSFocusSettingCbx_DropDownClosed;
            LSFocusFineTunePanel.MouseWheel += FocusFineTunePanel_MouseWheel;
            LSFocusDriveFarBtn.Click += LSFocusDriveFarBtn_Click;
            LSFocusDriveNearBtn.Click += LSFocusDriveNearBtn_Click;
            LsLVZoomSwitchBtn.Click += LsLVZoomSwitchBtn_Click;
            LsLvZoomMagnificationCbx.SelectionChanged += LsLvZoomMagnificationCbx_SelectionChanged;

            ResizeBtn.Click += ResizeBtn_Click;
            CamShutDwnBtn.Click += CamShutDwnBtn_Click;
            ExitBtn.Click += ExitBtn_Click;
            VersionBtn.Click += VersionBtn_Click;
            OptionBtn.Click += OptionBtn_Click;
        }
    }
}
