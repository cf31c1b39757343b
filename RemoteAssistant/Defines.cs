/*
 * Gathers the fixed values that a camera remote-control program shares: maker and model
 * identification, firmware version thresholds, PTP/MTP operation-code ranges and transfer sizes,
 * polling intervals, window and canvas sizes, Win32 message codes, and the codes and bit masks
 * used to read camera condition data and device properties. Every member is a const field in a
 * static class, so the compiler copies each value into every place that uses it, and anything
 * built against an older copy keeps the old value until it is rebuilt. Nothing here holds state or
 * runs code.
 */
using System;

namespace RemoteAssistant
{
	/// <summary>
	/// Holds the general identification, protocol, timing and layout constants; the smaller classes
	/// below each hold one family of codes.
	/// </summary>
	static class Defines
	{
		/// <summary>
		/// Vendor extension ID, plus the two values for turning that vendor mode off and on; the ID
		/// value is used as given.
		/// </summary>
		public const uint PENTAX_VENDOR_ID	= 13;
		public const uint PENTAX_VENDOR_OFF	= 0;
		public const uint PENTAX_VENDOR_ON	= 1;

		/// <summary>
		/// Maker name strings, stored exactly as written, including case and punctuation.
		/// </summary>
		public const string MKR_RIM = "RICOH IMAGING COMPANY, LTD.";
		public const string MKR_PTX = "PENTAX";
		public const string MKR_RICOH = "RICOH COMPANY, LTD.";
		/// <summary>
		/// Numeric model codes; each one has a display-name constant below with the same suffix,
		/// for example MODELNO_FF and MODEL_FF.
		/// </summary>
		public const uint MODELNO_645D		= 77320;
		public const uint MODELNO_K_3		= 77760;
		public const uint MODELNO_K_3III	= 78420;
		public const uint MODELNO_K_3III_MONO= 78550;
		public const uint MODELNO_645Z		= 77840;
		public const uint MODELNO_FF		= 77970;
		public const uint MODELNO_FFII		= 78400;
		public const uint MODELNO_K70		= 78370;
		public const uint MODELNO_KF		= 78520;
		public const uint MODELNO_KP		= 78380;
		public const uint MODELNO_G900SE	= 78460;
		public const uint MODELNO_GRIII		= 78350;

		/// <summary>
		/// MODEL_645D is the only name here without the maker prefix that the other names carry.
		/// </summary>
		public const string MODEL_645D		= "645D";
		public const string MODEL_K_3		= "PENTAX K-3";
		public const string MODEL_K_3III	= "PENTAX K-3 Mark III";
		public const string MODEL_K_3III_MONO= "PENTAX K-3 Mark III Monochrome";
		public const string MODEL_645Z		= "PENTAX 645Z";
		public const string MODEL_FF		= "PENTAX K-1";
		public const string MODEL_FFII		= "PENTAX K-1 Mark II";
		public const string MODEL_K70		= "PENTAX K-70";
		public const string MODEL_KF		= "PENTAX KF";
		public const string MODEL_KP		= "PENTAX KP";
		public const string MODEL_G900SE	= "RICOH G900SE";
		public const string MODEL_GRIII		= "RICOH GR III";

		/// <summary>
		/// Firmware versions stored as doubles in major.minor form, for example 1.41; the _SATOBI
		/// entries are separate thresholds for the same model suffixes.
		/// </summary>
		public const double FWVER_645Z		= 1.23;
		public const double FWVER_FF		= 1.41;
		public const double FWVER_KP		= 1.00;
		public const double FWVER_K_3III_SATOBI	= 1.30;
		public const double FWVER_FF_SATOBI		= 1.60;
		public const double FWVER_FFII_SATOBI	= 1.30;

		/// <summary>
		/// Operation-code ranges from the PTP/MTP scheme: 0x1000–0x1FFF for standard PTP
		/// operations, 0x9000–0x97FF for vendor extensions, and 0x9800–0x9FFF for MTP operations,
		/// with each bound inclusive.
		/// </summary>
		public const ushort PTP_OPERATION_CODE_MIN = 0x1000;
		public const ushort PTP_OPERATION_CODE_MAX = 0x1FFF;
		public const ushort VENDOR_EXTENSION_OPERATION_CODE_MIN = 0x9000;
		public const ushort VENDOR_EXTENSION_OPERATION_CODE_MAX = 0x97FF;
		public const ushort MTP_OPERATION_CODE_MIN = 0x9800;
		public const ushort MTP_OPERATION_CODE_MAX = 0x9FFF;

		/// <summary>
		/// Write limit 0x1000 is 4096 bytes; read limit 0x10000000 is 268,435,456 bytes (256 MiB).
		/// </summary>
		public const uint PTP_MAX_WRITE_DATA_SIZE = 0x1000;
		public const uint PTP_MAX_READ_DATA_SIZE = 0x10000000;
		/// <summary>
		/// Partial-transfer chunk sizes: 0x1000000 is 16 MiB, 0x800000 is 8 MiB and 0x2000000 is 32
		/// MiB, so the U3C chunk is twice U3 and four times U2.
		/// </summary>
		public const uint PARTIAL_TRANSFER_BYTES_U3 = 0x1000000;
		public const uint PARTIAL_TRANSFER_BYTES_U2 = 0x800000;
		public const uint PARTIAL_TRANSFER_BYTES_U3C = 0x2000000;

		/// <summary>
		/// Both polling intervals use the same unit; the live-view interval of 33 is about a third
		/// of the condition interval of 100.
		/// </summary>
		public const int LV_POLLING_INTERVAL = 33;
		public const int CONDITION_POLLING_INTERVAL = 100;

		/// <summary>
		/// The live-view AF area is a 48 by 48 square.
		/// </summary>
		public const double LvAfAreaWidth = 48;
		public const double LvAfAreaHeight = 48;


		/// <summary>
		/// Window, canvas and post-view sizes come in default and wide pairs; the wide live-view
		/// canvas of 1080x720 is exactly 1.5 times the 720x480 default and keeps its 3:2 ratio.
		/// </summary>
		public const int DefaultWindowWidth = 1024;
		public const int NarrowWindowWidth = 284;
		public const int WideWindowWidth = 1384;
		public const int DefaultMsgTbWidth = 272;
		public const int NarrowMsgTbWidth = 208;
		public const int DefaultWindowHeight = 768;
		public const int WideWindowHeight = 1128;
		public const int DefaultLVCanvasWidth = 720;			// 480*1.5
		public const int DefaultLVCanvasHeight = 480;
		public const int WideLVCanvasWidth = 1080;				// 720*1.5
		public const int WideLVCanvasHeight = 720;
		/// <summary>
		/// The post-view panels also stay at 3:2: 240x160 by default and 360x240 wide, where the
		/// wide size is again 1.5 times the default.
		/// </summary>
		public const int DefaultPostViewPanelWidth = 240;		// 480*0.5
		public const int DefaultPostViewPanelHeight = 160;
		public const int WidePostViewPanelWidth = 360;			// 720*0.5
		public const int WidePostViewPanelHeight = 240;

		/// <summary>
		/// Win32 WM_DEVICECHANGE message, followed by the wParam values it carries for a
		/// device-tree change, an arrival and a completed removal.
		/// </summary>
		public const int WM_DEVICECHANGE = 0x0219;
		public const int DBT_DEVNODES_CHANGED = 0x0007;
		public const int DBT_DEVICEARRIVAL = 0x8000;
		public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

		/// <summary>
		/// Win32 WM_SIZE message; the SIZE_* values are its wParam codes, 0 to 4.
		/// </summary>
		public const int WM_SIZE = 0x05;
		public const int SIZE_RESTORED  = 0;
		public const int SIZE_MINIMIZED = 1;
		public const int SIZE_MAXIMIZED = 2;
		public const int SIZE_MAXSHOW   = 3;
		public const int SIZE_MAXHIDE   = 4;

		/// <summary>
		/// Win32 WM_SIZING message; the WMSZ_* values, 1 to 8, give the edge or corner being
		/// dragged, with each corner numbered one past its side (TOP 3, TOPLEFT 4, TOPRIGHT 5).
		/// </summary>
		public const int WM_SIZING = 0x0214;
		public const int WMSZ_LEFT = 1;
		public const int WMSZ_RIGHT = 2;
		public const int WMSZ_TOP = 3;
		public const int WMSZ_TOPLEFT = 4;
		public const int WMSZ_TOPRIGHT = 5;
		public const int WMSZ_BOTTOM = 6;
		public const int WMSZ_BOTTOMLEFT = 7;
		public const int WMSZ_BOTTOMRIGHT = 8;
		
		/// <summary>
		/// Grid overlay choices, numbered 0 to 2.
		/// </summary>
		public const int GridTypeNormal = 0;
		public const int GridTypeGoldenSection = 1;
		public const int GridTypeScale = 2;

		/// <summary>
		/// Two byte-sized grouping choices, per session or per date.
		/// </summary>
		public const byte EachSession = 0;
		public const byte EachDate = 1;

		/// <summary>
		/// WPF lays out in units of 1/96 inch, so at 96 DPI one image pixel maps to one layout
		/// unit.
		/// </summary>
		public const byte WPFImageDpi = 96;
		
		private const string Auther = "DOE, Jane";
	}

	/// <summary>
	/// Mode numbers 0 to 2, used as they stand.
	/// </summary>
	static class ImgSizeCbxMode
	{
		public const int SLR = 0;
		public const int LS_Norm = 1;
		public const int LS_Cals = 2;
	}

	/// <summary>
	/// Two uint choices: 0 for reset and 1 for no reset.
	/// </summary>
	static class ApertureResetMode
	{
		public const uint Reset = 0;
		public const uint NoReset = 1;
	}

	/// <summary>
	/// Image tone codes in bytes: 0x00–0x0B are the same for reading and writing, 0x80–0x82 are the
	/// monochrome tones, and later tones use separate Get and Set codes.
	/// </summary>
	static class ImageToneMode
	{
		public const byte Natural = 0x00;
		public const byte Vivid = 0x01;
		public const byte Portrait = 0x02;
		public const byte Landscape = 0x03;
		public const byte Miyabi = 0x04;
		public const byte Monotone = 0x05;
		public const byte Honoka = 0x06;
		public const byte Reversal = 0x07;
		public const byte BleachBypass = 0x08;
		public const byte Poptune = 0x09;
		public const byte CrossProcess = 0x0A;
		public const byte Flat = 0x0B;
		/// <summary>
		/// From 0x0C on, each Set code is one less than the matching Get code (GetSatobi 0x0D,
		/// SetSatobi 0x0C), and several names share a value (GetAutoSelect and SetSatobi are both
		/// 0x0C). Because of this, a C# switch cannot use both names of a shared value as case
		/// labels.
		/// </summary>
		public const byte GetAutoSelect = 0x0C;
		public const byte SetSatobi = 0x0C;
		public const byte GetSatobi = 0x0D;
		public const byte SetHarubeni = 0x0D;
		public const byte GetHarubeni = 0x0E;
		public const byte SetKaten = 0x0E;
		public const byte GetKaten = 0x0F;
		public const byte SetKyusyu = 0x0F;
		public const byte GetKyusyu = 0x10;
		public const byte SetFuyuno = 0x10;
		public const byte GetFuyuno = 0x11;
		public const byte SetGold = 0x11;
		public const byte GetGold = 0x12;
		public const byte MonoStandard = 0x80;
		public const byte MonoHard = 0x81;
		public const byte MonoSoft = 0x82;
		/// <summary>
		/// Auto-select is written with 0xFF but read back as 0x0C.
		/// </summary>
		public const byte SetAutoSelect = 0xFF;
	}

	/// <summary>
	/// Positions of the fields in the camera condition data; the numbers have gaps, so these
	/// positions cannot be counted off in order.
	/// </summary>
	static class ConditionIndex
	{
		public const int DSP_STATE = 3;
		public const int CPU_STATE = 4;
		public const int DSP_STATE_2 = 6;
		public const int DSP_TEMPERATURE = 7;
		public const int TRANS_CD_OBJ_FLAG = 8;
		public const int TRANS_CD_OBJ_HNDL = 9;
		public const int USER_MODE = 10;
		public const int EXP_BRACKET_MODE = 20;
		public const int EXP_BRACKET_STEP_NUM = 21;
		public const int EXP_BRACKET_STEP_DEN = 22;
		public const int EXP_BRACKET_FRAMES = 23;
		public const int CAPTURE_MODE_INFO = 26;
		public const int ISO_SETTING = 27;
		public const int WB_MODE = 30;
		public const int SLOT_WRITING_MODE = 33;
		public const int IMAGE_SIZE = 34;
		public const int JPEG_QUALITY = 35;
		public const int RAW_KIND = 36;
		public const int CI_MODE = 37;
		public const int EXPOSURE_STEP = 42;
		public const int SENSITIVITY_STEP = 43;
		public const int EXPOSURE_MODE = 46;
		public const int PROGRAM_MODE = 47;
		public const int AF_MODE = 49;
		public const int FIXED_DRIVE_MODE = 54;
		public const int EXTRA_EXP_INFO = 55;
		public const int ROLL_SENSOR = 56;
		public const int BRACKET_SHOTS = 58;
		public const int COLOR_TEMPERATURE = 63;
		/// <summary>
		/// _NUM/_DEN pairs sit next to each other and form one fraction; for example TV_CALCULATED
		/// uses positions 68 and 69, so numerator 1 and denominator 250 give 1/250.
		/// </summary>
		public const int TV_CALCULATED_NUM = 68;
		public const int TV_CALCULATED_DEN = 69;
		public const int AV_CALCULATED_NUM = 70;
		public const int AV_CALCULATED_DEN = 71;
		public const int XV_CALCULATED_NUM = 72;
		public const int XV_CALCULATED_DEN = 73;
		public const int TV_CALCULATED_MAX_NUM = 76;
		public const int TV_CALCULATED_MAX_DEN = 77;
		public const int SV_CALCULATED = 78;
		public const int PROGRAM_MODE_CALCULATED = 79;
		public const int EXAEINFO_CALCULATED = 80;
		public const int AV_OPEN_NUM = 82;
		public const int AV_OPEN_DEN = 83;
		public const int BATTERY_INFO = 92;
		public const int FOCAL_LENGTH_NUM = 105;
		public const int FOCAL_LENGTH_DEN = 106;
		public const int FLASH_STATE = 109;
		public const int FLASH_MODE = 110;
		public const int INT_FLASH_MODE = 111;
		public const int EXT_FLASH_MODE = 112;
		public const int EXT_FLASH_TYPE = 113;
		public const int SD1_REMAIN = 114;
		public const int SD2_REMAIN = 115;
		public const int SD1_FORMAT = 116;
		public const int SD2_FORMAT = 117;
		public const int TEMPERATURE_WARNING = 118;
		public const int SD1_CARD_STATE = 119;
		public const int SD2_CARD_STATE = 120;
		public const int SD1_ACTIVITY = 121;
		public const int SD2_ACTIVITY = 122;
		public const int DRIVE_MODE_NEW = 123;
		public const int USBLV_CAF_INFO = 124;
		public const int CAPTURE_IMG_INFO = 125;
		public const int MODE_ENABLE_INFO = 126;
		public const int CROP_INFO = 128;
		public const int ASPECT_RATIO_INFO = 129;
		public const int CARD_SLOT_SETTING = 130;
		public const int WRITING_FORMAT_SETTING = 131;
		public const int ASTROTRACER_TIMELIMIT = 132;
		public const int COMPOSITION_ADJ_FLAG = 133;
		public const int COMPOSITION_ADJ_X = 134;
		public const int COMPOSITION_ADJ_LMT_X = 135;
		public const int COMPOSITION_ADJ_Y = 136;
		public const int COMPOSITION_ADJ_LMT_Y = 137;
		public const int COMPOSITION_ADJ_R = 138;
		public const int COMPOSITION_ADJ_LMT_R = 139;
		public const int MOVIE_CARD_SLOT_SETTING = 140;
		public const int ELECTRO_SHUTTER_FLAG = 141;
		public const int CURRENT_WRITING_SLOT = 142;
		public const int CALCULATED_SUPPORT_IMAGE_TONE_NUM = 143;
	}

	/// <summary>
	/// Whole-value state codes rather than bit masks: 0x1A has several bits set, so they are
	/// compared for equality, not tested with &amp;.
	/// </summary>
	static class DSPState2
	{
		public const uint MovieRecording = 0x0000001a;
		public const uint AstroTracerType3PreExposing = 0x00000031;
		public const uint AstroTracerType3MainExposing = 0x00000032;
	}

	/// <summary>
	/// Single-bit flags; any number can be set together, and each is tested with (value &amp; flag)
	/// != 0.
	/// </summary>
	static class CaptureModeInfo
	{
		public const uint Shooting = 0x00000001;
		public const uint ImageProcessing = 0x00000002;
		public const uint MovieMode = 0x00000100;
		public const uint MovieRecording = 0x00000200;
		public const uint MirroUpMode = 0x00000400;
		public const uint MirrorUpping = 0x00000800;
		public const uint IntervalMode = 0x00001000;
		public const uint MultiCaptureMode = 0x00004000;
		public const uint MultiCapturing = 0x00008000;
		public const uint GradNDStandBy = 0x00010000;
		public const uint GradNDProcessing = 0x00020000;
		public const uint SelfTimerCountdown = 0x00100000;
	}

	/// <summary>
	/// Bit masks over one info word, each described by its comment.
	/// </summary>
	static class ModeEnableInfo
	{
		public const uint AvChangeable = 0x00000001;		// boolean, true = changeable
		public const uint TvChangeable = 0x00000002;		// boolean, true = changeable
		public const uint SvChangeable = 0x00000004;		// boolean, true = changeable
		public const uint XvChangeable = 0x00000008;		// boolean, true = changeable
		public const uint SvAutoSelectable = 0x00000010;	// boolean, true = changeable
		public const uint TaskChanging = 0x00000020;		// boolean, true = changing
		public const uint AstroTraceTimer = 0x00000040;		// boolean, true = started timer
		/// <summary>
		/// BulbTimer and AstroTraceTimer use the same bit 0x40, so one set bit reads as true for
		/// both names.
		/// </summary>
		public const uint BulbTimer = 0x00000040;		// boolean, true = started timer
		/// <summary>
		/// Two-bit field in bits 7–8: (info &amp; GPSState) &gt;&gt; 7 gives 0, 1 or 2, matching
		/// the 00/01/10 codes in its comment. For example, a masked value of 0x100 shifts down to
		/// 2, which means positioning.
		/// </summary>
		public const uint GPSState = 0x00000180;			// 00:out of range, 01:ready, 10:positioning
		public const uint AstroTracer3 = 0x00000200;		// boolean, true = astrotracer ready
	}

	/// <summary>
	/// Program-mode codes with gaps between values, compared as whole values.
	/// </summary>
	static class LSProgMode
	{
		public const uint Standard = 0x00000000;
		public const uint Movie = 0x0000000e;
		public const uint Firefighting = 0x00000020;
		public const uint SkewCorrection = 0x00000021;
		public const uint ZoomMacro = 0x00000023;
		public const uint HighspeedCamera = 0x00000028;
		public const uint DOFComposite = 0x00000029;
	}

	/// <summary>
	/// Focus-mode codes numbered from 0 to 6.
	/// </summary>
	static class LSFocusModeVal
	{
		public const uint Standard = 0x00000000;
		public const uint Macro = 0x00000001;
		public const uint OneCmMacro = 0x00000002;
		public const uint  PanFocus = 0x00000003;
		public const uint  Infinity = 0x00000004;
		public const uint  Manual = 0x00000005;
		public const uint  FixedDistance = 0x00000006;
	}

	/// <summary>
	/// Mode-dial positions numbered from 0 to 6.
	/// </summary>
	static class LSModeDial
	{
		public const uint AutoPict = 0x00000000;
		public const uint Program = 0x00000001;
		public const uint Scene = 0x00000002;
		public const uint User1 = 0x00000003;
		public const uint User2 = 0x00000004;
		public const uint Movie = 0x00000005;
		public const uint Cals = 0x00000006;
	}

	/// <summary>
	/// Exposure-mode codes run without gaps from 0 to 31; codes 21 to 31 are marked for the Satobi
	/// firmware in their comments.
	/// </summary>
	static class ExpMode
	{
		public const uint P = 0;		//Exp.P
		public const uint AUTOPICT = 1;	//Exp.P(AUTO PICT)
		public const uint HyP = 2;		//Exp.P(HyP)
		public const uint Green = 3;	//Exp.P(GREEN)
		public const uint Tv = 4;		//Exp.Tv
		public const uint Av = 5;		//Exp.Av
		public const uint HypTv = 6;	//Exp.Tv(HyP)
		public const uint HypAv = 7;	//Exp.Av(HyP)
		public const uint M = 8;		//Exp.M
		public const uint B = 9;		//Exp.B
		public const uint Av_Lens = 10;	//Exp.Av +RF
		public const uint M_Lens = 11;	//Exp.M +RF
		public const uint B_Lens = 12;	//Exp.B +RF
		public const uint TAv = 13;		//Exp.Tv+Av ¡¢0Ü£ÝrS²¡¢
		public const uint TAv_Lens = 14;//Exp.Tv+Av +RF ¡¢0Ü£ÝrS²¡¢
		public const uint Sv = 15;		//Exp.Sensitivity priority ¡¢0Ü£ÝrS²¡¢
		public const uint X = 16;		//Exp.X
		public const uint X_Lens = 17;	//Exp.X+RF
		public const uint LS = 18;		//Exp.LS
		public const uint APL_P = 19;	//Exp.APL.P
		public const uint AstroTracer = 20;
		public const uint SA_Auto = 21;	//Exp.Auto(K-3III Satobi)
		public const uint AdvHypP = 22;	//Exp.P(AdvHyP)(K-3III Satobi)
		public const uint AdvHypTv = 23;//Exp.Tv(AdvHyP)(K-3III Satobi)
		public const uint AdvHypAv = 24;//Exp.Av(AdvHyP)(K-3III Satobi)
		public const uint AdvHypM = 25;	//Exp.M(AdvHyP)(K-3III Satobi)
		public const uint AdvHypTAv = 26;//Exp.Tv+Av(AdvHyP)±·¢0Ü£ÝrS²¡¢(K-3III Satobi)
		public const uint AdvHypAv_Lens = 27;//Exp.Av+RF(AdvHyP)(K-3III Satobi)
		public const uint AdvHypM_Lens = 28;//Exp.M+RF(AdvHyP)(K-3III Satobi)
		public const uint AdvHypTAv_Lens = 29;//Exp.Tv+Av+RF(AdvHyP)¡¢0Ü£ÝrS²¡¢(K-3III Satobi)
		public const uint AdvHypSv = 30;//Exp.Sensitivity(AdvHyP)(K-3III Satobi)
		public const uint HypSv = 31;	//Exp.Sensitivity(HyP)(K-3III Satobi)
	};

	/// <summary>
	/// Single-bit flags for extra AE information; bits 0x01, 0x20 and 0x40 are not named here.
	/// </summary>
	static class ExtraCalculatedAEInfo
	{
		public const uint TvOutOfLinkedRange = 0x00000002;
		public const uint AvOutOfLinkedRange = 0x00000004;
		public const uint AELock = 0x00000008;
		public const uint FlashRequest = 0x00000010;
		public const uint ApertureOpened = 0x00000080;
		public const uint TvNotChangeable = 0x00000100;
		public const uint AvNotChangeable = 0x00000200;
		public const uint ProgramShift = 0x00000400;
		public const uint SvOutOfLinkedRange = 0x00000800;
		public const uint ApertureOperationFixed = 0x00001000;
		public const uint ApertureOperationFixedDisabled = 0x00002000;
		public const uint AT3MovementDetectionFailed = 0x00004000;
		public const uint AT3ExposureTimeTooLong = 0x00008000;
	}

	/// <summary>
	/// Direction codes 0 to 5 plus reset at 6, all in bytes.
	/// </summary>
	static class CmpAdjDir
	{
		public const byte right = 0;
		public const byte left = 1;
		public const byte up = 2;
		public const byte down = 3;
		public const byte clockwise = 4;
		public const byte counterclockwise = 5;
		public const byte reset = 6;
	}

	/// <summary>
	/// Command codes 0 to 6 in bytes; the three seek codes run from set, through current, to end.
	/// </summary>
	static class CamFCmd
	{
		public const byte NOP = 0;
		public const byte OPEN = 1;
		public const byte CLOSE = 2;
		public const byte WRITE = 3;
		public const byte SEEK_SET = 4;
		public const byte SEEK_CUR = 5;
		public const byte SEEK_END = 6;
	}

	/// <summary>
	/// Support levels ordered from 0 to 5: levels 0–2 are ways a camera can fail the check, and
	/// levels 3–5 are the supported kinds.
	/// </summary>
	static class CameraSupportLevel
	{
		public const int NotPentaxCamera = 0;
		public const int NotSupportedCamera = 1;
		public const int NotSupportedFWVersion = 2;
		public const int SupportedCameraOld = 3;
		public const int SupportedCameraNew = 4;
		public const int SupportedCameraLS = 5;
	}

	/// <summary>
	/// Device property codes: 0x5001–0x5015 are standard PTP properties, 0xD406–0xD407 are
	/// MTP-defined, and 0xD009 onward sit in the vendor-extension property range.
	/// </summary>
	static class MtpDevPropCode
	{
		public const ushort BatteryLevel = 0x5001;
		public const ushort WhiteBalance = 0x5005;
		public const ushort FNumber = 0x5007;
		public const ushort FocalLength = 0x5008;
		public const ushort FocusMode = 0x500A;
		public const ushort ExposureIndex = 0x500F;
		public const ushort ExposureBiasCompensation = 0x5010;
		public const ushort DateTime = 0x5011;
		public const ushort Contrast = 0x5014;
		public const ushort Sharpness = 0x5015;
		/// <summary>
		/// SessionInitiatorVersionInfo and PerceivedDeviceType are properties defined by MTP, not
		/// by the vendor.
		/// </summary>
		public const ushort SessionInitiatorVersionInfo = 0xD406;
		public const ushort PerceivedDeviceType = 0xD407;

		/// <summary>
		/// Vendor property codes with gaps between them, so a missing code must not be filled in by
		/// counting.
		/// </summary>
		public const ushort LiveViewArea = 0xD009;
		public const ushort ShutterSpeed = 0xD00F;
		public const ushort DriveMode = 0xD013;
		public const ushort ExposureBrackettingMode = 0xD014;
		public const ushort ExposureBrackettingStep = 0xD015;
		public const ushort ColorTemp = 0xD018;
		public const ushort WritingFileFormatSetting = 0xD01B;
		public const ushort ExposureIndexEx = 0xD01E;
		public const ushort ImageTone = 0xD020;
		public const ushort Saturation = 0xD021;
		public const ushort Hue = 0xD022;
		public const ushort Key = 0xD023;
		public const ushort FilterEffect = 0xD024;
		public const ushort MonotoneToning = 0xD025;
		public const ushort MutedBleachBypassToning = 0xD026;
		public const ushort FineSharpness = 0xD027;
		public const ushort ExContrastHighLightAdjustment = 0xD028;
		public const ushort ExContrastShadowAdjustment = 0xD029;
		public const ushort CompositionAdjustment = 0xD02A;
		public const ushort FocusAssistMode = 0xD02B;
		public const ushort CrossProcessType = 0xD02C;
		public const ushort FilterEffectUserSetting = 0xD02D;
		public const ushort QuickViewDuration = 0xD033;
		public const ushort QuickViewRotation = 0xD034;
		public const ushort UsbLiveViewMode = 0xD035;
		public const ushort ContrastAF = 0xD036;
		public const ushort LiveViewZoom = 0xD037;
		public const ushort LiveViewMode = 0xD038;
		public const ushort MovieMode = 0xD039;
	}
}
