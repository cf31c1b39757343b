using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace RemoteAssistant.MtpDeviceUtility
{
    /// <summary>
    /// Which of the later image tones the connected camera offers.
    /// </summary>
    public class ImageToneSupport
    {
        public bool ITHarubeni { get; internal set; }
        public bool ITKaten { get; internal set; }
        public bool ITKyusyu { get; internal set; }
        public bool ITFuyuno { get; internal set; }
        public bool ITGold { get; internal set; }
    }

    /// <summary>
    /// One camera reached over MTP through the Windows Portable Devices API.
    /// </summary>
    public class MtpDevice : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly string _deviceID;

        public MtpDevice(string deviceID)
        {
            _deviceID = deviceID;
        }

        public static bool IsSupported(string deviceID, ref string modelName, out int supportLevel)
        {
            supportLevel = CameraSupportLevel.NotPentaxCamera;
            return false;
        }

        // ---- session ----
        public string Model { get; set; }
        public ushort ConnectResult { get; private set; }
        public string SerialNumber { get; private set; }
        public string FirmVersion { get; private set; }
        public void Connect() { }
        public void Disconnect() { }
        public void TimerInitialize() { }
        public ushort MtpGetDeviceInfo(out byte[] deviceInfo) { deviceInfo = null; return 0; }

        // ---- status ----
        public int ExposureMode { get; private set; }
        public int ProgMode { get; private set; }
        public int DriveMode { get; private set; }
        public int AFMode { get; private set; }
        public int BatteryLevel { get; private set; }
        public uint GPSState { get; private set; }
        public bool IsLS { get; private set; }
        public bool IsMonochromeModel { get; private set; }
        public bool IsDualSlot { get; private set; }
        public bool InternalDriveActivity { get; private set; }
        public uint InternalMemoryRemain { get; private set; }
        public int SD1State { get; private set; }
        public int SD2State { get; private set; }
        public int Sd1CardState { get; private set; }
        public int Sd2CardState { get; private set; }
        public int SD1Format { get; private set; }
        public int SD2Format { get; private set; }
        public uint SD1Remain { get; private set; }
        public uint SD2Remain { get; private set; }
        public bool SD1Activity { get; private set; }
        public bool SD2Activity { get; private set; }
        public int MovieSlot2Status { get; private set; }
        public bool IsShooting { get; private set; }
        public bool IsImageProcessing { get; private set; }
        public bool IsImageTransferring { get; private set; }
        public bool IsMovieMode { get; private set; }
        public bool IsMovieRecording { get; private set; }
        public bool IsMirroUpMode { get; private set; }
        public bool IsIntervalMode { get; private set; }
        public bool IsMultiCaptureMode { get; private set; }
        public bool IsMultiCapturing { get; private set; }
        public bool IsGradNDStandBy { get; private set; }
        public bool IsGradNDProcessing { get; private set; }
        public bool IsNoiseReducing { get; private set; }
        public bool IsContinuousShootingMode { get; private set; }
        public bool IsRemoteControl { get; private set; }
        public bool IsExpBracketMode { get; private set; }
        public int BracketCount { get; private set; }
        public bool IsAvChangeable { get; private set; }
        public bool IsTvChangeable { get; private set; }
        public bool IsSvChangeable { get; private set; }
        public bool IsXvChangeable { get; private set; }
        public bool IsIsoAuto { get; private set; }
        public bool IsCamBulbTimer { get; private set; }
        public string CamBulbTimerValue { get; private set; }
        public bool IsAstroTracer3 { get; private set; }
        public bool IsAstroTracer3PreExp { get; private set; }
        public bool IsAstroTracer3MainExp { get; private set; }
        public bool IsAstro3MovementDetectFailed { get; private set; }
        public bool IsAstro3ExposureTimeTooLong { get; private set; }
        public uint AstroTracerTimeLimit { get; private set; }
        public bool IsTempWarning { get; private set; }
        public bool HyperMode { get; private set; }
        public bool AdvancedHyperMode { get; private set; }
        public bool ShiftMode { get; private set; }
        public bool UserMode { get; private set; }
        public bool IsExposureStepHalf { get; private set; }
        public int CamCompositionAdjState { get; private set; }
        public int CamCompositionAdjX { get; private set; }
        public int CamCompositionAdjY { get; private set; }
        public int CamCompositionAdjR { get; private set; }
        public int CamCompositionAdjLimX { get; private set; }
        public int CamCompositionAdjLimY { get; private set; }
        public int CamCompositionAdjLimR { get; private set; }
        public bool UsbLvAfState { get; private set; }
        public int UsbLvAfResult { get; private set; }
        public int RollingState { get; private set; }
        public int CurrentColorTemperature { get; private set; }
        public int SupportImageToneNum { get; private set; }
        public ImageToneSupport ImageToneSetting { get; private set; }

        // ---- what the camera supports ----
        public bool IsExpBracketSupport { get; private set; }
        public bool IsTvBracketSupport { get; private set; }
        public bool IsAvBracketSupport { get; private set; }
        public bool IsCISatobiSupported { get; private set; }
        public bool IsPcLvHighResolutionSupported { get; private set; }
        public bool IsSelfTimerContinuousNewSupported { get; private set; }
        public bool IsRemoteContinuousNewSupported { get; private set; }
        public bool IsApertureKeepSupported { get; private set; }
        public bool IsColorTempSettingSupported { get; private set; }
        public bool IsCIDetailParameterSupported { get; private set; }
        public bool IsCompositionAdjSupported { get; private set; }
        public bool IsMovieSupported { get; private set; }
        public bool IsMovieSettingSupported { get; private set; }
        public bool IsAvailableCAFInLVZoom { get; private set; }
        public bool IsCamJudgeAreaOfCAFArea { get; private set; }

        // ---- settings ----
        public int TvCurrentIndex { get; set; }
        public int AvCurrentIndex { get; set; }
        public int SvCurrentIndex { get; set; }
        public int XvCurrentIndex { get; set; }
        public int FixedApertureIndex { get; set; }
        public List<string> TvCbxItems { get; private set; }
        public List<string> AvCbxItems { get; private set; }
        public List<string> SvCbxItems { get; private set; }
        public List<string> XvCbxItems { get; private set; }
        public List<string> ExpBracketStepCbxItems { get; private set; }
        public List<string> FocalLengthCbxItems { get; private set; }
        public string TvText { get; private set; }
        public string AvText { get; private set; }
        public string SvText { get; private set; }
        public string XvText { get; private set; }
        public int DriveModeNew { get; set; }
        public int WBMode { get; set; }
        public ushort WBColorTemp { set { } }
        public int CIMode { get; set; }
        public sbyte CISaturation { get; set; }
        public sbyte CIHue { get; set; }
        public sbyte CIKey { get; set; }
        public sbyte CIContrast { get; set; }
        public sbyte CIContrastHighlight { get; set; }
        public sbyte CIContrastShadow { get; set; }
        public sbyte CISharpness { get; set; }
        public byte CIFineSharpness { get; set; }
        public byte CIFilterEffect { get; set; }
        public sbyte CIMonotoneToning { get; set; }
        public byte CIToning { get; set; }
        public byte CICrossProcessType { get; set; }
        public short[] CIUserFilterEffect { get; set; }
        public int CamWritingFileFormat { get; set; }
        public int ImageSize { get; set; }
        public int JpegQuality { get; set; }
        public int RawKind { get; set; }
        public int CardSlotSetting { get; set; }
        public int MovieCardSlotSetting { get; set; }
        public int MoviePixSize { get; set; }
        public int MovieFrameRate { get; set; }
        public byte EvBracketMode { get; set; }
        public byte EvBracketStepCurrentIndex { get; set; }
        public int FLCurrentIdx { get; set; }
        public int LSWBMode { get; set; }
        public int LSFocusModeIndex { get; set; }
        public byte FocusPeakingMode { get; set; }
        public bool SD1WritingMode { get; set; }
        public bool SD2WritingMode { get; set; }
        public int SDWritingMode { get; set; }
        public bool SdWritingModeChanged { get; set; }
        public int CurrentWritingSlot { get; set; }

        // ---- commands ----
        public void CamRelease(bool start) { }
        public void CamAutoFocus() { }
        public void GreenButton() { }
        public bool RequestCamShutdown() { return false; }
        public bool SetMovieMode(bool on) { return false; }
        public ushort CompositionAdjustment(byte dir, byte amount, out byte resDir, out byte resAmount)
        {
            resDir = 0;
            resAmount = 0;
            return 0;
        }
        public int FocusFineTune { set { } }
        public int LSFocusControl { set { } }
        public bool CompositionAdjustmentSw { get; set; }
        public bool ApertureKeepSw { get; set; }
        public bool PreviewSw { get; set; }
        public bool TouchAFSwitch { get; set; }
        public bool IsReleaseWithAF { get; set; }
        public bool CamMessageFlag { get; set; }

        // ---- live view ----
        public bool PcLiveViewMode { get; set; }
        public MemoryStream MemStreamLVFrame { get; private set; }
        public Point LiveViewAFPosition { get; set; }
        public void RefreshLiveViewAreaInfo() { }
        public int LVActiveWidth { get; private set; }
        public int LVActiveHeight { get; private set; }
        public int CAFSpotWidth { get; private set; }
        public int CAFSpotHeight { get; private set; }
        public int CAFActiveAreaOriginX { get; private set; }
        public int CAFActiveAreaOriginY { get; private set; }
        public int CAFActiveAreaLimitX { get; private set; }
        public int CAFActiveAreaLimitY { get; private set; }
        public bool IsLVZoom { get; set; }
        public byte LvZoomMag { get; set; }

        // ---- transfer ----
        public string saveFolder { get; set; }
        public string SaveFileName { get; private set; }
        public MemoryStream MemStreamPostView { get; private set; }
        public MemoryStream MemStreamLargePostView { get; private set; }
        public byte PostViewRotate { get; private set; }
        public bool IsRawSaving { get; set; }
        public bool IsJpgSaving { get; set; }
        public bool IsTifSaving { get; set; }
        public bool IsMovieSaving { get; set; }
        public bool IsShowLargePostView { get; set; }
        public bool IsOuterViewer { get; set; }
        public string OuterViewerPath { get; set; }
        public bool Dcu5LinkSw { get; set; }
        public string Dcu5Path { get; set; }
        public bool LrPlginLinkSw { get; set; }
        public bool IsDotNet451Later { get; set; }

        private void NotifyPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
