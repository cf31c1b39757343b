/*
 * Builds the main window's whole interface in code. Every control is a field created when the
 * window object is constructed, so each field exists before InitializeComponent runs.
 * InitializeComponent arranges the fields into a tree under a one-cell root grid: a scrolling left
 * column of setting rows, and a right column with the live view canvas above a narrower panel of
 * tabs and folder rows. It fills the fixed combo lists in the order their index-based lookups
 * expect, and attaches every event handler last. Because the handlers are attached last,
 * selections made while building the layout raise no handler calls.
 */
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Forms;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using GroupBox = System.Windows.Controls.GroupBox;
using Image = System.Windows.Controls.Image;
using Label = System.Windows.Controls.Label;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Orientation = System.Windows.Controls.Orientation;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using Canvas = System.Windows.Controls.Canvas;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using Binding = System.Windows.Data.Binding;

namespace RemoteAssistant
{
    /// 
    /// Interaction logic for MainWindow.xaml
    /// 
    public partial class MainWindow
    {
        /// <summary>
        /// Set to this when InitializeComponent starts, and null before that; the window-level
        /// Closing, Loaded and mouse handlers are attached through it.
        /// </summary>
        internal MainWindow MainWindow01;
        /// <summary>
        /// These four items are the only entries of the window's context menu, in the order Shrink,
        /// Restore, Expand, Minimize, and each one's Click goes to its own MenuItem handler.
        /// </summary>
        internal System.Windows.Controls.MenuItem WinCntxItemShrink = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem WinCntxItemRestore = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem WinCntxItemExpand = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem WinCntxItemMinimize = new System.Windows.Controls.MenuItem();
        /// <summary>
        /// The label, a 150-wide box and a Browse button share one row in the lower right panel;
        /// the box reacts to double-click and KeyDown.
        /// </summary>
        internal Label SaveFolderLbl = new Label();
        internal TextBox SaveFolderTbx = new TextBox();
        internal Button SaveFolderBtn = new Button();
        /// <summary>
        /// Though it is a toggle button, only its Click is handled; its caption and the two labels'
        /// start texts come from the resource strings.
        /// </summary>
        internal ToggleButton ConnectBtn = new ToggleButton();
        internal Label ModelNameLbl = new Label();
        internal Label SerialNoLbl = new Label();
        /// <summary>
        /// The four status images sit in the connection row with no source set here, so they take
        /// no room until a source is given.
        /// </summary>
        internal Image ConnectStateImg = new Image();
        internal Image BatteryLevelImg = new Image();
        internal Image TempWarningImg = new Image();
        internal Image GPSStatusImg = new Image();
        /// <summary>
        /// Checked and Unchecked go to separate handlers; the movie button next to it starts
        /// Collapsed, so it takes no room until it is shown.
        /// </summary>
        internal ToggleButton PreviewBtn = new ToggleButton();
        internal ToggleButton MovieModeBtn = new ToggleButton();
        internal Image ExpModeImg = new Image();
        internal Image UserModeImg = new Image();
        internal Image HyperModeImg = new Image();
        internal Image ShiftModeImg = new Image();
        internal Label AdvHypLbl = new Label();
        /// <summary>
        /// This label's content wraps LsProgModeImg with a caption, so collapsing the label also
        /// removes the image.
        /// </summary>
        internal Label LsProgModeLbl = new Label();
        internal Image LsProgModeImg = new Image();
        internal Label LsUserMovieLbl = new Label();
        internal Image LsUserProgModeImg = new Image();
        internal Label AFModeLbl = new Label();
        internal Image AFModeImg = new Image();
        internal Label DriveModeLbl = new Label();
        /// <summary>
        /// Hosted inside DriveModeLbl's content, not directly in the row; it holds 52 items, three
        /// of them unnamed (Single at 0, Self-timer 12s at 4, Multi-exposure at 42).
        /// </summary>
        internal ComboBox DriveModeCbx = new ComboBox();
        /// <summary>
        /// Index follows order of adding: ContH is 1, the remote 3s continuous L item is 21, and
        /// StarStream is the last, 51.
        /// </summary>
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
        /// <summary>
        /// The mirror-up label and image sit in the same row as the AF and drive controls.
        /// </summary>
        internal Label ExModeLbl = new Label();
        internal Image ExModeImg = new Image();
        internal Label WBModeLbl = new Label();
        /// <summary>
        /// 18 items: MultiAWB is at index 1 and Flash at index 10.
        /// </summary>
        internal ComboBox WBModeCbx = new ComboBox();
        internal ComboBoxItem WBCbxItemMultiAWB = new ComboBoxItem();
        internal ComboBoxItem WBCbxItemFlash = new ComboBoxItem();
        internal Label LSWBModeLbl = new Label();
        /// <summary>
        /// Also 18 items, but in another order: Flash is at 8 and Multi auto is last at 17, so an
        /// index from one white balance combo does not select the same mode in the other.
        /// </summary>
        internal ComboBox LSWBModeCbx = new ComboBox();
        internal Label CIModeLbl = new Label();
        /// <summary>
        /// 22 items, all kept as fields: AutoSelect is index 0 and MonochromeSoft index 21. Some
        /// captions differ from the field names, so go by index, not by name.
        /// </summary>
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
        /// <summary>
        /// Shown only through LSCIModeLbl, which wraps it with the "Image" caption.
        /// </summary>
        internal Image LSCIModeImg = new Image();
        internal Button CIDetailsBtn = new Button();
        internal Button WBColorTempBtn = new Button();
        internal Label SD1Lbl = new Label();
        /// <summary>
        /// Each card has one wrapping row of caption and image pairs, ending with its
        /// remaining-count label.
        /// </summary>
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
        /// <summary>
        /// Placed in the SD2 row between SD2Img and the format label, so both storage indicators
        /// share that row.
        /// </summary>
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
        /// Shares a one-cell grid with UnchangeableTv; the Border, added later, is drawn over the
        /// 80-wide combo whenever both are visible.
        /// </summary>
        internal ComboBox ShutterSpeedCbx = new ComboBox();
        internal Border UnchangeableTv = new Border();
        internal Label UnchangeableTvLabel = new Label();
        /// <summary>
        /// Holds the hour, minute and second boxes, followed by the stacked up and down buttons.
        /// </summary>
        internal Border ExpTimerDisp = new Border();
        internal StackPanel BulbTimerStp = new StackPanel();
        internal StackPanel BulbTimeUpDnStp = new StackPanel();
        /// <summary>
        /// A RepeatButton keeps raising Click while held. The down button's handler is
        /// BulbtimeDnBtn_Click, with a lowercase t.
        /// </summary>
        internal System.Windows.Controls.Primitives.RepeatButton BulbTimeUpBtn = new System.Windows.Controls.Primitives.RepeatButton();
        internal System.Windows.Controls.Primitives.RepeatButton BulbTimeDnBtn = new System.Windows.Controls.Primitives.RepeatButton();
        /// <summary>
        /// All three boxes are 24 wide, read-only, not focusable and black, and each has its own
        /// MouseDown handler.
        /// </summary>
        internal TextBox TbxBulbSec = new TextBox();
        internal TextBox TbxBulbMin = new TextBox();
        internal TextBox TbxBulbHur = new TextBox();
        /// <summary>
        /// Same one-cell overlay as the shutter speed. The keep button shows only
        /// ApertureKeepBtnImg and has a minimum width of 24.
        /// </summary>
        internal ComboBox ApertureCbx = new ComboBox();
        internal Button ApertureKeepBtn = new Button();
        internal Image ApertureKeepBtnImg = new Image();
        internal Border UnchangeableAv = new Border();
        internal Label UnchangeableAvLabel = new Label();
        /// <summary>
        /// Two overlays share its cell; LsUnchangeableSv was added last, so it is drawn on top of
        /// both UnchangeableSv and the combo.
        /// </summary>
        internal ComboBox SensitivityCbx = new ComboBox();
        internal Label ISOAutoLbl = new Label();
        internal Border UnchangeableSv = new Border();
        internal Label UnchangeableSvLabel = new Label();
        internal Border LsUnchangeableSv = new Border();
        internal Label LsUnchangeableSvLabel = new Label();
        /// <summary>
        /// Shares its cell with UnchangeableXv; the Green button follows in the same row.
        /// </summary>
        internal ComboBox ExpCmpCbx = new ComboBox();
        internal Border UnchangeableXv = new Border();
        internal Label UnchangeableXvLabel = new Label();
        internal Button GreenBtn = new Button();
        internal Label ExpBktLvl = new Label();
        /// <summary>
        /// Four order items; the step combo, 80 wide, gets no items here.
        /// </summary>
        internal ComboBox ExpBracketModeCbx = new ComboBox();
        internal ComboBox ExpBracketStepCbx = new ComboBox();
        /// <summary>
        /// A toggle whose Click alone is handled, like ConnectBtn.
        /// </summary>
        internal ToggleButton LiveViewBtn = new ToggleButton();
        internal Button AFBtn = new Button();
        /// <summary>
        /// Its content is a one-cell grid of the three shutter images. The recording image starts
        /// Hidden, so it keeps its room. Both Click and PreviewMouseUp are handled.
        /// </summary>
        internal Button ShutterBtn = new Button();
        internal Image StillShutterBtnImg = new Image();
        internal Image MovieShutterBtnImg = new Image();
        internal Image MovieShutterBtnOnRecordingImg = new Image();
        internal Canvas LVCanvas = new Canvas();
        /// <summary>
        /// Sized to the canvas and turned about its own centre. Clicks on it, on AFAreaBdr and on
        /// AFAreaRectangle all reach LiveViewImg_MouseLeftButtonDown, so a click on the AF frame
        /// acts like a click on the picture.
        /// </summary>
        internal Image LiveViewImg = new Image();
        /// <summary>
        /// Same size as the image and added after it, so it is drawn over the picture.
        /// </summary>
        internal Canvas LVGrid = new Canvas();
        /// <summary>
        /// Sized from the Defines AF area constants and added last, so it is drawn above both the
        /// image and the grid; the inner border is 2 px thick.
        /// </summary>
        internal Border AFAreaBdr = new Border();
        internal Border AFAreaRectangle = new Border();
        /// <summary>
        /// Lives in the root grid, not the right column, aligned top-left and added after the
        /// panels, so it is drawn over them.
        /// </summary>
        internal Canvas PostViewPanel = new Canvas();
        internal Image PostViewImg = new Image();
        /// <summary>
        /// Four items: JPEG 0, RAW 1, RAW+ 2 and TIFF 3. The two labels in the same cell are drawn
        /// over it when shown.
        /// </summary>
        internal ComboBox FileFormatCbx = new ComboBox();
        internal Image FmtCbiImage_RAW = new Image();
        internal Image FmtCbiImage_RAW_PLUS = new Image();
        internal ComboBoxItem FmtCbi_TIFF = new ComboBoxItem();
        internal Label LblMovieFileFormat = new Label();
        internal Label LblRAWPlusFormat = new Label();
        /// <summary>
        /// Seven items, from L at 0 to VGA at 6. The movie size combo with 4K and FHD shares its
        /// cell.
        /// </summary>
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
        /// <summary>
        /// Three star items share a cell with the three frame rate items, and both lists start at
        /// the highest value, index 0.
        /// </summary>
        internal ComboBox FileJpgCmpCbx = new ComboBox();
        internal ComboBox MovieFrameRateCbx = new ComboBox();
        /// <summary>
        /// Sequential 0, the unnamed "Save to both" 1 and Separate 2. Mouse wheel turns are handled
        /// too, besides the drop-down events.
        /// </summary>
        internal ComboBox SlotSettingCbx = new ComboBox();
        internal ComboBoxItem SlotSequentialCbi = new ComboBoxItem();
        internal Image SlotSequentialCbiImg = new Image();
        internal ComboBoxItem SlotSeparateCbi = new ComboBoxItem();
        internal ComboBox MovieSlotSettingCbx = new ComboBox();
        internal ComboBoxItem MovieSlot1Cbi = new ComboBoxItem();
        internal Image MovieSlot1CbiImg = new Image();
        internal ComboBoxItem MovieSlot2Cbi = new ComboBoxItem();
        /// <summary>
        /// Two equal columns: SD1 stays in column 0 by default and SD2 is set to column 1.
        /// </summary>
        internal Grid GrdCardWriteMode = new Grid();
        internal CheckBox SD1WritingModeChk = new CheckBox();
        internal CheckBox SD2WritingModeChk = new CheckBox();
        internal Image SD2WMChkLblImg = new Image();
        /// <summary>
        /// Both transfer boxes share one grid cell under the same "Transfer" header; the movie box
        /// is drawn over the still one.
        /// </summary>
        internal GroupBox GbxTransferFormat = new GroupBox();
        internal CheckBox RawAcquisitionSw = new CheckBox();
        internal CheckBox JpegAcquisitionSw = new CheckBox();
        internal CheckBox TiffAcquisitionSw = new CheckBox();
        internal GroupBox GbxMovieTransferFormat = new GroupBox();
        internal CheckBox MovieAcquisitionSw = new CheckBox();
        /// <summary>
        /// 80 high and as wide as the left column, scrolling when the wrapped text grows taller.
        /// </summary>
        internal ScrollViewer MsgTbSv = new ScrollViewer();
        internal TextBlock MessageTextBlock = new TextBlock();
        /// <summary>
        /// Four tabs in this order: Live view, Functions, Composition, Settings.
        /// </summary>
        internal System.Windows.Controls.TabControl LvControlTab = new System.Windows.Controls.TabControl();
        internal TabItem LvSettingTi = new TabItem();
        internal StackPanel LvAfSwPanel = new StackPanel();
        /// <summary>
        /// SelectionChanged fires on every change of selection, including one made from code after
        /// loading.
        /// </summary>
        internal ComboBox TouchAFSwitchCbx = new ComboBox();
        internal Label LVClickActionLabel = new Label();
        internal StackPanel LvZoomPanel = new StackPanel();
        internal ToggleButton LVZoomSwitchBtn = new ToggleButton();
        /// <summary>
        /// Index 0 is selected before its SelectionChanged handler is attached, so that start
        /// selection calls no handler.
        /// </summary>
        internal ComboBox LvZoomMagnificationCbx = new ComboBox();
        internal ComboBoxItem Lvx2xCbi = new ComboBoxItem();
        internal ComboBoxItem Lvz10xCbi = new ComboBoxItem();
        internal ComboBoxItem Lvz12xCbi = new ComboBoxItem();
        internal ComboBoxItem Lvz16xCbi = new ComboBoxItem();
        /// <summary>
        /// Near comes before Far. This panel and LSFocusFineTunePanel send wheel turns to the same
        /// FocusFineTunePanel_MouseWheel handler.
        /// </summary>
        internal StackPanel FocusFineTunePanel = new StackPanel();
        internal Button FocusDriveFarBtn = new Button();
        internal Button FocusDriveNearBtn = new Button();
        internal StackPanel CamFocusAssistPanel = new StackPanel();
        /// <summary>
        /// Three items: off 0, enhance 1, extract 2.
        /// </summary>
        internal ComboBox CamFocusAssistSettingCbx = new ComboBox();
        internal ComboBoxItem CamFocusAssistExtractCbi = new ComboBoxItem();
        internal TabItem LVSpecialFunctionTi = new TabItem();
        internal StackPanel LvRotationSettingPanel = new StackPanel();
        /// <summary>
        /// Five items, from Camera at 0 to Portrait 180° at 4.
        /// </summary>
        internal ComboBox LvRotationSettingCbx = new ComboBox();
        internal Label LVRotationSettingLabel = new Label();
        internal TabItem CompositionAdjTi = new TabItem();
        internal GroupBox CompositionAdjGrpBx = new GroupBox();
        /// <summary>
        /// Checked and Unchecked go to separate handlers.
        /// </summary>
        internal CheckBox CompositionCtrlChk = new CheckBox();
        internal Image AdjustGuideXImg = new Image();
        internal Label CompositionAdjustX = new Label();
        internal Image AdjustGuideYImg = new Image();
        internal Label CompositionAdjustY = new Label();
        internal Image AdjustGuideRImg = new Image();
        internal Label CompositionAdjustR = new Label();
        /// <summary>
        /// Each of the seven buttons has its own Click handler.
        /// </summary>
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
        /// Snapping with tick frequency 1 keeps its value whole. The two-way binding means choosing
        /// item 3 in FocalLengthCbx moves the slider to 3, and dragging moves the selection;
        /// ValueChanged fires either way.
        /// </summary>
        internal Slider ZoomSlider = new Slider();
        /// <summary>
        /// The empty Binding on ItemsSource takes its items from the DataContext the combo
        /// inherits.
        /// </summary>
        internal ComboBox FocalLengthCbx = new ComboBox();
        internal StackPanel LSFocusSettingPanel = new StackPanel();
        /// <summary>
        /// Seven items: AF 0, Macro 1, 1cm macro 2, Pan focus 3, Infinity 4, MF 5, Fixed 6.
        /// </summary>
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
        /// <summary>
        /// Two items, and unlike the other zoom combo, no selection is made at start.
        /// </summary>
        internal ComboBox LsLvZoomMagnificationCbx = new ComboBox();
        /// <summary>
        /// Shows only ResizeBtnImg and has a minimum width of 24; it leads the button row ahead of
        /// Options, Version, Shut down and Exit.
        /// </summary>
        internal Button ResizeBtn = new Button();
        internal Image ResizeBtnImg = new Image();
        internal Button CamShutDwnBtn = new Button();
        internal Button ExitBtn = new Button();
        internal Button VersionBtn = new Button();
        /// <summary>
        /// File caption, transferring file name and transfer image form the last row of the lower
        /// right panel.
        /// </summary>
        internal Label FileNameLbl = new Label();
        internal Label FileNameInTransfer = new Label();
        internal Image FileTransferringImg = new Image();
        internal Button OptionBtn = new Button();

        /// <summary>
        /// Builds the window's layout from the control fields declared above, placing each one
        /// once in the panel tree set as the window's Content (the WinCntx items in its context
        /// menu), then wires every event handler onto them. It is meant to run once: a second
        /// call would try to place the controls again, and would add the handlers again so that
        /// every handler ran twice per event.
        /// </summary>
        public void InitializeComponent()
        {
            MainWindow01 = this;

            // The content of a label that holds its caption and its control: the code shows and
            // hides such a control through its label.
            StackPanel CaptionAndControl(string caption, UIElement control)
            {
                return new StackPanel() { Orientation = Orientation.Horizontal, Children = { new TextBlock() { Text = caption }, control } };
            }

            Width = Defines.DefaultWindowWidth;
            Height = Defines.DefaultWindowHeight;

            WinCntxItemShrink.Header = "Shrink";
            WinCntxItemRestore.Header = "Restore";
            WinCntxItemExpand.Header = "Expand";
            WinCntxItemMinimize.Header = "Minimize";
            ContextMenu = new System.Windows.Controls.ContextMenu();
            ContextMenu.Items.Add(WinCntxItemShrink);
            ContextMenu.Items.Add(WinCntxItemRestore);
            ContextMenu.Items.Add(WinCntxItemExpand);
            ContextMenu.Items.Add(WinCntxItemMinimize);

            // The root grid's one cell holds the panels and, above them, the post view, whose
            // margins RotateLvPanel counts from the client area's top-left corner.
            Grid rootGrid = new Grid();
            Content = rootGrid;
            StackPanel rootPanel = new StackPanel();
            rootPanel.Orientation = Orientation.Horizontal;
            rootGrid.Children.Add(rootPanel);
            ScrollViewer leftSv = new ScrollViewer();
            leftSv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            leftSv.Width = Defines.DefaultMsgTbWidth;
            rootPanel.Children.Add(leftSv);
            StackPanel leftPanel = new StackPanel();
            leftSv.Content = leftPanel;
            StackPanel rightPanel = new StackPanel();
            rootPanel.Children.Add(rightPanel);

            // Connection and status row
            WrapPanel connectRow = new WrapPanel();
            leftPanel.Children.Add(connectRow);
            ConnectBtn.Content = RemoteAssistant.Properties.Resources.BtnConnect;
            ModelNameLbl.Content = RemoteAssistant.Properties.Resources.Model_NoConnect;
            SerialNoLbl.Content = RemoteAssistant.Properties.Resources.Serial_NoConnect;
            connectRow.Children.Add(ConnectBtn);
            connectRow.Children.Add(ModelNameLbl);
            connectRow.Children.Add(SerialNoLbl);
            connectRow.Children.Add(ConnectStateImg);
            connectRow.Children.Add(BatteryLevelImg);
            connectRow.Children.Add(TempWarningImg);
            connectRow.Children.Add(GPSStatusImg);

            // Exposure mode row
            WrapPanel modeRow = new WrapPanel();
            leftPanel.Children.Add(modeRow);
            PreviewBtn.Content = "Preview";
            MovieModeBtn.Content = "Movie";
            MovieModeBtn.Visibility = Visibility.Collapsed;
            AdvHypLbl.Content = "AdvHyP";
            LsProgModeLbl.Content = CaptionAndControl("Program", LsProgModeImg);
            LsUserMovieLbl.Content = "Movie";
            modeRow.Children.Add(PreviewBtn);
            modeRow.Children.Add(MovieModeBtn);
            modeRow.Children.Add(ExpModeImg);
            modeRow.Children.Add(UserModeImg);
            modeRow.Children.Add(HyperModeImg);
            modeRow.Children.Add(ShiftModeImg);
            modeRow.Children.Add(AdvHypLbl);
            modeRow.Children.Add(LsProgModeLbl);
            modeRow.Children.Add(LsUserMovieLbl);
            modeRow.Children.Add(LsUserProgModeImg);

            // AF and drive row
            WrapPanel afDriveRow = new WrapPanel();
            leftPanel.Children.Add(afDriveRow);
            AFModeLbl.Content = "AF";
            DriveModeLbl.Content = CaptionAndControl("Drive", DriveModeCbx);
            ExModeLbl.Content = "Mirror up";
            afDriveRow.Children.Add(AFModeLbl);
            afDriveRow.Children.Add(AFModeImg);
            afDriveRow.Children.Add(DriveModeLbl);
            afDriveRow.Children.Add(ExModeLbl);
            afDriveRow.Children.Add(ExModeImg);
            // Drive mode items in nominal order; DriveModeLUT maps each index to the camera's code.
            DriveModeCbx.Items.Add(new ComboBoxItem() { Content = "Single" });
            DriveCbxItem_ContH.Content = "Continuous H";
            DriveModeCbx.Items.Add(DriveCbxItem_ContH);
            DriveCbxItem_ContM.Content = "Continuous M";
            DriveModeCbx.Items.Add(DriveCbxItem_ContM);
            DriveCbxItem_ContL.Content = "Continuous L";
            DriveModeCbx.Items.Add(DriveCbxItem_ContL);
            DriveModeCbx.Items.Add(new ComboBoxItem() { Content = "Self-timer 12s" });
            DriveCbxItem_SelfTmr2s.Content = "Self-timer 2s";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmr2s);
            DriveCbxItem_SelfTmrCont.Content = "Self-timer continuous";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmrCont);
            DriveCbxItem_SelfTmrContHi.Content = "Self-timer continuous H";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmrContHi);
            DriveCbxItem_SelfTmrContMi.Content = "Self-timer continuous M";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmrContMi);
            DriveCbxItem_SelfTmrContLo.Content = "Self-timer continuous L";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmrContLo);
            DriveCbxItem_SelfTmr2secContHi.Content = "Self-timer 2s continuous H";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmr2secContHi);
            DriveCbxItem_SelfTmr2secContMi.Content = "Self-timer 2s continuous M";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmr2secContMi);
            DriveCbxItem_SelfTmr2secContLo.Content = "Self-timer 2s continuous L";
            DriveModeCbx.Items.Add(DriveCbxItem_SelfTmr2secContLo);
            DriveCbxItem_Remote.Content = "Remote";
            DriveModeCbx.Items.Add(DriveCbxItem_Remote);
            DriveCbxItem_Remote3Sec.Content = "Remote 3s";
            DriveModeCbx.Items.Add(DriveCbxItem_Remote3Sec);
            DriveCbxItem_RemoteCont.Content = "Remote continuous";
            DriveModeCbx.Items.Add(DriveCbxItem_RemoteCont);
            DriveCbxItem_RemoteCont_H.Content = "Remote continuous H";
            DriveModeCbx.Items.Add(DriveCbxItem_RemoteCont_H);
            DriveCbxItem_RemoteCont_M.Content = "Remote continuous M";
            DriveModeCbx.Items.Add(DriveCbxItem_RemoteCont_M);
            DriveCbxItem_RemoteCont_L.Content = "Remote continuous L";
            DriveModeCbx.Items.Add(DriveCbxItem_RemoteCont_L);
            DriveCbxItem_Remote3secCont_H.Content = "Remote 3s continuous H";
            DriveModeCbx.Items.Add(DriveCbxItem_Remote3secCont_H);
            DriveCbxItem_Remote3secCont_M.Content = "Remote 3s continuous M";
            DriveModeCbx.Items.Add(DriveCbxItem_Remote3secCont_M);
            DriveCbxItem_Remote3secCont_L.Content = "Remote 3s continuous L";
            DriveModeCbx.Items.Add(DriveCbxItem_Remote3secCont_L);
            DriveCbxItem_Bracket.Content = "Bracket";
            DriveModeCbx.Items.Add(DriveCbxItem_Bracket);
            DriveCbxItem_BracketSelf.Content = "Bracket self-timer";
            DriveModeCbx.Items.Add(DriveCbxItem_BracketSelf);
            DriveCbxItem_BracketSelf2sec.Content = "Bracket self-timer 2s";
            DriveModeCbx.Items.Add(DriveCbxItem_BracketSelf2sec);
            DriveCbxItem_BracketRemote.Content = "Bracket remote";
            DriveModeCbx.Items.Add(DriveCbxItem_BracketRemote);
            DriveCbxItem_BracketRemote3sec.Content = "Bracket remote 3s";
            DriveModeCbx.Items.Add(DriveCbxItem_BracketRemote3sec);
            DriveCbxItem_MotionBracket.Content = "Motion bracket";
            DriveModeCbx.Items.Add(DriveCbxItem_MotionBracket);
            DriveCbxItem_MotionBktSelf.Content = "Motion bracket self-timer";
            DriveModeCbx.Items.Add(DriveCbxItem_MotionBktSelf);
            DriveCbxItem_MotionBktSelf2sec.Content = "Motion bracket self-timer 2s";
            DriveModeCbx.Items.Add(DriveCbxItem_MotionBktSelf2sec);
            DriveCbxItem_MotionBktRemote.Content = "Motion bracket remote";
            DriveModeCbx.Items.Add(DriveCbxItem_MotionBktRemote);
            DriveCbxItem_MotionBktRemote3sec.Content = "Motion bracket remote 3s";
            DriveModeCbx.Items.Add(DriveCbxItem_MotionBktRemote3sec);
            DriveCbxItem_DOFBracket.Content = "DOF bracket";
            DriveModeCbx.Items.Add(DriveCbxItem_DOFBracket);
            DriveCbxItem_DOFBktSelf.Content = "DOF bracket self-timer";
            DriveModeCbx.Items.Add(DriveCbxItem_DOFBktSelf);
            DriveCbxItem_DOFBktSelf2sec.Content = "DOF bracket self-timer 2s";
            DriveModeCbx.Items.Add(DriveCbxItem_DOFBktSelf2sec);
            DriveCbxItem_DOFBktRemote.Content = "DOF bracket remote";
            DriveModeCbx.Items.Add(DriveCbxItem_DOFBktRemote);
            DriveCbxItem_DOFBktRemote3sec.Content = "DOF bracket remote 3s";
            DriveModeCbx.Items.Add(DriveCbxItem_DOFBktRemote3sec);
            DriveCbxItem_MUp.Content = "Mirror up";
            DriveModeCbx.Items.Add(DriveCbxItem_MUp);
            DriveCbxItem_MUpSelfTimer.Content = "Mirror up self-timer";
            DriveModeCbx.Items.Add(DriveCbxItem_MUpSelfTimer);
            DriveCbxItem_MUpSelfTimer2sec.Content = "Mirror up self-timer 2s";
            DriveModeCbx.Items.Add(DriveCbxItem_MUpSelfTimer2sec);
            DriveCbxItem_MUpRemote.Content = "Mirror up remote";
            DriveModeCbx.Items.Add(DriveCbxItem_MUpRemote);
            DriveCbxItem_MUpRemote3sec.Content = "Mirror up remote 3s";
            DriveModeCbx.Items.Add(DriveCbxItem_MUpRemote3sec);
            DriveModeCbx.Items.Add(new ComboBoxItem() { Content = "Multi-exposure" });
            DriveCbxItem_MultiExpCont.Content = "Multi-exposure continuous";
            DriveModeCbx.Items.Add(DriveCbxItem_MultiExpCont);
            DriveCbxItem_MultiExpSelfTimer.Content = "Multi-exposure self-timer";
            DriveModeCbx.Items.Add(DriveCbxItem_MultiExpSelfTimer);
            DriveCbxItem_MultiExpSelfTimer2sec.Content = "Multi-exposure self-timer 2s";
            DriveModeCbx.Items.Add(DriveCbxItem_MultiExpSelfTimer2sec);
            DriveCbxItem_MultiExpRemote.Content = "Multi-exposure remote";
            DriveModeCbx.Items.Add(DriveCbxItem_MultiExpRemote);
            DriveCbxItem_MultiExpRemote3sec.Content = "Multi-exposure remote 3s";
            DriveModeCbx.Items.Add(DriveCbxItem_MultiExpRemote3sec);
            DriveCbxItem_Int.Content = "Interval";
            DriveModeCbx.Items.Add(DriveCbxItem_Int);
            DriveCbxItem_IntMulti.Content = "Interval composite";
            DriveModeCbx.Items.Add(DriveCbxItem_IntMulti);
            DriveCbxItem_IntMovie.Content = "Interval movie";
            DriveModeCbx.Items.Add(DriveCbxItem_IntMovie);
            DriveCbxItem_StarStream.Content = "Star stream";
            DriveModeCbx.Items.Add(DriveCbxItem_StarStream);

            // White balance row
            WrapPanel wbRow = new WrapPanel();
            leftPanel.Children.Add(wbRow);
            WBModeLbl.Content = CaptionAndControl("WB", WBModeCbx);
            LSWBModeLbl.Content = CaptionAndControl("WB", LSWBModeCbx);
            WBColorTempBtn.Content = "K";
            wbRow.Children.Add(WBModeLbl);
            wbRow.Children.Add(LSWBModeLbl);
            wbRow.Children.Add(WBColorTempBtn);
            // White balance items in nominal order; WBModeLUT maps each index to the camera's code.
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Auto" });
            WBCbxItemMultiAWB.Content = "Multi auto";
            WBModeCbx.Items.Add(WBCbxItemMultiAWB);
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Daylight" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Shade" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Cloudy" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent D" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent N" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent W" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent L" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Tungsten" });
            WBCbxItemFlash.Content = "Flash";
            WBModeCbx.Items.Add(WBCbxItemFlash);
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "CTE" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Manual 1" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Manual 2" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Manual 3" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Color temperature 1" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Color temperature 2" });
            WBModeCbx.Items.Add(new ComboBoxItem() { Content = "Color temperature 3" });
            // LS white balance items: the index is the camera's white balance code (WhiteBalanceMode).
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Auto" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Daylight" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Shade" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Cloudy" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent D" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent N" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent W" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Tungsten" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Flash" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Manual 1" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Manual 2" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Manual 3" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Color temperature 1" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Color temperature 2" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Color temperature 3" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Fluorescent L" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "CTE" });
            LSWBModeCbx.Items.Add(new ComboBoxItem() { Content = "Multi auto" });

            // Custom image row
            WrapPanel ciRow = new WrapPanel();
            leftPanel.Children.Add(ciRow);
            CIModeLbl.Content = CaptionAndControl("Image", CIModeCbx);
            LSCIModeLbl.Content = CaptionAndControl("Image", LSCIModeImg);
            CIDetailsBtn.Content = "Details";
            ciRow.Children.Add(CIModeLbl);
            ciRow.Children.Add(LSCIModeLbl);
            ciRow.Children.Add(CIDetailsBtn);
            // Custom image items in nominal order; CIModeLUT maps each index to the camera's code.
            CICbxItemAutoSelect.Content = "Auto select";
            CIModeCbx.Items.Add(CICbxItemAutoSelect);
            CICbxItemVivid.Content = "Bright";
            CIModeCbx.Items.Add(CICbxItemVivid);
            CICbxItemNatural.Content = "Natural";
            CIModeCbx.Items.Add(CICbxItemNatural);
            CICbxItemPortrait.Content = "Portrait";
            CIModeCbx.Items.Add(CICbxItemPortrait);
            CICbxItemLandscape.Content = "Landscape";
            CIModeCbx.Items.Add(CICbxItemLandscape);
            CICbxItemMiyabi.Content = "Vibrant";
            CIModeCbx.Items.Add(CICbxItemMiyabi);
            CICbxItem_Satobi.Content = "Satobi";
            CIModeCbx.Items.Add(CICbxItem_Satobi);
            CICbxItem_Gold.Content = "Gold";
            CIModeCbx.Items.Add(CICbxItem_Gold);
            CICbxItem_Harubeni.Content = "Harubeni";
            CIModeCbx.Items.Add(CICbxItem_Harubeni);
            CICbxItem_Katen.Content = "Katen";
            CIModeCbx.Items.Add(CICbxItem_Katen);
            CICbxItem_Kyusyu.Content = "Kyusyu";
            CIModeCbx.Items.Add(CICbxItem_Kyusyu);
            CICbxItem_Fuyuno.Content = "Fuyuno";
            CIModeCbx.Items.Add(CICbxItem_Fuyuno);
            CICbxItemPoptune.Content = "Radiant";
            CIModeCbx.Items.Add(CICbxItemPoptune);
            CICbxItemHonoka.Content = "Muted";
            CIModeCbx.Items.Add(CICbxItemHonoka);
            CICbxItem_Flat.Content = "Flat";
            CIModeCbx.Items.Add(CICbxItem_Flat);
            CICbxItemBleachBypass.Content = "Bleach bypass";
            CIModeCbx.Items.Add(CICbxItemBleachBypass);
            CICbxItemReversalFilm.Content = "Reversal film";
            CIModeCbx.Items.Add(CICbxItemReversalFilm);
            CICbxItemMonotone.Content = "Monotone";
            CIModeCbx.Items.Add(CICbxItemMonotone);
            CICbxItemCrossprocess.Content = "Cross processing";
            CIModeCbx.Items.Add(CICbxItemCrossprocess);
            CICbxItemMonochromeStandard.Content = "Monochrome standard";
            CIModeCbx.Items.Add(CICbxItemMonochromeStandard);
            CICbxItemMonochromeHard.Content = "Monochrome hard";
            CIModeCbx.Items.Add(CICbxItemMonochromeHard);
            CICbxItemMonochromeSoft.Content = "Monochrome soft";
            CIModeCbx.Items.Add(CICbxItemMonochromeSoft);

            // Card rows
            WrapPanel sd1Row = new WrapPanel();
            leftPanel.Children.Add(sd1Row);
            SD1Lbl.Content = "SD1";
            SD1FormatLbl.Content = "Format";
            SD1MovieLbl.Content = "Movie";
            SD1SizeLbl.Content = "Size";
            SD1StarLbl.Content = "Quality";
            sd1Row.Children.Add(SD1Lbl);
            sd1Row.Children.Add(SD1Img);
            sd1Row.Children.Add(SD1FormatLbl);
            sd1Row.Children.Add(SD1FmtImg);
            sd1Row.Children.Add(SD1MovieLbl);
            sd1Row.Children.Add(SD1SizeLbl);
            sd1Row.Children.Add(SD1SizeImg);
            sd1Row.Children.Add(SD1StarLbl);
            sd1Row.Children.Add(SD1StarImg);
            sd1Row.Children.Add(SD1RemainLbl);
            WrapPanel sd2Row = new WrapPanel();
            leftPanel.Children.Add(sd2Row);
            SD2Lbl.Content = "SD2";
            InMemoryLbl.Content = "Internal";
            SD2FormatLbl.Content = "Format";
            SD2MovieLbl.Content = "Movie";
            SD2SizeLbl.Content = "Size";
            SD2StarLbl.Content = "Quality";
            sd2Row.Children.Add(SD2Lbl);
            sd2Row.Children.Add(SD2Img);
            sd2Row.Children.Add(InMemoryLbl);
            sd2Row.Children.Add(InMemoryImg);
            sd2Row.Children.Add(SD2FormatLbl);
            sd2Row.Children.Add(SD2FmtImg);
            sd2Row.Children.Add(SD2MovieLbl);
            sd2Row.Children.Add(SD2SizeLbl);
            sd2Row.Children.Add(SD2SizeImg);
            sd2Row.Children.Add(SD2StarLbl);
            sd2Row.Children.Add(SD2StarImg);
            sd2Row.Children.Add(SD2RemainLbl);

            // Shutter speed row: the combo and the fixed value share one cell, as the code shows
            // one or the other.
            WrapPanel tvRow = new WrapPanel();
            leftPanel.Children.Add(tvRow);
            Grid tvCell = new Grid();
            tvRow.Children.Add(tvCell);
            ShutterSpeedCbx.Width = 80;
            tvCell.Children.Add(ShutterSpeedCbx);
            UnchangeableTv.Child = UnchangeableTvLabel;
            tvCell.Children.Add(UnchangeableTv);
            tvRow.Children.Add(ExpTimerDisp);
            BulbTimerStp.Orientation = Orientation.Horizontal;
            ExpTimerDisp.Child = BulbTimerStp;
            // The time boxes only show the time and the chosen unit: a click selects the unit.
            foreach (TextBox tbx in new[] { TbxBulbHur, TbxBulbMin, TbxBulbSec })
            {
                tbx.Width = 24;
                tbx.Focusable = false;
                tbx.IsReadOnly = true;
                tbx.Background = Brushes.Black;
            }
            BulbTimerStp.Children.Add(TbxBulbHur);
            BulbTimerStp.Children.Add(TbxBulbMin);
            BulbTimerStp.Children.Add(TbxBulbSec);
            BulbTimerStp.Children.Add(BulbTimeUpDnStp);
            BulbTimeUpBtn.Content = "▲";
            BulbTimeDnBtn.Content = "▼";
            BulbTimeUpDnStp.Children.Add(BulbTimeUpBtn);
            BulbTimeUpDnStp.Children.Add(BulbTimeDnBtn);

            // Aperture row
            WrapPanel avRow = new WrapPanel();
            leftPanel.Children.Add(avRow);
            Grid avCell = new Grid();
            avRow.Children.Add(avCell);
            ApertureCbx.Width = 80;
            avCell.Children.Add(ApertureCbx);
            UnchangeableAv.Child = UnchangeableAvLabel;
            avCell.Children.Add(UnchangeableAv);
            ApertureKeepBtn.Content = ApertureKeepBtnImg;
            ApertureKeepBtn.MinWidth = 24;
            avRow.Children.Add(ApertureKeepBtn);

            // Sensitivity row
            WrapPanel svRow = new WrapPanel();
            leftPanel.Children.Add(svRow);
            Grid svCell = new Grid();
            svRow.Children.Add(svCell);
            SensitivityCbx.Width = 80;
            svCell.Children.Add(SensitivityCbx);
            UnchangeableSv.Child = UnchangeableSvLabel;
            svCell.Children.Add(UnchangeableSv);
            LsUnchangeableSv.Child = LsUnchangeableSvLabel;
            svCell.Children.Add(LsUnchangeableSv);
            svRow.Children.Add(ISOAutoLbl);

            // Exposure compensation and bracket row
            WrapPanel xvRow = new WrapPanel();
            leftPanel.Children.Add(xvRow);
            Grid xvCell = new Grid();
            xvRow.Children.Add(xvCell);
            ExpCmpCbx.Width = 80;
            xvCell.Children.Add(ExpCmpCbx);
            UnchangeableXv.Child = UnchangeableXvLabel;
            xvCell.Children.Add(UnchangeableXv);
            GreenBtn.Content = "Green";
            xvRow.Children.Add(GreenBtn);
            WrapPanel bracketRow = new WrapPanel();
            leftPanel.Children.Add(bracketRow);
            ExpBktLvl.Content = "Bracket";
            bracketRow.Children.Add(ExpBktLvl);
            bracketRow.Children.Add(ExpBracketModeCbx);
            ExpBracketStepCbx.Width = 80;
            bracketRow.Children.Add(ExpBracketStepCbx);
            // Bracket order items: the index is the camera's EvBracketMode value.
            ExpBracketModeCbx.Items.Add(new ComboBoxItem() { Content = "0 - +" });
            ExpBracketModeCbx.Items.Add(new ComboBoxItem() { Content = "- 0 +" });
            ExpBracketModeCbx.Items.Add(new ComboBoxItem() { Content = "+ 0 -" });
            ExpBracketModeCbx.Items.Add(new ComboBoxItem() { Content = "0 + -" });

            // Live view, AF and shutter buttons; the three shutter images share one cell.
            WrapPanel shootRow = new WrapPanel();
            leftPanel.Children.Add(shootRow);
            LiveViewBtn.Content = "Live view";
            AFBtn.Content = "AF";
            shootRow.Children.Add(LiveViewBtn);
            shootRow.Children.Add(AFBtn);
            Grid shutterCell = new Grid();
            shutterCell.Children.Add(StillShutterBtnImg);
            shutterCell.Children.Add(MovieShutterBtnImg);
            shutterCell.Children.Add(MovieShutterBtnOnRecordingImg);
            ShutterBtn.Content = shutterCell;
            ShutterBtn.MinWidth = 48;
            ShutterBtn.MinHeight = 24;
            shootRow.Children.Add(ShutterBtn);

            // Recording file settings: each still-image box shares its cell with the movie box or
            // label shown in its place.
            WrapPanel fileRow = new WrapPanel();
            leftPanel.Children.Add(fileRow);
            Grid formatCell = new Grid();
            fileRow.Children.Add(formatCell);
            formatCell.Children.Add(FileFormatCbx);
            LblMovieFileFormat.Content = "Movie";
            formatCell.Children.Add(LblMovieFileFormat);
            LblRAWPlusFormat.Content = "RAW+";
            formatCell.Children.Add(LblRAWPlusFormat);
            // File format items: the index is the camera's format code, TIFF (5) at index 3.
            FileFormatCbx.Items.Add(new ComboBoxItem() { Content = "JPEG" });
            StackPanel fmtRawPanel = new StackPanel();
            fmtRawPanel.Orientation = Orientation.Horizontal;
            fmtRawPanel.Children.Add(FmtCbiImage_RAW);
            fmtRawPanel.Children.Add(new TextBlock() { Text = "RAW" });
            FileFormatCbx.Items.Add(new ComboBoxItem() { Content = fmtRawPanel });
            StackPanel fmtRawPlusPanel = new StackPanel();
            fmtRawPlusPanel.Orientation = Orientation.Horizontal;
            fmtRawPlusPanel.Children.Add(FmtCbiImage_RAW_PLUS);
            fmtRawPlusPanel.Children.Add(new TextBlock() { Text = "RAW+" });
            FileFormatCbx.Items.Add(new ComboBoxItem() { Content = fmtRawPlusPanel });
            FmtCbi_TIFF.Content = "TIFF";
            FileFormatCbx.Items.Add(FmtCbi_TIFF);
            Grid sizeCell = new Grid();
            fileRow.Children.Add(sizeCell);
            sizeCell.Children.Add(FileImageSizeCbx);
            sizeCell.Children.Add(MoviePixSizeCbx);
            CbiImageSizeL.Content = "L";
            FileImageSizeCbx.Items.Add(CbiImageSizeL);
            CbiImageSizeM.Content = "M";
            FileImageSizeCbx.Items.Add(CbiImageSizeM);
            CbiImageSizeS.Content = "S";
            FileImageSizeCbx.Items.Add(CbiImageSizeS);
            CbiImageSizeXS.Content = "XS";
            FileImageSizeCbx.Items.Add(CbiImageSizeXS);
            CbiImageSize2M.Content = "2M";
            FileImageSizeCbx.Items.Add(CbiImageSize2M);
            CbiImageSize1M.Content = "1M";
            FileImageSizeCbx.Items.Add(CbiImageSize1M);
            CbiImageSizeVGA.Content = "VGA";
            FileImageSizeCbx.Items.Add(CbiImageSizeVGA);
            CbiPixSize4K.Content = "4K";
            MoviePixSizeCbx.Items.Add(CbiPixSize4K);
            CbiPixSizeFHD.Content = "FHD";
            MoviePixSizeCbx.Items.Add(CbiPixSizeFHD);
            Grid qualityCell = new Grid();
            fileRow.Children.Add(qualityCell);
            qualityCell.Children.Add(FileJpgCmpCbx);
            qualityCell.Children.Add(MovieFrameRateCbx);
            // JPEG quality and frame rate items follow StarImages and MovieFrameRateImages.
            FileJpgCmpCbx.Items.Add(new ComboBoxItem() { Content = "★★★" });
            FileJpgCmpCbx.Items.Add(new ComboBoxItem() { Content = "★★" });
            FileJpgCmpCbx.Items.Add(new ComboBoxItem() { Content = "★" });
            MovieFrameRateCbx.Items.Add(new ComboBoxItem() { Content = "60p" });
            MovieFrameRateCbx.Items.Add(new ComboBoxItem() { Content = "30p" });
            MovieFrameRateCbx.Items.Add(new ComboBoxItem() { Content = "24p" });
            Grid slotCell = new Grid();
            fileRow.Children.Add(slotCell);
            slotCell.Children.Add(SlotSettingCbx);
            slotCell.Children.Add(MovieSlotSettingCbx);
            // Slot items: 0 sequential, 1 save to both, 2 separate (RAW and JPEG apart).
            StackPanel slotSequentialPanel = new StackPanel();
            slotSequentialPanel.Orientation = Orientation.Horizontal;
            slotSequentialPanel.Children.Add(SlotSequentialCbiImg);
            slotSequentialPanel.Children.Add(new TextBlock() { Text = "Sequential" });
            SlotSequentialCbi.Content = slotSequentialPanel;
            SlotSettingCbx.Items.Add(SlotSequentialCbi);
            SlotSettingCbx.Items.Add(new ComboBoxItem() { Content = "Save to both" });
            SlotSeparateCbi.Content = "Separate";
            SlotSettingCbx.Items.Add(SlotSeparateCbi);
            StackPanel movieSlot1Panel = new StackPanel();
            movieSlot1Panel.Orientation = Orientation.Horizontal;
            movieSlot1Panel.Children.Add(MovieSlot1CbiImg);
            movieSlot1Panel.Children.Add(new TextBlock() { Text = "SD1" });
            MovieSlot1Cbi.Content = movieSlot1Panel;
            MovieSlotSettingCbx.Items.Add(MovieSlot1Cbi);
            MovieSlot2Cbi.Content = "SD2";
            MovieSlotSettingCbx.Items.Add(MovieSlot2Cbi);

            // Card writing choice
            leftPanel.Children.Add(GrdCardWriteMode);
            GrdCardWriteMode.ColumnDefinitions.Add(new ColumnDefinition());
            GrdCardWriteMode.ColumnDefinitions.Add(new ColumnDefinition());
            SD1WritingModeChk.Content = "SD1";
            GrdCardWriteMode.Children.Add(SD1WritingModeChk);
            StackPanel sd2WritingModePanel = new StackPanel();
            sd2WritingModePanel.Orientation = Orientation.Horizontal;
            sd2WritingModePanel.Children.Add(SD2WMChkLblImg);
            sd2WritingModePanel.Children.Add(new TextBlock() { Text = "SD2" });
            SD2WritingModeChk.Content = sd2WritingModePanel;
            Grid.SetColumn(SD2WritingModeChk, 1);
            GrdCardWriteMode.Children.Add(SD2WritingModeChk);

            // Formats transferred to the computer; the movie box is shown in place of the still one.
            Grid transferCell = new Grid();
            leftPanel.Children.Add(transferCell);
            GbxTransferFormat.Header = "Transfer";
            transferCell.Children.Add(GbxTransferFormat);
            StackPanel transferPanel = new StackPanel();
            transferPanel.Orientation = Orientation.Horizontal;
            GbxTransferFormat.Content = transferPanel;
            RawAcquisitionSw.Content = "RAW";
            JpegAcquisitionSw.Content = "JPEG";
            TiffAcquisitionSw.Content = "TIFF";
            transferPanel.Children.Add(RawAcquisitionSw);
            transferPanel.Children.Add(JpegAcquisitionSw);
            transferPanel.Children.Add(TiffAcquisitionSw);
            GbxMovieTransferFormat.Header = "Transfer";
            transferCell.Children.Add(GbxMovieTransferFormat);
            MovieAcquisitionSw.Content = "Movie";
            GbxMovieTransferFormat.Content = MovieAcquisitionSw;

            // Message box
            MsgTbSv.Width = Defines.DefaultMsgTbWidth;
            MsgTbSv.Height = 80;
            MsgTbSv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            MessageTextBlock.TextWrapping = TextWrapping.Wrap;
            MsgTbSv.Content = MessageTextBlock;
            leftPanel.Children.Add(MsgTbSv);

            // Window and program buttons
            WrapPanel buttonRow = new WrapPanel();
            leftPanel.Children.Add(buttonRow);
            ResizeBtn.Content = ResizeBtnImg;
            ResizeBtn.MinWidth = 24;
            OptionBtn.Content = "Options";
            VersionBtn.Content = "Version";
            CamShutDwnBtn.Content = "Shut down";
            ExitBtn.Content = "Exit";
            buttonRow.Children.Add(ResizeBtn);
            buttonRow.Children.Add(OptionBtn);
            buttonRow.Children.Add(VersionBtn);
            buttonRow.Children.Add(CamShutDwnBtn);
            buttonRow.Children.Add(ExitBtn);

            // Live view canvas: the image, the grid and the AF frame. It turns about the centre of
            // its left 480 px square and is drawn above the panels below it, which a portrait
            // live view reaches into.
            LVCanvas.Width = Defines.DefaultLVCanvasWidth;
            LVCanvas.Height = Defines.DefaultLVCanvasHeight;
            LVCanvas.RenderTransformOrigin = new Point(0.333333, 0.5);
            System.Windows.Controls.Panel.SetZIndex(LVCanvas, 1);
            rightPanel.Children.Add(LVCanvas);
            LiveViewImg.Width = Defines.DefaultLVCanvasWidth;
            LiveViewImg.Height = Defines.DefaultLVCanvasHeight;
            LiveViewImg.RenderTransformOrigin = new Point(0.5, 0.5);
            LVCanvas.Children.Add(LiveViewImg);
            LVGrid.Width = Defines.DefaultLVCanvasWidth;
            LVGrid.Height = Defines.DefaultLVCanvasHeight;
            LVCanvas.Children.Add(LVGrid);
            AFAreaBdr.Width = Defines.LvAfAreaWidth;
            AFAreaBdr.Height = Defines.LvAfAreaHeight;
            AFAreaRectangle.BorderThickness = new Thickness(2);
            AFAreaBdr.Child = AFAreaRectangle;
            LVCanvas.Children.Add(AFAreaBdr);
            PostViewPanel.Width = Defines.DefaultPostViewPanelWidth;
            PostViewPanel.Height = Defines.DefaultPostViewPanelHeight;
            PostViewImg.Width = Defines.DefaultPostViewPanelWidth;
            PostViewImg.Height = Defines.DefaultPostViewPanelHeight;
            PostViewImg.RenderTransformOrigin = new Point(0.5, 0.5);
            PostViewPanel.Children.Add(PostViewImg);
            PostViewPanel.HorizontalAlignment = HorizontalAlignment.Left;
            PostViewPanel.VerticalAlignment = VerticalAlignment.Top;
            PostViewPanel.RenderTransformOrigin = new Point(0.333333, 0.5);
            rootGrid.Children.Add(PostViewPanel);

            // Under the canvas the tabs and the folder rows keep to the right, leaving room on the
            // left for the post view, which RotateLvPanel places below the live view.
            StackPanel lowerPanel = new StackPanel();
            lowerPanel.Width = 280;
            lowerPanel.HorizontalAlignment = HorizontalAlignment.Right;
            rightPanel.Children.Add(lowerPanel);

            // Live view tabs
            lowerPanel.Children.Add(LvControlTab);
            LvSettingTi.Header = "Live view";
            LvControlTab.Items.Add(LvSettingTi);
            LVSpecialFunctionTi.Header = "Functions";
            LvControlTab.Items.Add(LVSpecialFunctionTi);
            CompositionAdjTi.Header = "Composition";
            LvControlTab.Items.Add(CompositionAdjTi);
            LS_Setting.Header = "Settings";
            LvControlTab.Items.Add(LS_Setting);

            // Live view tab: click action, zoom, focus fine tune, focus assist
            WrapPanel lvSettingPanel = new WrapPanel();
            LvSettingTi.Content = lvSettingPanel;
            LvAfSwPanel.Orientation = Orientation.Horizontal;
            lvSettingPanel.Children.Add(LvAfSwPanel);
            LVClickActionLabel.Content = "Click";
            LvAfSwPanel.Children.Add(LVClickActionLabel);
            LvAfSwPanel.Children.Add(TouchAFSwitchCbx);
            // Touch AF items: 0 focuses on a click, any later index also releases the shutter.
            TouchAFSwitchCbx.Items.Add(new ComboBoxItem() { Content = "AF" });
            TouchAFSwitchCbx.Items.Add(new ComboBoxItem() { Content = "AF + release" });
            LvZoomPanel.Orientation = Orientation.Horizontal;
            lvSettingPanel.Children.Add(LvZoomPanel);
            LVZoomSwitchBtn.Content = "Zoom";
            LvZoomPanel.Children.Add(LVZoomSwitchBtn);
            LvZoomPanel.Children.Add(LvZoomMagnificationCbx);
            // Zoom items are read by their text ("2x" gives 2); one is selected from the start,
            // as connecting reads the selected item.
            Lvx2xCbi.Content = "2x";
            LvZoomMagnificationCbx.Items.Add(Lvx2xCbi);
            Lvz10xCbi.Content = "10x";
            LvZoomMagnificationCbx.Items.Add(Lvz10xCbi);
            Lvz12xCbi.Content = "12x";
            LvZoomMagnificationCbx.Items.Add(Lvz12xCbi);
            Lvz16xCbi.Content = "16x";
            LvZoomMagnificationCbx.Items.Add(Lvz16xCbi);
            LvZoomMagnificationCbx.SelectedIndex = 0;
            FocusFineTunePanel.Orientation = Orientation.Horizontal;
            lvSettingPanel.Children.Add(FocusFineTunePanel);
            FocusDriveNearBtn.Content = "Near";
            FocusDriveFarBtn.Content = "Far";
            FocusFineTunePanel.Children.Add(FocusDriveNearBtn);
            FocusFineTunePanel.Children.Add(FocusDriveFarBtn);
            CamFocusAssistPanel.Orientation = Orientation.Horizontal;
            lvSettingPanel.Children.Add(CamFocusAssistPanel);
            CamFocusAssistPanel.Children.Add(CamFocusAssistSettingCbx);
            // Focus peaking items: the index is the camera's FocusPeakingMode value.
            CamFocusAssistSettingCbx.Items.Add(new ComboBoxItem() { Content = "Peaking off" });
            CamFocusAssistSettingCbx.Items.Add(new ComboBoxItem() { Content = "Enhance" });
            CamFocusAssistExtractCbi.Content = "Extract";
            CamFocusAssistSettingCbx.Items.Add(CamFocusAssistExtractCbi);

            // Functions tab: live view rotation, items in LvRotationKind order
            LvRotationSettingPanel.Orientation = Orientation.Horizontal;
            LVSpecialFunctionTi.Content = LvRotationSettingPanel;
            LVRotationSettingLabel.Content = "Rotation";
            LvRotationSettingPanel.Children.Add(LVRotationSettingLabel);
            LvRotationSettingPanel.Children.Add(LvRotationSettingCbx);
            LvRotationSettingCbx.Items.Add(new ComboBoxItem() { Content = "Camera" });
            LvRotationSettingCbx.Items.Add(new ComboBoxItem() { Content = "Landscape" });
            LvRotationSettingCbx.Items.Add(new ComboBoxItem() { Content = "Landscape 180°" });
            LvRotationSettingCbx.Items.Add(new ComboBoxItem() { Content = "Portrait" });
            LvRotationSettingCbx.Items.Add(new ComboBoxItem() { Content = "Portrait 180°" });

            // Composition tab
            CompositionAdjGrpBx.Header = "Composition adjustment";
            CompositionAdjTi.Content = CompositionAdjGrpBx;
            StackPanel compositionPanel = new StackPanel();
            CompositionAdjGrpBx.Content = compositionPanel;
            CompositionCtrlChk.Content = "On";
            compositionPanel.Children.Add(CompositionCtrlChk);
            WrapPanel compositionValueRow = new WrapPanel();
            compositionPanel.Children.Add(compositionValueRow);
            compositionValueRow.Children.Add(AdjustGuideXImg);
            compositionValueRow.Children.Add(CompositionAdjustX);
            compositionValueRow.Children.Add(AdjustGuideYImg);
            compositionValueRow.Children.Add(CompositionAdjustY);
            compositionValueRow.Children.Add(AdjustGuideRImg);
            compositionValueRow.Children.Add(CompositionAdjustR);
            WrapPanel compositionButtonRow = new WrapPanel();
            compositionPanel.Children.Add(compositionButtonRow);
            CompositionAdjUpBtn.Content = "▲";
            CompositionAdjLeftBtn.Content = "◀";
            CompositionAdjDownBtn.Content = "▼";
            CompositionAdjRightBtn.Content = "▶";
            CompositionAdjResetBtn.Content = "Reset";
            CompositionAdjRPlusBtn.Content = "R+";
            CompositionAdjRMinusBtn.Content = "R-";
            compositionButtonRow.Children.Add(CompositionAdjUpBtn);
            compositionButtonRow.Children.Add(CompositionAdjLeftBtn);
            compositionButtonRow.Children.Add(CompositionAdjDownBtn);
            compositionButtonRow.Children.Add(CompositionAdjRightBtn);
            compositionButtonRow.Children.Add(CompositionAdjResetBtn);
            compositionButtonRow.Children.Add(CompositionAdjRPlusBtn);
            compositionButtonRow.Children.Add(CompositionAdjRMinusBtn);

            // LS settings tab: zoom, focus setting, focus fine tune, live view zoom
            WrapPanel lsSettingPanel = new WrapPanel();
            LS_Setting.Content = lsSettingPanel;
            ZoomGrpBx.Header = "Zoom";
            lsSettingPanel.Children.Add(ZoomGrpBx);
            ZoomPanel.Orientation = Orientation.Horizontal;
            ZoomGrpBx.Content = ZoomPanel;
            ZoomSlider.Width = 120;
            // The slider steps through the focal length list and follows the combo's selection.
            ZoomSlider.IsSnapToTickEnabled = true;
            ZoomSlider.TickFrequency = 1;
            ZoomSlider.SetBinding(Slider.ValueProperty, new Binding("SelectedIndex") { Source = FocalLengthCbx, Mode = System.Windows.Data.BindingMode.TwoWay });
            ZoomPanel.Children.Add(ZoomSlider);
            FocalLengthCbx.Width = 80;
            FocalLengthCbx.SetBinding(ComboBox.ItemsSourceProperty, new Binding());
            ZoomPanel.Children.Add(FocalLengthCbx);
            LSFocusSettingPanel.Orientation = Orientation.Horizontal;
            lsSettingPanel.Children.Add(LSFocusSettingPanel);
            LSFocusSettingLabel.Content = "Focus";
            LSFocusSettingPanel.Children.Add(LSFocusSettingLabel);
            LSFocusSettingPanel.Children.Add(LSFocusSettingCbx);
            // LS focus items: the index is the camera's LSFocusModeIndex (LSFocusModeVal order).
            LSFocusSettingCbx.Items.Add(new ComboBoxItem() { Content = "AF" });
            CbiMacro.Content = "Macro";
            LSFocusSettingCbx.Items.Add(CbiMacro);
            CbiMacro1cm.Content = "1cm macro";
            LSFocusSettingCbx.Items.Add(CbiMacro1cm);
            CbiPanFocus.Content = "Pan focus";
            LSFocusSettingCbx.Items.Add(CbiPanFocus);
            LSFocusSettingCbx.Items.Add(new ComboBoxItem() { Content = "Infinity" });
            LSFocusSettingCbx.Items.Add(new ComboBoxItem() { Content = "MF" });
            CbiFixed.Content = "Fixed";
            LSFocusSettingCbx.Items.Add(CbiFixed);
            LSFocusFineTunePanel.Orientation = Orientation.Horizontal;
            lsSettingPanel.Children.Add(LSFocusFineTunePanel);
            LSFocusDriveNearBtn.Content = "Near";
            LSFocusDriveFarBtn.Content = "Far";
            LSFocusFineTunePanel.Children.Add(LSFocusDriveNearBtn);
            LSFocusFineTunePanel.Children.Add(LSFocusDriveFarBtn);
            LsLvZoomPanel.Orientation = Orientation.Horizontal;
            lsSettingPanel.Children.Add(LsLvZoomPanel);
            LsLVZoomSwitchBtn.Content = "Zoom";
            LsLvZoomPanel.Children.Add(LsLVZoomSwitchBtn);
            LsLvZoomPanel.Children.Add(LsLvZoomMagnificationCbx);
            // LS zoom items are read by their text ("4x" gives 4).
            LsLvZoomMagnificationCbx.Items.Add(new ComboBoxItem() { Content = "2x" });
            LsLvZoomMagnificationCbx.Items.Add(new ComboBoxItem() { Content = "4x" });

            // Save folder and transferred file rows
            WrapPanel saveFolderRow = new WrapPanel();
            lowerPanel.Children.Add(saveFolderRow);
            SaveFolderLbl.Content = "Save to";
            SaveFolderTbx.Width = 150;
            SaveFolderBtn.Content = "Browse";
            saveFolderRow.Children.Add(SaveFolderLbl);
            saveFolderRow.Children.Add(SaveFolderTbx);
            saveFolderRow.Children.Add(SaveFolderBtn);
            WrapPanel fileNameRow = new WrapPanel();
            lowerPanel.Children.Add(fileNameRow);
            FileNameLbl.Content = "File";
            fileNameRow.Children.Add(FileNameLbl);
            fileNameRow.Children.Add(FileNameInTransfer);
            fileNameRow.Children.Add(FileTransferringImg);

            MovieShutterBtnOnRecordingImg.Visibility = Visibility.Hidden;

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
