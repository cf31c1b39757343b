/*
 * Drives a camera over MTP. It grades a device from its DeviceInfo, opens a session, polls the
 * status array on a timer and turns that array into texts, combo-box lists and indexes. It also
 * writes settings and commands back, fetches live view frames and saves captured files. Once
 * connected, exchanges run through Op, OpWithResponse, OpRead or WriteProp, which hold _sync for
 * one exchange and turn COM failures into response codes. The polled array _cond is replaced whole
 * on each read, and the value lists are rebuilt only when their inputs change. Connect comes
 * first; Disconnect stops both timers before closing the session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using PortableDeviceApiLib;
using PortableDeviceTypesLib;

namespace RemoteAssistant.MtpDeviceUtility
{
    /// <summary>
    /// Which of the later image tones the connected camera offers.
    /// </summary>
    public class ImageToneSupport
    {
        /// <summary>
        /// Set by MtpDevice.ImageToneSetting from the camera's reported tone count each time that
        /// getter is read. The internal setters keep code outside the assembly from changing them.
        /// </summary>
        public bool ITHarubeni { get; internal set; }
        public bool ITKaten { get; internal set; }
        public bool ITKyusyu { get; internal set; }
        public bool ITFuyuno { get; internal set; }
        public bool ITGold { get; internal set; }
    }

    /// <summary>
    /// One camera reached over MTP through the Windows Portable Devices API. Every operation goes
    /// through the WPD MTP-extension commands (without data, with data to read, with data to write).
    /// The camera's status is the array the vendor operation GetAllConditions returns, polled every
    /// CONDITION_POLLING_INTERVAL ms once TimerInitialize has run; each poll ends with the
    /// "ConditionChanged" notification. Other notifications: "CamParamListChanged" (a value list was
    /// rebuilt), "CameraSettingFailed" (the camera refused a setting), "DestinationFolderChanged",
    /// "LiveViewRefreshed", "LiveViewRotated", "TransferringFileNameNotified", "PostViewRefreshed",
    /// "LargePostViewRefreshed" and "FileTransferred".
    /// </summary>
    public class MtpDevice : INotifyPropertyChanged
    {
        /// <summary>
        /// Used as a general notification channel: most names raised are events such as
        /// "ConditionChanged", not properties. Handlers run on the raising thread. For status
        /// polls, live view frames and transfers that is a thread-pool thread of a
        /// System.Threading.Timer; for "CameraSettingFailed" it is the thread that wrote the
        /// setting.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // Kinds of supported camera, with the firmware each model needs at least (0: any).
        private class ModelEntry
        {
            public uint Number;
            public string Name;
            public double MinFirmware;
            /// <summary>
            /// A CameraSupportLevel value. Grade returns it for a known model whose firmware is new
            /// enough, and SetModelFlags derives most capability flags from it.
            /// </summary>
            public int Kind;
            /// <summary>
            /// True for models with two card slots. Single-slot models report internal memory in
            /// the second slot's status fields, which InternalDriveActivity relies on.
            /// </summary>
            public bool DualSlot;
            public ModelEntry(uint number, string name, double minFirmware, int kind, bool dualSlot)
            {
                Number = number; Name = name; MinFirmware = minFirmware; Kind = kind; DualSlot = dualSlot;
            }
        }

        /// <summary>
        /// Grade finds the entry by model number with Array.Find, so the first matching number
        /// wins. A MinFirmware of 0 lets any firmware through, because FirmwareOf never returns
        /// less than 0.
        /// </summary>
        private static readonly ModelEntry[] Models =
        {
            new ModelEntry(Defines.MODELNO_645D, Defines.MODEL_645D, 0, CameraSupportLevel.SupportedCameraOld, true),
            new ModelEntry(Defines.MODELNO_K_3, Defines.MODEL_K_3, 0, CameraSupportLevel.SupportedCameraOld, true),
            new ModelEntry(Defines.MODELNO_645Z, Defines.MODEL_645Z, Defines.FWVER_645Z, CameraSupportLevel.SupportedCameraOld, true),
            new ModelEntry(Defines.MODELNO_FF, Defines.MODEL_FF, Defines.FWVER_FF, CameraSupportLevel.SupportedCameraNew, true),
            new ModelEntry(Defines.MODELNO_FFII, Defines.MODEL_FFII, 0, CameraSupportLevel.SupportedCameraNew, true),
            new ModelEntry(Defines.MODELNO_K70, Defines.MODEL_K70, 0, CameraSupportLevel.SupportedCameraNew, false),
            new ModelEntry(Defines.MODELNO_KF, Defines.MODEL_KF, 0, CameraSupportLevel.SupportedCameraNew, false),
            new ModelEntry(Defines.MODELNO_KP, Defines.MODEL_KP, Defines.FWVER_KP, CameraSupportLevel.SupportedCameraNew, false),
            new ModelEntry(Defines.MODELNO_K_3III, Defines.MODEL_K_3III, 0, CameraSupportLevel.SupportedCameraNew, true),
            new ModelEntry(Defines.MODELNO_K_3III_MONO, Defines.MODEL_K_3III_MONO, 0, CameraSupportLevel.SupportedCameraNew, true),
            new ModelEntry(Defines.MODELNO_GRIII, Defines.MODEL_GRIII, 0, CameraSupportLevel.SupportedCameraNew, false),
            new ModelEntry(Defines.MODELNO_G900SE, Defines.MODEL_G900SE, 0, CameraSupportLevel.SupportedCameraLS, false),
        };

        // The MTP DeviceInfo dataset, as far as it is read here.
        private class DeviceInfoDataset
        {
            /// <summary>
            /// Compared with PENTAX_VENDOR_ID in Grade; any other extension grades the device as
            /// NotPentaxCamera.
            /// </summary>
            public uint VendorExtensionID;
            /// <summary>
            /// Read by SupportsOp and Supports; the capability flags set in SetModelFlags come from
            /// these two lists.
            /// </summary>
            public List<ushort> OperationsSupported = new List<ushort>();
            public List<ushort> DevicePropertiesSupported = new List<ushort>();
            /// <summary>
            /// The strings start empty, and DatasetReader.Str never returns null, so the Trim calls
            /// in Grade and FirmwareOf need no null test.
            /// </summary>
            public string Manufacturer = "";
            public string Model = "";
            public string DeviceVersion = "";
            public string SerialNumber = "";
        }

        // Tasks of the vendor operation InvokeCameraTask.
        private const uint CameraTaskGreenButton = 1;
        private const uint CameraTaskPreview = 2;
        // The session this program opens.
        private const uint SessionID = 1;

        private readonly string _deviceID;
        /// <summary>
        /// Guards _device and every exchange with it. Monitor locks are re-entrant, so a method
        /// that already holds it (Connect, PollCondition) can call OpRead and the other helpers
        /// without blocking itself, while other threads wait their turn.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Used only with Monitor.TryEnter in ConditionTimerTick. It drops a tick while the
        /// previous poll, including any file transfer that poll started, is still running.
        /// </summary>
        private readonly object _pollGate = new object();
        private PortableDeviceClass _device;
        private DeviceInfoDataset _info;
        private ModelEntry _model;
        /// <summary>
        /// Status array from GetAllConditions. ReadConditions replaces the whole array and never
        /// edits it in place, so C, which copies the reference once, always reads from one
        /// snapshot. It starts empty, so every status property reads 0 before the first read.
        /// </summary>
        private uint[] _cond = new uint[0];
        private Timer _conditionTimer;
        private Timer _lvTimer;
        /// <summary>
        /// True while this program has USB live view on. Each live view tick checks it before
        /// fetching a frame, PollCondition uses it to decide on "LiveViewRotated", and Disconnect
        /// uses it to switch live view off.
        /// </summary>
        private bool _pcLiveView;
        /// <summary>
        /// The inputs of the last list build, joined as text. It is null at first, so the first
        /// RebuildValueLists call always builds and returns true.
        /// </summary>
        private string _listKey;
        /// <summary>
        /// The last slot mask and roll-sensor value seen. PollCondition compares each new read with
        /// them to detect a change, and Connect seeds both so the first poll reports no false
        /// change.
        /// </summary>
        private uint _lastSlotWritingMode;
        private uint _lastRolling;
        private string _saveFolder;

        // Value tables behind the lists: Tv as seconds num/den, Av as F x10, Sv as ISO, Xv and the
        // bracket step in steps of one third or one half EV.
        private List<uint[]> _tvValues = new List<uint[]>();
        /// <summary>
        /// Each value list here, and _tvValues above, lines up index for index with its *CbxItems
        /// list, so a combo index given to a *CurrentIndex setter picks the value at the same
        /// position. The setters copy the list reference first, because the poll thread may swap in
        /// new lists at any time.
        /// </summary>
        private List<uint> _avValues = new List<uint>();
        private List<uint> _svValues = new List<uint>();
        private List<int> _xvValues = new List<int>();
        private List<int> _bktValues = new List<int>();
        /// <summary>
        /// Focal lengths in 1/100 mm, read only for LS cameras. Otherwise the list stays empty and
        /// FLCurrentIdx reads -1.
        /// </summary>
        private List<uint> _flValues = new List<uint>();
        /// <summary>
        /// 3 for 1/3 EV and 2 for 1/2 EV. The Xv and bracket entries are step counts, divided by
        /// this for display and scaled by it when sent.
        /// </summary>
        private int _evSteps = 3;

        public MtpDevice(string deviceID)
        {
            // Touches no device: the lists stay empty and the status reads 0 until Connect fills
            // them. ImageToneSetting gets its instance here, so its getter never returns null.
            _deviceID = deviceID;
            ImageToneSetting = new ImageToneSupport();
            TvCbxItems = new List<string>();
            AvCbxItems = new List<string>();
            SvCbxItems = new List<string>();
            XvCbxItems = new List<string>();
            ExpBracketStepCbxItems = new List<string>();
            FocalLengthCbxItems = new List<string>();
        }

        #region Finding

        /// <summary>
        /// Opens the device, reads its DeviceInfo and grades it with CameraSupportLevel. modelName gets
        /// the model's name when the model is known. True for a supported camera.
        /// </summary>
        public static bool IsSupported(string deviceID, ref string modelName, out int supportLevel)
        {
            supportLevel = CameraSupportLevel.NotPentaxCamera;
            // Opens a separate connection just for this check, and the finally block closes it
            // even when parsing throws. An exception from OpenDevice itself reaches the caller
            // with nothing to close.
            PortableDeviceClass device = OpenDevice(deviceID);
            try
            {
                byte[] data;
                // Only GetDeviceInfo is sent and no session is opened. A refused request reports
                // the device as unsupported, with supportLevel still NotPentaxCamera.
                if (ExecuteRead(device, MtpOpCode.GetDeviceInfo, new uint[0], out data) != MtpResCode.Ok)
                {
                    return false;
                }
                DeviceInfoDataset info = ParseDeviceInfo(data);
                ModelEntry model;
                supportLevel = Grade(info, out model);
                // model is also set when the firmware is too old, so the caller gets the model
                // name together with NotSupportedFWVersion.
                if (model != null)
                {
                    modelName = model.Name;
                }
                // Any level numerically at or above SupportedCameraOld counts as supported, so the
                // order of the CameraSupportLevel values matters here.
                return supportLevel >= CameraSupportLevel.SupportedCameraOld;
            }
            finally
            {
                device.Close();
            }
        }

        private static int Grade(DeviceInfoDataset info, out ModelEntry model)
        {
            // Checks run in a fixed order: vendor extension and manufacturer, then model number,
            // then firmware, and the first that fails decides the level. The model number must be
            // the whole trimmed Model string in plain digits, because NumberStyles.None accepts no
            // sign, spaces or separators.
            model = null;
            string maker = info.Manufacturer.Trim();
            if (info.VendorExtensionID != Defines.PENTAX_VENDOR_ID
                || (maker != Defines.MKR_RIM && maker != Defines.MKR_PTX && maker != Defines.MKR_RICOH))
            {
                return CameraSupportLevel.NotPentaxCamera;
            }
            uint number;
            if (uint.TryParse(info.Model.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                model = Array.Find(Models, m => m.Number == number);
            }
            if (model == null)
            {
                return CameraSupportLevel.NotSupportedCamera;
            }
            // A known model with older firmware still leaves model set, so the caller can name the
            // camera.
            if (FirmwareOf(info) < model.MinFirmware)
            {
                return CameraSupportLevel.NotSupportedFWVersion;
            }
            return model.Kind;
        }

        // The version string parsed to a double, e.g. "1.23" to 1.23; 0 when it does not parse.
        private static double FirmwareOf(DeviceInfoDataset info)
        {
            // Keeps only the leading run of digits and dots, so trailing text is ignored: "1.23
            // build" becomes "1.23" and parses as 1.23. With no leading digit nothing is kept and
            // the result is 0, which is below any MinFirmware other than 0.
            string text = info.DeviceVersion.Trim();
            int end = 0;
            while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.'))
            {
                end++;
            }
            double version;
            return double.TryParse(text.Substring(0, end), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out version) ? version : 0;
        }

        #endregion

        #region Session

        /// <summary>
        /// Connect only fills this when it is still null, so a name set before connecting is kept.
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// Set to Undefined at the start of Connect, then to the first code that was not Ok, or to
        /// Ok after a full success.
        /// </summary>
        public ushort ConnectResult { get; private set; }
        public string SerialNumber { get; private set; }
        public string FirmVersion { get; private set; }

        /// <summary>
        /// Opens the device and the session, switches the vendor mode on and reads the status and the
        /// value lists. Throws when the camera refuses; ConnectResult then holds its response code.
        /// </summary>
        public void Connect()
        {
            lock (_sync)
            {
                // Cleared first, so a failure in OpenDevice, which throws before any response
                // arrives, leaves Undefined rather than an earlier attempt's code.
                ConnectResult = MtpResCode.Undefined;
                // Opened before the try block, so a failure here leaves no device to close.
                _device = OpenDevice(_deviceID);
                try
                {
                    byte[] data;
                    ushort result = ExecuteRead(_device, MtpOpCode.GetDeviceInfo, new uint[0], out data);
                    if (result == MtpResCode.Ok)
                    {
                        _info = ParseDeviceInfo(data);
                        // The grade is not checked here. An unknown model leaves _model null, and
                        // SetModelFlags then treats the camera as an old-kind model.
                        Grade(_info, out _model);
                        SerialNumber = _info.SerialNumber;
                        FirmVersion = _info.DeviceVersion;
                        if (Model == null && _model != null)
                        {
                            Model = _model.Name;
                        }
                        uint[] unused;
                        // SessionAlreadyOpen counts as success, so connecting again to a camera
                        // that still has session 1 open carries on with that session.
                        result = Execute(_device, MtpOpCode.OpenSession, new uint[] { SessionID }, out unused);
                        if (result == MtpResCode.SessionAlreadyOpen)
                        {
                            result = MtpResCode.Ok;
                        }
                    }
                    // Each step runs only if the previous one returned Ok, so result ends up as
                    // the first refusal's code.
                    if (result == MtpResCode.Ok)
                    {
                        uint[] unused;
                        result = Execute(_device, MtpOpCode.SetVelravoVendorMode, new uint[] { Defines.PENTAX_VENDOR_ON }, out unused);
                    }
                    if (result == MtpResCode.Ok)
                    {
                        result = ReadConditions();
                    }
                    ConnectResult = result;
                    if (result != MtpResCode.Ok)
                    {
                        throw new InvalidOperationException(string.Format("The camera refused the connection (0x{0:X4}).", result));
                    }
                    // SetModelFlags must come before RebuildValueLists, which checks IsLS to
                    // decide whether to read the focal lengths.
                    SetModelFlags();
                    // Seeding these from the first status read keeps the first poll from reporting
                    // a slot or rotation change that did not happen.
                    _lastSlotWritingMode = C(ConditionIndex.SLOT_WRITING_MODE);
                    _lastRolling = C(ConditionIndex.ROLL_SENSOR);
                    RebuildValueLists();
                }
                catch
                {
                    // Also runs for a COMException thrown by Send. The device is closed and
                    // _device set to null, so later operations return SessionNotOpen instead of
                    // touching it. The session on the camera side is not closed here.
                    CloseDevice();
                    throw;
                }
            }
        }

        /// <summary>
        /// Stops the timers, switches the vendor mode off and closes the session and the device.
        /// </summary>
        public void Disconnect()
        {
            // The timers are stopped before _sync is taken. Their callbacks take _sync, and
            // StopTimer waits up to a second for a running callback, so holding the lock here
            // would make that wait run out.
            StopTimer(ref _lvTimer);
            StopTimer(ref _conditionTimer);
            lock (_sync)
            {
                if (_device == null)
                {
                    return;
                }
                // Switches the camera out of USB live view if this program turned it on; the live
                // view timer is already stopped at this point.
                if (_pcLiveView)
                {
                    _pcLiveView = false;
                    WriteProp(MtpDevPropCode.UsbLiveViewMode, new byte[] { 0 });
                }
                // The results are ignored. Each call returns a code instead of throwing, so the
                // device is closed even when the camera has already gone.
                Op(MtpOpCode.SetVelravoVendorMode, Defines.PENTAX_VENDOR_OFF);
                Op(MtpOpCode.CloseSession);
                CloseDevice();
            }
        }

        /// <summary>
        /// Starts polling the camera's status.
        /// </summary>
        public void TimerInitialize()
        {
            // Replaces any running poll timer. The first tick comes after one full interval. Ticks
            // before Connect or after Disconnect find _device null and do nothing.
            StopTimer(ref _conditionTimer);
            _conditionTimer = new Timer(ConditionTimerTick, null, Defines.CONDITION_POLLING_INTERVAL, Defines.CONDITION_POLLING_INTERVAL);
        }

        /// <summary>
        /// Reads the DeviceInfo dataset; returns the response code (not Ok when the camera is gone).
        /// </summary>
        public ushort MtpGetDeviceInfo(out byte[] deviceInfo)
        {
            // Goes through OpRead, so with no open device it returns SessionNotOpen, and a COM
            // failure comes back as GeneralError rather than an exception.
            return OpRead(MtpOpCode.GetDeviceInfo, out deviceInfo);
        }

        private void CloseDevice()
        {
            if (_device != null)
            {
                try
                {
                    // Close can throw a COMException when the camera is already unplugged. That
                    // failure is ignored so that _device is still cleared.
                    _device.Close();
                }
                catch (COMException)
                {
                }
                _device = null;
            }
        }

        private static void StopTimer(ref Timer timer)
        {
            Timer t = timer;
            // The field is cleared before the wait, so nothing reads a timer that is being
            // disposed.
            timer = null;
            if (t != null)
            {
                // A callback still running after the wait sets the event later, so it is disposed
                // only once it was set.
                ManualResetEvent done = new ManualResetEvent(false);
                // Timer.Dispose(WaitHandle) signals the event once every pending callback has
                // finished; the wait is capped at 1000 ms.
                t.Dispose(done);
                if (done.WaitOne(1000))
                {
                    done.Dispose();
                }
            }
        }

        private void ConditionTimerTick(object state)
        {
            // System.Threading.Timer starts a callback each period even if the last one is still
            // running. TryEnter drops this tick instead of queuing it behind a slow poll or a long
            // file transfer.
            if (Monitor.TryEnter(_pollGate))
            {
                try
                {
                    PollCondition();
                }
                finally
                {
                    Monitor.Exit(_pollGate);
                }
            }
        }

        /// <summary>
        /// One status poll: reads the status, rebuilds the value lists when their base changed,
        /// fetches a new object the camera reports, and notifies "ConditionChanged".
        /// </summary>
        internal void PollCondition()
        {
            bool listChanged;
            bool rotated = false;
            uint candidate = 0;
            bool transfer;
            // Everything that needs the device and _cond is gathered under _sync. The
            // notifications and the transfer run after the lock is released, so other threads can
            // use the device while handlers run.
            lock (_sync)
            {
                // A lost device or a failed read ends the poll silently: no "ConditionChanged" is
                // raised, and the last snapshot stays in _cond.
                if (_device == null || ReadConditions() != MtpResCode.Ok)
                {
                    return;
                }
                uint slots = C(ConditionIndex.SLOT_WRITING_MODE);
                if (slots != _lastSlotWritingMode)
                {
                    _lastSlotWritingMode = slots;
                    // This class only ever sets the flag; clearing it is left to whoever reads it.
                    SdWritingModeChanged = true;
                }
                uint rolling = C(ConditionIndex.ROLL_SENSOR);
                if (rolling != _lastRolling)
                {
                    _lastRolling = rolling;
                    // Rotation is reported only while PC live view runs.
                    rotated = _pcLiveView;
                }
                // Runs under _sync because, for LS cameras, it may call ReadFocalLengths, which
                // re-enters the lock.
                listChanged = RebuildValueLists();
                // The flag and the handle come from the same snapshot, so the handle belongs to
                // the object that was flagged.
                transfer = C(ConditionIndex.TRANS_CD_OBJ_FLAG) != 0;
                candidate = C(ConditionIndex.TRANS_CD_OBJ_HNDL);
            }
            if (listChanged)
            {
                NotifyPropertyChanged("CamParamListChanged");
            }
            if (rotated)
            {
                NotifyPropertyChanged("LiveViewRotated");
            }
            if (transfer)
            {
                // Each operation inside takes _sync on its own, so live view ticks and setting
                // writes can slip in between the blocks of a long file. _pollGate stays held, so
                // no other poll starts until the transfer ends.
                TransferObject(candidate);
            }
            // Raised on every successful poll, after any transfer has finished.
            NotifyPropertyChanged("ConditionChanged");
        }

        private ushort ReadConditions()
        {
            byte[] data;
            ushort result = OpRead(MtpOpCode.GetAllConditions, out data);
            if (result == MtpResCode.Ok)
            {
                // Four bytes per value, copied in machine byte order, which on Windows is
                // little-endian like MTP. Bytes past the last whole value are dropped: 10 bytes
                // give 2 values.
                uint[] cond = new uint[data.Length / 4];
                Buffer.BlockCopy(data, 0, cond, 0, cond.Length * 4);
                // Assigned only on success, so a failed read keeps the previous snapshot.
                _cond = cond;
            }
            return result;
        }

        // One 32-bit value of the status array; 0 past its end.
        private uint C(int index)
        {
            // The reference is copied once, so a concurrent ReadConditions cannot swap the array
            // between the bounds check and the read.
            uint[] cond = _cond;
            return index < cond.Length ? cond[index] : 0;
        }

        private bool Bit(int index, uint mask)
        {
            return (C(index) & mask) != 0;
        }

        /// <summary>
        /// False until Connect has parsed the DeviceInfo.
        /// </summary>
        private bool Supports(ushort propCode)
        {
            return _info != null && _info.DevicePropertiesSupported.Contains(propCode);
        }

        private bool SupportsOp(ushort opCode)
        {
            return _info != null && _info.OperationsSupported.Contains(opCode);
        }

        // What the model and the DeviceInfo say the camera can do.
        private void SetModelFlags()
        {
            // An unknown model is handled as an old-kind camera, so IsLS and every flag taken from
            // isNew are false for it.
            int kind = (_model != null) ? _model.Kind : CameraSupportLevel.SupportedCameraOld;
            bool isNew = kind == CameraSupportLevel.SupportedCameraNew;
            IsLS = kind == CameraSupportLevel.SupportedCameraLS;
            IsMonochromeModel = _model != null && _model.Number == Defines.MODELNO_K_3III_MONO;
            IsDualSlot = _model != null && _model.DualSlot;
            IsExpBracketSupport = Supports(MtpDevPropCode.ExposureBrackettingMode);
            // Tv and Av bracketing need both the bracketing property and a new-kind model.
            IsTvBracketSupport = IsExpBracketSupport && isNew;
            IsAvBracketSupport = IsExpBracketSupport && isNew;
            IsColorTempSettingSupported = Supports(MtpDevPropCode.ColorTemp);
            IsCIDetailParameterSupported = Supports(MtpDevPropCode.Saturation);
            IsCompositionAdjSupported = Supports(MtpDevPropCode.CompositionAdjustment);
            IsMovieSupported = Supports(MtpDevPropCode.MovieMode);
            IsMovieSettingSupported = IsMovieSupported && isNew;
            IsApertureKeepSupported = SupportsOp(MtpOpCode.SetFlagToKeepAperturePosition);
            IsPcLvHighResolutionSupported = isNew;
            IsSelfTimerContinuousNewSupported = isNew;
            IsRemoteContinuousNewSupported = isNew;
            IsAvailableCAFInLVZoom = isNew;
            IsCamJudgeAreaOfCAFArea = isNew;
            // Only three models have a firmware threshold for the Satobi tone. Any other model
            // leaves 0, and the flag stays false.
            double satobi = 0;
            if (_model != null && _model.Number == Defines.MODELNO_K_3III) satobi = Defines.FWVER_K_3III_SATOBI;
            if (_model != null && _model.Number == Defines.MODELNO_FF) satobi = Defines.FWVER_FF_SATOBI;
            if (_model != null && _model.Number == Defines.MODELNO_FFII) satobi = Defines.FWVER_FFII_SATOBI;
            IsCISatobiSupported = satobi > 0 && FirmwareOf(_info) >= satobi;
        }

        #endregion

        #region Status

        public int ExposureMode { get { return (int)C(ConditionIndex.EXPOSURE_MODE); } }
        public int ProgMode { get { return (int)C(ConditionIndex.PROGRAM_MODE); } }
        public int DriveMode { get { return (int)C(ConditionIndex.FIXED_DRIVE_MODE); } }
        public int AFMode { get { return (int)C(ConditionIndex.AF_MODE); } }
        public int BatteryLevel { get { return (int)C(ConditionIndex.BATTERY_INFO); } }
        // 0: out of range, 1: ready, 2: positioning.
        public uint GPSState { get { return (C(ConditionIndex.MODE_ENABLE_INFO) & ModeEnableInfo.GPSState) >> 7; } }
        public bool IsLS { get; private set; }
        public bool IsMonochromeModel { get; private set; }
        public bool IsDualSlot { get; private set; }
        // Single-slot cameras report their internal memory in the second slot's place.
        public bool InternalDriveActivity { get { return !IsDualSlot && C(ConditionIndex.SD2_ACTIVITY) != 0; } }
        public uint InternalMemoryRemain { get { return C(ConditionIndex.SD2_REMAIN); } }
        // 0: no card, 1: a card (card state 3 protected or 4 normal).
        public int SD1State { get { return Sd1CardState >= 3 ? 1 : 0; } }
        public int SD2State { get { return Sd2CardState >= 3 ? 1 : 0; } }
        // 0 to 2: no card, 3: protected, 4: normal.
        public int Sd1CardState { get { return (int)C(ConditionIndex.SD1_CARD_STATE); } }
        public int Sd2CardState { get { return (int)C(ConditionIndex.SD2_CARD_STATE); } }
        public int SD1Format { get { return (int)C(ConditionIndex.SD1_FORMAT); } }
        public int SD2Format { get { return (int)C(ConditionIndex.SD2_FORMAT); } }
        public uint SD1Remain { get { return C(ConditionIndex.SD1_REMAIN); } }
        public uint SD2Remain { get { return C(ConditionIndex.SD2_REMAIN); } }
        public bool SD1Activity { get { return C(ConditionIndex.SD1_ACTIVITY) != 0; } }
        public bool SD2Activity { get { return C(ConditionIndex.SD2_ACTIVITY) != 0; } }
        public bool IsShooting { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.Shooting); } }
        public bool IsImageProcessing { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.ImageProcessing); } }
        public bool IsImageTransferring { get { return C(ConditionIndex.TRANS_CD_OBJ_FLAG) != 0; } }
        public bool IsMovieMode { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.MovieMode); } }
        public bool IsMovieRecording
        {
            get
            {
                // Either the capture-mode bit or the second DSP state reporting recording is
                // enough.
                return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.MovieRecording)
                    || C(ConditionIndex.DSP_STATE_2) == DSPState2.MovieRecording;
            }
        }
        public bool IsMirroUpMode { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.MirroUpMode); } }
        public bool IsIntervalMode { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.IntervalMode); } }
        public bool IsMultiCaptureMode { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.MultiCaptureMode); } }
        public bool IsMultiCapturing { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.MultiCapturing); } }
        public bool IsGradNDStandBy { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.GradNDStandBy); } }
        public bool IsGradNDProcessing { get { return Bit(ConditionIndex.CAPTURE_MODE_INFO, CaptureModeInfo.GradNDProcessing); } }
        // Noise reduction runs as the image processing after a shot.
        public bool IsNoiseReducing { get { return IsImageProcessing; } }
        public bool IsContinuousShootingMode
        {
            get
            {
                // A range counts every NewDriveMode code numerically between its bounds, so
                // inserting or renumbering codes changes what matches. Continuous_High to
                // Continuous_Low and SelfTimerContinuous_Hi to RemoteControlCont_Lo are taken as
                // ranges; the other codes are matched one by one.
                uint d = C(ConditionIndex.DRIVE_MODE_NEW);
                return (d >= NewDriveMode.Continuous_High && d <= NewDriveMode.Continuous_Low)
                    || d == NewDriveMode.RemoteControlContinuous || d == NewDriveMode.MultiExposureContinuous
                    || d == NewDriveMode.SelfTimerContinuous
                    || (d >= NewDriveMode.SelfTimerContinuous_Hi && d <= NewDriveMode.RemoteControlCont_Lo);
            }
        }
        public bool IsRemoteControl
        {
            get
            {
                uint d = C(ConditionIndex.DRIVE_MODE_NEW);
                // Mixes single codes with one range, RemoteControl3secCont_Hi to
                // MotionBracketRemote. Every code numerically between those bounds counts as
                // remote control.
                return d == NewDriveMode.RemoteControlBracket || d == NewDriveMode.RemoteControl
                    || d == NewDriveMode.RemoteControl_3sec || d == NewDriveMode.RemoteControlContinuous
                    || d == NewDriveMode.RemoteControlMirrorUp || d == NewDriveMode.RemoteControlMultiExp
                    || d == NewDriveMode.RemoteControl3secBracket
                    || (d >= NewDriveMode.RemoteControl3secCont_Hi && d <= NewDriveMode.MotionBracketRemote)
                    || d == NewDriveMode.MirrorUpRemoteControl3sec || d == NewDriveMode.RemoteControl3secMultiExp;
            }
        }
        // Exposure bracketing is a drive mode.
        public bool IsExpBracketMode
        {
            get
            {
                uint d = C(ConditionIndex.DRIVE_MODE_NEW);
                return d == NewDriveMode.ExpBracket || d == NewDriveMode.SelfTimerExpBracket
                    || d == NewDriveMode.RemoteControlBracket || d == NewDriveMode.SelfTimer2secBracket
                    || d == NewDriveMode.RemoteControl3secBracket;
            }
        }
        public int BracketCount { get { return (int)C(ConditionIndex.BRACKET_SHOTS); } }
        public bool IsAvChangeable { get { return Bit(ConditionIndex.MODE_ENABLE_INFO, ModeEnableInfo.AvChangeable); } }
        public bool IsTvChangeable { get { return Bit(ConditionIndex.MODE_ENABLE_INFO, ModeEnableInfo.TvChangeable); } }
        public bool IsSvChangeable { get { return Bit(ConditionIndex.MODE_ENABLE_INFO, ModeEnableInfo.SvChangeable); } }
        public bool IsXvChangeable { get { return Bit(ConditionIndex.MODE_ENABLE_INFO, ModeEnableInfo.XvChangeable); } }
        // ISO setting 0 is AUTO.
        public bool IsIsoAuto { get { return C(ConditionIndex.ISO_SETTING) == 0; } }
        public bool IsCamBulbTimer { get { return Bit(ConditionIndex.MODE_ENABLE_INFO, ModeEnableInfo.BulbTimer); } }
        // With the camera's bulb timer on, the calculated Tv is the timer's time.
        public string CamBulbTimerValue
        {
            get
            {
                uint den = C(ConditionIndex.TV_CALCULATED_DEN);
                // Unsigned division drops the fraction, so the time is in whole seconds: 605/2
                // gives 302 s, shown as "00:05:02". A zero denominator shows "00:00:00".
                return TimeSpan.FromSeconds(den == 0 ? 0 : C(ConditionIndex.TV_CALCULATED_NUM) / den).ToString();
            }
        }
        public bool IsAstroTracer3 { get { return Bit(ConditionIndex.MODE_ENABLE_INFO, ModeEnableInfo.AstroTracer3); } }
        public bool IsAstroTracer3PreExp { get { return C(ConditionIndex.DSP_STATE_2) == DSPState2.AstroTracerType3PreExposing; } }
        public bool IsAstroTracer3MainExp { get { return C(ConditionIndex.DSP_STATE_2) == DSPState2.AstroTracerType3MainExposing; } }
        public bool IsAstro3MovementDetectFailed { get { return Bit(ConditionIndex.EXAEINFO_CALCULATED, ExtraCalculatedAEInfo.AT3MovementDetectionFailed); } }
        public bool IsAstro3ExposureTimeTooLong { get { return Bit(ConditionIndex.EXAEINFO_CALCULATED, ExtraCalculatedAEInfo.AT3ExposureTimeTooLong); } }
        public uint AstroTracerTimeLimit { get { return C(ConditionIndex.ASTROTRACER_TIMELIMIT); } }
        public bool IsTempWarning { get { return C(ConditionIndex.TEMPERATURE_WARNING) != 0; } }
        public bool HyperMode
        {
            get
            {
                uint m = C(ConditionIndex.EXPOSURE_MODE);
                // Matches four exact exposure-mode codes, while AdvancedHyperMode below takes a
                // numeric range.
                return m == ExpMode.HyP || m == ExpMode.HypTv || m == ExpMode.HypAv || m == ExpMode.HypSv;
            }
        }
        public bool AdvancedHyperMode
        {
            get
            {
                uint m = C(ConditionIndex.EXPOSURE_MODE);
                return m >= ExpMode.AdvHypP && m <= ExpMode.AdvHypSv;
            }
        }
        public bool ShiftMode { get { return Bit(ConditionIndex.EXAEINFO_CALCULATED, ExtraCalculatedAEInfo.ProgramShift); } }
        public bool UserMode { get { return C(ConditionIndex.USER_MODE) != 0; } }
        // Exposure step 0: 1/3 EV, 1: 1/2 EV.
        public bool IsExposureStepHalf { get { return C(ConditionIndex.EXPOSURE_STEP) == 1; } }
        public int CamCompositionAdjState { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_FLAG); } }
        public int CamCompositionAdjX { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_X); } }
        public int CamCompositionAdjY { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_Y); } }
        public int CamCompositionAdjR { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_R); } }
        public int CamCompositionAdjLimX { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_LMT_X); } }
        public int CamCompositionAdjLimY { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_LMT_Y); } }
        public int CamCompositionAdjLimR { get { return (int)C(ConditionIndex.COMPOSITION_ADJ_LMT_R); } }
        // Live view contrast AF: bit 0 set while AF runs; bits 8-15 the result (1: in focus, 2: failed).
        public bool UsbLvAfState { get { return Bit(ConditionIndex.USBLV_CAF_INFO, 0x1); } }
        public int UsbLvAfResult { get { return (int)((C(ConditionIndex.USBLV_CAF_INFO) >> 8) & 0xFF); } }
        public int RollingState { get { return (int)C(ConditionIndex.ROLL_SENSOR); } }
        public int CurrentColorTemperature { get { return (int)C(ConditionIndex.COLOR_TEMPERATURE); } }
        // The number of image tones the camera offers, in the order of their codes as read back.
        public int SupportImageToneNum { get { return (int)C(ConditionIndex.CALCULATED_SUPPORT_IMAGE_TONE_NUM); } }
        public ImageToneSupport ImageToneSetting
        {
            get
            {
                // Recomputed on every read and written into the one shared instance, so a
                // reference kept from an earlier read changes too. A tone counts as offered when
                // its read-back code is below the reported count.
                int n = SupportImageToneNum;
                _imageTones.ITHarubeni = n > ImageToneMode.GetHarubeni;
                _imageTones.ITKaten = n > ImageToneMode.GetKaten;
                _imageTones.ITKyusyu = n > ImageToneMode.GetKyusyu;
                _imageTones.ITFuyuno = n > ImageToneMode.GetFuyuno;
                _imageTones.ITGold = n > ImageToneMode.GetGold;
                return _imageTones;
            }
            private set { _imageTones = value; }
        }
        private ImageToneSupport _imageTones;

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

        #endregion

        #region Value lists

        /// <summary>
        /// Shutter speeds as {seconds numerator, denominator}, fastest first, in 1/3 EV steps.
        /// RebuildValueLists keeps the entries at or slower than the camera's fastest speed.
        /// </summary>
        private static readonly uint[][] TvThird =
        {
            new uint[] { 1, 8000 }, new uint[] { 1, 6400 }, new uint[] { 1, 5000 }, new uint[] { 1, 4000 }, new uint[] { 1, 3200 },
            new uint[] { 1, 2500 }, new uint[] { 1, 2000 }, new uint[] { 1, 1600 }, new uint[] { 1, 1250 }, new uint[] { 1, 1000 },
            new uint[] { 1, 800 }, new uint[] { 1, 640 }, new uint[] { 1, 500 }, new uint[] { 1, 400 }, new uint[] { 1, 320 },
            new uint[] { 1, 250 }, new uint[] { 1, 200 }, new uint[] { 1, 160 }, new uint[] { 1, 125 }, new uint[] { 1, 100 },
            new uint[] { 1, 80 }, new uint[] { 1, 60 }, new uint[] { 1, 50 }, new uint[] { 1, 40 }, new uint[] { 1, 30 },
            new uint[] { 1, 25 }, new uint[] { 1, 20 }, new uint[] { 1, 15 }, new uint[] { 1, 13 }, new uint[] { 1, 10 },
            new uint[] { 1, 8 }, new uint[] { 1, 6 }, new uint[] { 1, 5 }, new uint[] { 1, 4 }, new uint[] { 3, 10 },
            new uint[] { 4, 10 }, new uint[] { 5, 10 }, new uint[] { 6, 10 }, new uint[] { 8, 10 }, new uint[] { 1, 1 },
            new uint[] { 13, 10 }, new uint[] { 16, 10 }, new uint[] { 2, 1 }, new uint[] { 25, 10 }, new uint[] { 32, 10 },
            new uint[] { 4, 1 }, new uint[] { 5, 1 }, new uint[] { 6, 1 }, new uint[] { 8, 1 }, new uint[] { 10, 1 },
            new uint[] { 13, 1 }, new uint[] { 15, 1 }, new uint[] { 20, 1 }, new uint[] { 25, 1 }, new uint[] { 30, 1 },
        };
        /// <summary>
        /// The same speeds in 1/2 EV steps, used when IsExposureStepHalf is true.
        /// </summary>
        private static readonly uint[][] TvHalf =
        {
            new uint[] { 1, 8000 }, new uint[] { 1, 6000 }, new uint[] { 1, 4000 }, new uint[] { 1, 3000 }, new uint[] { 1, 2000 },
            new uint[] { 1, 1500 }, new uint[] { 1, 1000 }, new uint[] { 1, 750 }, new uint[] { 1, 500 }, new uint[] { 1, 350 },
            new uint[] { 1, 250 }, new uint[] { 1, 180 }, new uint[] { 1, 125 }, new uint[] { 1, 90 }, new uint[] { 1, 60 },
            new uint[] { 1, 45 }, new uint[] { 1, 30 }, new uint[] { 1, 20 }, new uint[] { 1, 15 }, new uint[] { 1, 10 },
            new uint[] { 1, 8 }, new uint[] { 1, 6 }, new uint[] { 1, 4 }, new uint[] { 3, 10 }, new uint[] { 5, 10 },
            new uint[] { 7, 10 }, new uint[] { 1, 1 }, new uint[] { 15, 10 }, new uint[] { 2, 1 }, new uint[] { 3, 1 },
            new uint[] { 4, 1 }, new uint[] { 6, 1 }, new uint[] { 8, 1 }, new uint[] { 10, 1 }, new uint[] { 15, 1 },
            new uint[] { 20, 1 }, new uint[] { 30, 1 },
        };
        /// <summary>
        /// F-numbers times ten in 1/3 EV steps, so 56 is F5.6. Entries below the lens's open
        /// aperture are filtered out.
        /// </summary>
        private static readonly uint[] AvThird =
        {
            10, 11, 12, 14, 16, 18, 20, 22, 25, 28, 32, 35, 40, 45, 50, 56, 63, 71, 80, 90, 100, 110, 130, 140, 160,
            180, 200, 220, 250, 290, 320, 360, 400, 450,
        };
        private static readonly uint[] AvHalf =
        {
            10, 12, 14, 17, 20, 24, 28, 33, 40, 48, 56, 67, 80, 95, 110, 130, 160, 190, 220, 270, 320, 380, 450,
        };
        /// <summary>
        /// ISO in 1/3 EV steps. Every third entry is a whole stop (100, 200, 400), and only those
        /// are kept when the sensitivity step is not 0.
        /// </summary>
        private static readonly uint[] IsoThird =
        {
            100, 125, 160, 200, 250, 320, 400, 500, 640, 800, 1000, 1250, 1600, 2000, 2500, 3200, 4000, 5000, 6400,
            8000, 10000, 12800, 16000, 20000, 25600, 32000, 40000, 51200, 64000, 80000, 102400, 128000, 160000,
            204800, 256000, 320000, 409600, 512000, 640000, 819200, 1024000, 1280000, 1600000,
        };
        /// <summary>
        /// Exposure compensation spans ±5 EV and the bracket step goes up to 3 EV. With 1/3 EV
        /// steps that is -15 to +15 steps (31 items) and 1 to 9 steps.
        /// </summary>
        private const int XvRangeEv = 5;
        private const int BracketRangeEv = 3;

        /// <summary>
        /// RebuildValueLists assigns new lists instead of refilling these, so a list the UI already
        /// holds keeps its old items; read them again after "CamParamListChanged".
        /// </summary>
        public List<string> TvCbxItems { get; private set; }
        public List<string> AvCbxItems { get; private set; }
        public List<string> SvCbxItems { get; private set; }
        public List<string> XvCbxItems { get; private set; }
        public List<string> ExpBracketStepCbxItems { get; private set; }
        public List<string> FocalLengthCbxItems { get; private set; }

        /// <summary>
        /// Examples: 1/250 gives "1/250", and 13/10 gives "1.3"".
        /// </summary>
        public string TvText { get { return TvString(C(ConditionIndex.TV_CALCULATED_NUM), C(ConditionIndex.TV_CALCULATED_DEN)); } }
        /// <summary>
        /// Tenths rounds numerator × 10 / denominator, so 28/10 and 14/5 both give 28, shown as
        /// "F2.8".
        /// </summary>
        public string AvText { get { return AvString(Tenths(ConditionIndex.AV_CALCULATED_NUM, ConditionIndex.AV_CALCULATED_DEN)); } }
        public string SvText { get { return "ISO " + C(ConditionIndex.SV_CALCULATED).ToString(CultureInfo.InvariantCulture); } }
        public string XvText
        {
            get
            {
                uint den = C(ConditionIndex.XV_CALCULATED_DEN);
                // The numerator is cast to int first, so a negative compensation held in the
                // unsigned array stays negative: -2/3 gives -0.67, shown as "-0.7".
                double ev = den == 0 ? 0 : (int)C(ConditionIndex.XV_CALCULATED_NUM) / (double)den;
                return EvString(ev);
            }
        }

        // Rebuilds the lists when what they rest on changed; true when they did.
        private bool RebuildValueLists()
        {
            bool half = IsExposureStepHalf;
            uint maxNum = C(ConditionIndex.TV_CALCULATED_MAX_NUM), maxDen = C(ConditionIndex.TV_CALCULATED_MAX_DEN);
            uint open = Tenths(ConditionIndex.AV_OPEN_NUM, ConditionIndex.AV_OPEN_DEN);
            uint svStep = C(ConditionIndex.SENSITIVITY_STEP);
            // The key joins every input the lists depend on. When a poll sees the same key,
            // nothing is rebuilt and no "CamParamListChanged" follows. Focal lengths are not part
            // of the key, so an LS camera rereads them only when one of these inputs changes.
            string key = string.Join(",", half, maxNum, maxDen, open, svStep);
            if (key == _listKey)
            {
                return false;
            }
            _listKey = key;
            // Set before the lists are built, because the Xv and bracket loops and their texts
            // below use it.
            _evSteps = half ? 2 : 3;

            // The factor 0.99 keeps the fastest speed itself despite rounding in the division.
            // With a fastest speed of 1/4000 on the 1/3 EV table, 1/8000 to 1/5000 are dropped and
            // 1/4000 stays. A zero part means no limit, and every speed is kept.
            double fastest = maxDen == 0 || maxNum == 0 ? 0 : maxNum / (double)maxDen;
            _tvValues = new List<uint[]>(Array.FindAll(half ? TvHalf : TvThird, t => t[0] / (double)t[1] >= fastest * 0.99));
            // Apertures wider than the open value are dropped: an open F2.8 (28) keeps F2.8 and
            // up. An open value of 0 keeps them all.
            _avValues = new List<uint>(Array.FindAll(half ? AvHalf : AvThird, a => a >= open));
            // AUTO, then ISO in steps of 1/3 EV (sensitivity step 0) or of 1 EV.
            _svValues = new List<uint> { 0 };
            // A step of 3 picks indexes 0, 3, 6 and so on of IsoThird, the whole stops.
            for (int i = 0; i < IsoThird.Length; i += (svStep == 0) ? 1 : 3)
            {
                _svValues.Add(IsoThird[i]);
            }
            _xvValues = new List<int>();
            // Symmetric around 0: with 1/2 EV steps this gives -10 to +10.
            for (int s = -XvRangeEv * _evSteps; s <= XvRangeEv * _evSteps; s++)
            {
                _xvValues.Add(s);
            }
            _bktValues = new List<int>();
            // Starts at 1, so a bracket step of 0 is never offered. With 1/3 EV the texts run from
            // "0.3" to "3.0".
            for (int s = 1; s <= BracketRangeEv * _evSteps; s++)
            {
                _bktValues.Add(s);
            }
            TvCbxItems = _tvValues.ConvertAll(t => TvString(t[0], t[1]));
            AvCbxItems = _avValues.ConvertAll(a => AvString(a));
            SvCbxItems = _svValues.ConvertAll(s => s == 0 ? "AUTO" : s.ToString(CultureInfo.InvariantCulture));
            XvCbxItems = _xvValues.ConvertAll(s => EvString(s / (double)_evSteps));
            ExpBracketStepCbxItems = _bktValues.ConvertAll(s => (s / (double)_evSteps).ToString("0.0", CultureInfo.InvariantCulture));
            if (IsLS)
            {
                // Read only for LS cameras; other models keep the empty focal-length list.
                _flValues = ReadFocalLengths();
                FocalLengthCbxItems = _flValues.ConvertAll(f => (f / 100.0).ToString("0.0", CultureInfo.InvariantCulture) + "mm");
            }
            return true;
        }

        // The focal lengths (1/100 mm) the lens offers, from the property's description.
        private List<uint> ReadFocalLengths()
        {
            List<uint> values = new List<uint>();
            byte[] desc;
            // Parses a PTP DevicePropDesc: property code (2 bytes), data type (2), get/set flag
            // (1), factory default, current value, form flag (1), then the form. Any failure or
            // unexpected layout returns an empty list.
            if (OpRead(MtpOpCode.GetDevicePropDesc, out desc, MtpDevPropCode.FocalLength) != MtpResCode.Ok || desc.Length < 5)
            {
                return values;
            }
            ushort type = BitConverter.ToUInt16(desc, 2);
            // Only PTP types 0x0006 (UINT32) and 0x0004 (UINT16) are read; any other type ends
            // with an empty list.
            int size = type == 0x0006 ? 4 : type == 0x0004 ? 2 : 0;
            // Skips the five header bytes, then the default and current values, each the size of
            // the data type.
            int pos = 5 + 2 * size;
            if (size == 0 || desc.Length < pos + 1)
            {
                return values;
            }
            byte form = desc[pos++];
            Func<int, uint> read = p => size == 4 ? BitConverter.ToUInt32(desc, p) : BitConverter.ToUInt16(desc, p);
            // Form flag 2 is an enumeration: a 16-bit count followed by the values. The loop stops
            // early when the data runs out.
            if (form == 2 && desc.Length >= pos + 2)
            {
                int count = BitConverter.ToUInt16(desc, pos);
                pos += 2;
                for (int i = 0; i < count && pos + size <= desc.Length; i++, pos += size)
                {
                    values.Add(read(pos));
                }
            }
            else if (form == 1 && desc.Length >= pos + 3 * size)
            {
                // Form flag 1 is a range of minimum, maximum and step, expanded into every value:
                // 1800 to 5500 with step 100 gives 38 values. A step of 0 adds nothing.
                uint min = read(pos), max = read(pos + size), step = read(pos + 2 * size);
                for (uint v = min; v <= max && step > 0; v += step)
                {
                    values.Add(v);
                }
            }
            return values;
        }

        private uint Tenths(int numIndex, int denIndex)
        {
            // Rounds to the nearest tenth: 7/2 gives 35. A zero denominator gives 0, which
            // AvCurrentIndex treats as no value.
            uint den = C(denIndex);
            return den == 0 ? 0 : (uint)Math.Round(C(numIndex) * 10.0 / den);
        }

        private static string TvString(uint num, uint den)
        {
            // A zero denominator means no value and gives an empty text.
            if (den == 0)
            {
                return "";
            }
            // Whole fractions of a second are shown as 1/den. Anything else is shown as seconds
            // with at most one decimal and a trailing quote mark: 3/10 gives "0.3"", and 2/1 gives
            // "2"".
            if (num == 1 && den > 1)
            {
                return "1/" + den.ToString(CultureInfo.InvariantCulture);
            }
            return (num / (double)den).ToString("0.#", CultureInfo.InvariantCulture) + "\"";
        }

        private static string AvString(uint tenths)
        {
            // One decimal below F10 and none from F10 up: 28 gives "F2.8", 95 gives "F9.5", and
            // 110 gives "F11".
            return "F" + (tenths / 10.0).ToString(tenths < 100 ? "0.0" : "0", CultureInfo.InvariantCulture);
        }

        private static string EvString(double ev)
        {
            string text = Math.Abs(ev).ToString("0.0", CultureInfo.InvariantCulture);
            // Values within 0.04 of 0 get no sign, so 0 shows as "0.0" instead of "+0.0"; 1/3
            // gives "+0.3".
            return ev > 0.04 ? "+" + text : ev < -0.04 ? "-" + text : text;
        }

        // Index of the nearest list value; -1 for an empty list.
        private static int Nearest<T>(List<T> values, Func<T, double> distance)
        {
            // The strict less-than below keeps the first of equally near values.
            int best = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < values.Count; i++)
            {
                double d = distance(values[i]);
                if (d < bestDistance)
                {
                    best = i;
                    bestDistance = d;
                }
            }
            return best;
        }

        public int TvCurrentIndex
        {
            get
            {
                uint num = C(ConditionIndex.TV_CALCULATED_NUM), den = C(ConditionIndex.TV_CALCULATED_DEN);
                if (num == 0 || den == 0)
                {
                    // A zero part means the camera reports no speed, and -1 leaves the combo box
                    // unselected.
                    return -1;
                }
                // Speeds are compared on a log scale, so the distance is in stops. For 1/200 on
                // the 1/2 EV table, 1/180 (0.105) wins over 1/250 (0.223).
                double tv = Math.Log(num / (double)den);
                return Nearest(_tvValues, t => Math.Abs(Math.Log(t[0] / (double)t[1]) - tv));
            }
            set
            {
                // The list reference is taken once, so the range check and the lookup use the same
                // list even if a poll rebuilds the lists meanwhile.
                List<uint[]> values = _tvValues;
                if (value >= 0 && value < values.Count)
                {
                    // Sent as two 32-bit values, numerator then denominator.
                    SetProp(MtpDevPropCode.ShutterSpeed, U32(values[value][0], values[value][1]));
                }
            }
        }

        public int AvCurrentIndex
        {
            get
            {
                uint av = Tenths(ConditionIndex.AV_CALCULATED_NUM, ConditionIndex.AV_CALCULATED_DEN);
                // Returns -1 when there is no aperture (zero denominator); otherwise the nearest
                // entry by plain difference in tenths.
                return av == 0 ? -1 : Nearest(_avValues, a => Math.Abs((double)a - av));
            }
            set
            {
                List<uint> values = _avValues;
                if (value >= 0 && value < values.Count)
                {
                    // Tenths times ten gives hundredths of an F-number, sent as 16 bits: 56 (F5.6)
                    // is sent as 560.
                    SetProp(MtpDevPropCode.FNumber, U16((ushort)(values[value] * 10)));
                }
            }
        }

        public int SvCurrentIndex
        {
            get
            {
                uint iso = C(ConditionIndex.ISO_SETTING);
                // ISO setting 0 selects AUTO at index 0. The AUTO entry's distance is
                // double.MaxValue, so a real ISO never lands on it; other values match on a log
                // scale.
                return iso == 0 ? 0 : Nearest(_svValues, s => s == 0 ? double.MaxValue : Math.Abs(Math.Log(s) - Math.Log(iso)));
            }
            set
            {
                List<uint> values = _svValues;
                if (value >= 0 && value < values.Count)
                {
                    // The AUTO entry is sent as 0.
                    SetProp(MtpDevPropCode.ExposureIndexEx, U32(values[value]));
                }
            }
        }

        public int XvCurrentIndex
        {
            get
            {
                uint den = C(ConditionIndex.XV_CALCULATED_DEN);
                // Converts the compensation to steps: -2/3 EV with thirds gives -2, which is index
                // 13 because the list starts at -15.
                double steps = den == 0 ? 0 : (int)C(ConditionIndex.XV_CALCULATED_NUM) * _evSteps / (double)den;
                return Nearest(_xvValues, s => Math.Abs(s - steps));
            }
            set
            {
                List<int> values = _xvValues;
                if (value >= 0 && value < values.Count)
                {
                    // In 1/1000 EV.
                    short bias = (short)Math.Round(values[value] * 1000.0 / _evSteps);
                    // Index 13 with thirds is -2 steps, giving round(-2000 / 3) = -667, sent as a
                    // signed 16-bit value.
                    SetProp(MtpDevPropCode.ExposureBiasCompensation, BitConverter.GetBytes(bias));
                }
            }
        }

        public byte EvBracketStepCurrentIndex
        {
            get
            {
                uint den = C(ConditionIndex.EXP_BRACKET_STEP_DEN);
                double steps = den == 0 ? 0 : C(ConditionIndex.EXP_BRACKET_STEP_NUM) * _evSteps / (double)den;
                // Math.Max(0, …) turns an empty list's -1 into 0, because a byte cannot hold -1.
                return (byte)Math.Max(0, Nearest(_bktValues, s => Math.Abs(s - steps)));
            }
            set
            {
                List<int> values = _bktValues;
                // The index is a byte, so only the upper bound needs checking. The step goes out
                // as the step count over steps per EV: index 1 with thirds sends 2 and 3.
                if (value < values.Count)
                {
                    SetProp(MtpDevPropCode.ExposureBrackettingStep, U32((uint)values[value], (uint)_evSteps));
                }
            }
        }

        public int FLCurrentIdx
        {
            get
            {
                uint den = C(ConditionIndex.FOCAL_LENGTH_DEN);
                // Hundredths of a millimetre, to match _flValues: 35/1 gives 3500.
                double fl = den == 0 ? 0 : C(ConditionIndex.FOCAL_LENGTH_NUM) * 100.0 / den;
                return Nearest(_flValues, f => Math.Abs(f - fl));
            }
            set
            {
                List<uint> values = _flValues;
                if (value >= 0 && value < values.Count)
                {
                    SetProp(MtpDevPropCode.FocalLength, U32(values[value]));
                }
            }
        }

        // The aperture to keep while ApertureKeepSw is on.
        public int FixedApertureIndex
        {
            set
            {
                List<uint> values = _avValues;
                if (value >= 0 && value < values.Count)
                {
                    // Sends flag 1 with the aperture in hundredths of an F-number, taken from the
                    // same list as AvCurrentIndex. It leaves the stored ApertureKeepSw state
                    // unchanged.
                    SetByOp(MtpOpCode.SetFlagToKeepAperturePosition, 1, values[value] * 10);
                }
            }
        }

        #endregion

        #region Settings

        public int DriveModeNew
        {
            // Reads the same status field as the drive-mode checks above; the setter writes a
            // 32-bit property value.
            get { return (int)C(ConditionIndex.DRIVE_MODE_NEW); }
            set { SetProp(MtpDevPropCode.DriveMode, U32((uint)value)); }
        }

        public int WBMode
        {
            get { return (int)C(ConditionIndex.WB_MODE); }
            // Takes the camera's code, not a combo index; WBModeLUT maps between the two. Written
            // as a 16-bit property value.
            set { SetProp(MtpDevPropCode.WhiteBalance, U16((ushort)value)); }
        }

        public int LSWBMode
        {
            get { return (int)C(ConditionIndex.WB_MODE); }
            set { SetProp(MtpDevPropCode.WhiteBalance, U16((ushort)value)); }
        }

        public ushort WBColorTemp
        {
            // Write-only; the camera's current temperature is read through
            // CurrentColorTemperature.
            set { SetProp(MtpDevPropCode.ColorTemp, U16(value)); }
        }

        // The image tone as the camera reads it back; later tones are written with their own codes.
        public int CIMode
        {
            get { return (int)C(ConditionIndex.CI_MODE); }
            set
            {
                // The value is a read-back code. Auto select has a separate set code, and
                // read-back codes from GetSatobi through GetGold are written one lower. Every
                // other code is written as read.
                int code = value;
                if (value == ImageToneMode.GetAutoSelect)
                {
                    code = ImageToneMode.SetAutoSelect;
                }
                else if (value >= ImageToneMode.GetSatobi && value <= ImageToneMode.GetGold)
                {
                    code = value - 1;
                }
                // Written as a single byte.
                SetProp(MtpDevPropCode.ImageTone, new byte[] { (byte)code });
            }
        }

        /// <summary>
        /// Each of these getters asks the camera with GetDevicePropValue on every read and takes
        /// the first byte, signed where the property can be negative; a failed read gives 0. The
        /// setters send one byte, so only the value's low byte reaches the camera.
        /// </summary>
        public sbyte CISaturation { get { return (sbyte)PropByte(MtpDevPropCode.Saturation); } set { SetProp(MtpDevPropCode.Saturation, new byte[] { (byte)value }); } }
        public sbyte CIHue { get { return (sbyte)PropByte(MtpDevPropCode.Hue); } set { SetProp(MtpDevPropCode.Hue, new byte[] { (byte)value }); } }
        public sbyte CIKey { get { return (sbyte)PropByte(MtpDevPropCode.Key); } set { SetProp(MtpDevPropCode.Key, new byte[] { (byte)value }); } }
        public sbyte CIContrast { get { return (sbyte)PropByte(MtpDevPropCode.Contrast); } set { SetProp(MtpDevPropCode.Contrast, new byte[] { (byte)value }); } }
        public sbyte CIContrastHighlight { get { return (sbyte)PropByte(MtpDevPropCode.ExContrastHighLightAdjustment); } set { SetProp(MtpDevPropCode.ExContrastHighLightAdjustment, new byte[] { (byte)value }); } }
        public sbyte CIContrastShadow { get { return (sbyte)PropByte(MtpDevPropCode.ExContrastShadowAdjustment); } set { SetProp(MtpDevPropCode.ExContrastShadowAdjustment, new byte[] { (byte)value }); } }
        public sbyte CISharpness { get { return (sbyte)PropByte(MtpDevPropCode.Sharpness); } set { SetProp(MtpDevPropCode.Sharpness, new byte[] { (byte)value }); } }
        public byte CIFineSharpness { get { return PropByte(MtpDevPropCode.FineSharpness); } set { SetProp(MtpDevPropCode.FineSharpness, new byte[] { value }); } }
        public byte CIFilterEffect { get { return PropByte(MtpDevPropCode.FilterEffect); } set { SetProp(MtpDevPropCode.FilterEffect, new byte[] { value }); } }
        public sbyte CIMonotoneToning { get { return (sbyte)PropByte(MtpDevPropCode.MonotoneToning); } set { SetProp(MtpDevPropCode.MonotoneToning, new byte[] { (byte)value }); } }
        public byte CIToning { get { return PropByte(MtpDevPropCode.MutedBleachBypassToning); } set { SetProp(MtpDevPropCode.MutedBleachBypassToning, new byte[] { value }); } }
        public byte CICrossProcessType { get { return PropByte(MtpDevPropCode.CrossProcessType); } set { SetProp(MtpDevPropCode.CrossProcessType, new byte[] { value }); } }

        // R, G and B gains, three 16-bit values.
        public short[] CIUserFilterEffect
        {
            get
            {
                short[] rgb = new short[3];
                byte[] data;
                if (OpRead(MtpOpCode.GetDevicePropValue, out data, MtpDevPropCode.FilterEffectUserSetting) == MtpResCode.Ok)
                {
                    // If the data is short, the remaining gains stay at 0.
                    for (int i = 0; i < 3 && 2 * i + 1 < data.Length; i++)
                    {
                        rgb[i] = BitConverter.ToInt16(data, 2 * i);
                    }
                }
                return rgb;
            }
            set
            {
                // The value needs at least three entries. Only the first three are sent, as six
                // bytes.
                byte[] data = new byte[6];
                for (int i = 0; i < 3; i++)
                {
                    BitConverter.GetBytes(value[i]).CopyTo(data, 2 * i);
                }
                SetProp(MtpDevPropCode.FilterEffectUserSetting, data);
            }
        }

        public int CamWritingFileFormat
        {
            get { return (int)C(ConditionIndex.WRITING_FORMAT_SETTING); }
            // One byte, so only the low byte of the value is sent.
            set { SetProp(MtpDevPropCode.WritingFileFormatSetting, new byte[] { (byte)value }); }
        }

        // Settings with no property code of their own go through the vendor general command, which
        // names the setting by its position in the status array.
        public int ImageSize
        {
            get { return (int)C(ConditionIndex.IMAGE_SIZE); }
            // Sends the status-array position, then the value.
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.IMAGE_SIZE, (uint)value); }
        }

        public int JpegQuality
        {
            get { return (int)C(ConditionIndex.JPEG_QUALITY); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.JPEG_QUALITY, (uint)value); }
        }

        public int RawKind
        {
            get { return (int)C(ConditionIndex.RAW_KIND); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.RAW_KIND, (uint)value); }
        }

        public int CardSlotSetting
        {
            get { return (int)C(ConditionIndex.CARD_SLOT_SETTING); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.CARD_SLOT_SETTING, (uint)value); }
        }

        public int MovieCardSlotSetting
        {
            get { return (int)C(ConditionIndex.MOVIE_CARD_SLOT_SETTING); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.MOVIE_CARD_SLOT_SETTING, (uint)value); }
        }

        // In movie mode the image size and quality positions hold the movie's pixel size and frame rate.
        public int MoviePixSize
        {
            get { return (int)C(ConditionIndex.IMAGE_SIZE); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.IMAGE_SIZE, (uint)value); }
        }

        public int MovieFrameRate
        {
            get { return (int)C(ConditionIndex.JPEG_QUALITY); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.JPEG_QUALITY, (uint)value); }
        }

        // The slot being written; -1 when none.
        public int CurrentWritingSlot
        {
            get { return (int)C(ConditionIndex.CURRENT_WRITING_SLOT); }
            set { SetByOp(MtpOpCode.GeneralCommand, ConditionIndex.CURRENT_WRITING_SLOT, (uint)value); }
        }

        public byte EvBracketMode
        {
            get { return (byte)C(ConditionIndex.EXP_BRACKET_MODE); }
            set { SetProp(MtpDevPropCode.ExposureBrackettingMode, new byte[] { value }); }
        }

        public int LSFocusModeIndex
        {
            get { return (int)C(ConditionIndex.AF_MODE); }
            set { SetProp(MtpDevPropCode.FocusMode, U16((ushort)value)); }
        }

        public byte FocusPeakingMode
        {
            get { return PropByte(MtpDevPropCode.FocusAssistMode); }
            set { SetProp(MtpDevPropCode.FocusAssistMode, new byte[] { value }); }
        }

        // Slot writing mask: bit 0 SD1, bit 1 SD2.
        public int SDWritingMode
        {
            get { return (int)C(ConditionIndex.SLOT_WRITING_MODE); }
            set
            {
                // The flag is raised only when the camera accepted the new mask.
                if (SetByOp(MtpOpCode.SetCardWritingMode, (uint)value))
                {
                    SdWritingModeChanged = true;
                }
            }
        }

        public bool SD1WritingMode
        {
            get { return (SDWritingMode & 1) != 0; }
            // Computed from the last polled mask: with mask 3 (both slots on), turning SD1 off
            // sends 2.
            set { SDWritingMode = (SDWritingMode & ~1) | (value ? 1 : 0); }
        }

        public bool SD2WritingMode
        {
            get { return (SDWritingMode & 2) != 0; }
            set { SDWritingMode = (SDWritingMode & ~2) | (value ? 2 : 0); }
        }

        public bool SdWritingModeChanged { get; set; }

        #endregion

        #region Commands

        public bool IsReleaseWithAF { get; set; }
        public bool TouchAFSwitch { get; set; }

        /// <summary>
        /// true presses the release (with AF first when IsReleaseWithAF); false ends the exposure.
        /// </summary>
        public void CamRelease(bool start)
        {
            if (start)
            {
                // Releases with AF first or releases only, with sync mode NoSyncAll; the response
                // code is not checked.
                Op(MtpOpCode.InitiateVelravoCapture, IsReleaseWithAF ? ReleaseBtnMode.AF_Release : ReleaseBtnMode.ReleaseOnly, ReleaseSyncMode.NoSyncAll);
            }
            else
            {
                Op(MtpOpCode.TerminateVelravoCapture);
            }
        }

        public void CamAutoFocus()
        {
            // The same capture operation with AFOnly, so focusing runs without a release.
            Op(MtpOpCode.InitiateVelravoCapture, ReleaseBtnMode.AFOnly, ReleaseSyncMode.NoSyncAll);
        }

        public void GreenButton()
        {
            Op(MtpOpCode.InvokeCameraTask, CameraTaskGreenButton);
        }

        public bool RequestCamShutdown()
        {
            // True only when the camera answers Ok.
            return Op(MtpOpCode.VelravoCameraShutdown) == MtpResCode.Ok;
        }

        public bool SetMovieMode(bool on)
        {
            // Uses WriteProp directly, so a refusal returns false without raising
            // "CameraSettingFailed".
            return WriteProp(MtpDevPropCode.MovieMode, new byte[] { (byte)(on ? 1 : 0) }) == MtpResCode.Ok;
        }

        /// <summary>
        /// Moves the composition (direction in CmpAdjDir, 6 resets) and returns the camera's response
        /// code; resDir and resAmount get the direction and amount the camera reports.
        /// </summary>
        public ushort CompositionAdjustment(byte dir, byte amount, out byte resDir, out byte resAmount)
        {
            uint[] res;
            ushort result = OpWithResponse(MtpOpCode.SetCompositionAdjustmentOffset, out res, dir, amount);
            // Parameters the camera leaves out read as 0.
            resDir = (byte)(res.Length > 0 ? res[0] : 0);
            resAmount = (byte)(res.Length > 1 ? res[1] : 0);
            return result;
        }

        public int FocusFineTune
        {
            // unchecked keeps the bits of a negative value, so -1 goes out as 0xFFFFFFFF.
            set { SetByOp(MtpOpCode.FocusControl, unchecked((uint)value)); }
        }

        public int LSFocusControl
        {
            set { SetByOp(MtpOpCode.FocusControlNew, unchecked((uint)value)); }
        }

        public bool CompositionAdjustmentSw
        {
            set { SetProp(MtpDevPropCode.CompositionAdjustment, new byte[] { (byte)(value ? 1 : 0) }); }
        }

        /// <summary>
        /// Local state only: it changes when the camera accepts the switch and is never read back
        /// from the camera.
        /// </summary>
        private bool _apertureKeepSw;
        public bool ApertureKeepSw
        {
            get { return _apertureKeepSw; }
            set
            {
                if (SetByOp(MtpOpCode.SetFlagToKeepAperturePosition, (uint)(value ? 1 : 0)))
                {
                    _apertureKeepSw = value;
                }
            }
        }

        public bool PreviewSw
        {
            // Camera task 2, with 1 for on and 0 for off.
            set { SetByOp(MtpOpCode.InvokeCameraTask, CameraTaskPreview, (uint)(value ? 1 : 0)); }
        }

        public bool CamMessageFlag
        {
            set { SetByOp(MtpOpCode.SetWarningMessageFlag, (uint)(value ? 1 : 0)); }
        }

        #endregion

        #region Live view

        /// <summary>
        /// A new stream is created for each frame, so a reader still using the previous frame's
        /// stream is not disturbed.
        /// </summary>
        public MemoryStream MemStreamLVFrame { get; private set; }

        /// <summary>
        /// true starts live view on the camera and fetches a frame every LV_POLLING_INTERVAL ms;
        /// false stops both. Throws when the camera refuses.
        /// </summary>
        public bool PcLiveViewMode
        {
            get { return _pcLiveView; }
            set
            {
                if (value)
                {
                    // Uses WriteProp rather than SetProp, so a refusal throws instead of raising
                    // "CameraSettingFailed".
                    ushort result = WriteProp(MtpDevPropCode.UsbLiveViewMode, new byte[] { 1 });
                    if (result != MtpResCode.Ok)
                    {
                        throw new InvalidOperationException(string.Format("Live view did not start (0x{0:X4}).", result));
                    }
                    // Set before the timer starts, because every tick checks it before fetching.
                    _pcLiveView = true;
                    // The area is read once per start; while live view runs, the values stay as
                    // read here.
                    RefreshLiveViewAreaInfo();
                    StopTimer(ref _lvTimer);
                    // A due time of 0 fetches the first frame at once.
                    _lvTimer = new Timer(LiveViewTimerTick, null, 0, Defines.LV_POLLING_INTERVAL);
                }
                else
                {
                    // Cleared first, so a tick that takes the gate after this point fetches
                    // nothing.
                    _pcLiveView = false;
                    StopTimer(ref _lvTimer);
                    lock (_lvGate)
                    {
                        // waits for a tick that was already fetching a frame
                    }
                    ushort result = WriteProp(MtpDevPropCode.UsbLiveViewMode, new byte[] { 0 });
                    if (result != MtpResCode.Ok)
                    {
                        // On refusal the earlier state is restored, timer included, before the
                        // exception is thrown.
                        _pcLiveView = true;
                        _lvTimer = new Timer(LiveViewTimerTick, null, 0, Defines.LV_POLLING_INTERVAL);
                        throw new InvalidOperationException(string.Format("Live view did not stop (0x{0:X4}).", result));
                    }
                }
            }
        }

        private readonly object _lvGate = new object();

        private void LiveViewTimerTick(object state)
        {
            // A tick that finds the previous fetch still running, or the switch-off path holding
            // the gate, is dropped.
            if (!Monitor.TryEnter(_lvGate))
            {
                return;
            }
            try
            {
                byte[] frame;
                // An empty or failed frame leaves the last stream in place and raises nothing.
                if (_pcLiveView && OpRead(MtpOpCode.GetLiveViewFrameData, out frame) == MtpResCode.Ok && frame.Length > 0)
                {
                    MemStreamLVFrame = new MemoryStream(frame);
                    NotifyPropertyChanged("LiveViewRefreshed");
                }
            }
            finally
            {
                Monitor.Exit(_lvGate);
            }
        }

        // The AF point in live view coordinates: two 32-bit values, X and Y.
        public Point LiveViewAFPosition
        {
            get
            {
                byte[] data;
                if (OpRead(MtpOpCode.GetDevicePropValue, out data, MtpDevPropCode.ContrastAF) != MtpResCode.Ok || data.Length < 8)
                {
                    // A failed or short read gives (0, 0).
                    return new Point();
                }
                return new Point(BitConverter.ToUInt32(data, 0), BitConverter.ToUInt32(data, 4));
            }
            set
            {
                // Negative coordinates are clamped to 0, and the cast drops fractions: (12.7, -3)
                // sends 12 and 0.
                SetProp(MtpDevPropCode.ContrastAF, U32((uint)Math.Max(0, value.X), (uint)Math.Max(0, value.Y)));
            }
        }

        /// <summary>
        /// Reads the live view area: active width and height, AF spot width and height, and the
        /// origin and limit of the area where contrast AF works, eight 32-bit values.
        /// </summary>
        public void RefreshLiveViewAreaInfo()
        {
            byte[] data;
            if (OpRead(MtpOpCode.GetDevicePropValue, out data, MtpDevPropCode.LiveViewArea) != MtpResCode.Ok || data.Length < 32)
            {
                // On failure, or with fewer than 32 bytes, the previous values stay.
                return;
            }
            LVActiveWidth = (int)BitConverter.ToUInt32(data, 0);
            LVActiveHeight = (int)BitConverter.ToUInt32(data, 4);
            CAFSpotWidth = (int)BitConverter.ToUInt32(data, 8);
            CAFSpotHeight = (int)BitConverter.ToUInt32(data, 12);
            CAFActiveAreaOriginX = (int)BitConverter.ToUInt32(data, 16);
            CAFActiveAreaOriginY = (int)BitConverter.ToUInt32(data, 20);
            CAFActiveAreaLimitX = (int)BitConverter.ToUInt32(data, 24);
            CAFActiveAreaLimitY = (int)BitConverter.ToUInt32(data, 28);
        }

        public int LVActiveWidth { get; private set; }
        public int LVActiveHeight { get; private set; }
        public int CAFSpotWidth { get; private set; }
        public int CAFSpotHeight { get; private set; }
        public int CAFActiveAreaOriginX { get; private set; }
        public int CAFActiveAreaOriginY { get; private set; }
        public int CAFActiveAreaLimitX { get; private set; }
        public int CAFActiveAreaLimitY { get; private set; }

        private bool _isLVZoom;
        // Live view zoom: the magnification while on, 0 when off.
        public bool IsLVZoom
        {
            get { return _isLVZoom; }
            set
            {
                // Turning zoom on sends the current LvZoomMag, and turning it off sends 0;
                // _isLVZoom changes only when the camera accepts.
                if (SetProp(MtpDevPropCode.LiveViewZoom, new byte[] { (byte)(value ? LvZoomMag : 0) }))
                {
                    _isLVZoom = value;
                }
            }
        }

        private byte _lvZoomMag;
        public byte LvZoomMag
        {
            get { return _lvZoomMag; }
            set
            {
                // Stored even while zoom is off, to be sent when zoom is turned on; while zoom is
                // on it is sent at once.
                _lvZoomMag = value;
                if (_isLVZoom)
                {
                    SetProp(MtpDevPropCode.LiveViewZoom, new byte[] { value });
                }
            }
        }

        #endregion

        #region Transfer

        // The folder the camera's files are saved into.
        public string saveFolder
        {
            get { return _saveFolder; }
            set
            {
                // Notifies only on a real change. Setting null stops saving, because
                // TransferObject checks for it.
                bool changed = _saveFolder != value;
                _saveFolder = value;
                if (changed)
                {
                    NotifyPropertyChanged("DestinationFolderChanged");
                }
            }
        }

        /// <summary>
        /// Set before "TransferringFileNameNotified" is raised, so handlers of that event can read
        /// the file's name.
        /// </summary>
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
        /// <summary>
        /// When true, each transfer ends with a full collection that compacts the large object heap
        /// once; the image buffers are large arrays.
        /// </summary>
        public bool IsDotNet451Later { get; set; }

        /// <summary>
        /// Fetches the object the camera reports, shows its post view and, when its kind is wanted,
        /// saves it into saveFolder under the camera's file name and hands it to the viewers.
        /// </summary>
        private void TransferObject(uint handle)
        {
            byte[] info;
            // If the file information cannot be read, nothing is fetched and the candidate is not
            // deleted.
            if (OpRead(MtpOpCode.GetTransferCandidateFileInfo, out info, handle) != MtpResCode.Ok)
            {
                return;
            }
            using (MtpObject obj = new MtpObject(handle))
            {
                FillObjectInfo(obj, info);
                // An unwanted kind, or no folder set, skips fetching and saving, but the candidate
                // is still deleted below.
                if (IsWanted(obj.Filename) && saveFolder != null)
                {
                    SaveFileName = obj.Filename;
                    // The low byte of the captured image's information is its rotation (1-4).
                    PostViewRotate = (byte)(C(ConditionIndex.CAPTURE_IMG_INFO) & 0xFF);
                    NotifyPropertyChanged("TransferringFileNameNotified");

                    byte[] image;
                    // The smaller post view is fetched for every wanted file; the main image is
                    // fetched only when the large post view is on and no outer viewer is used.
                    if (OpRead(MtpOpCode.GetVelravoSubImage, out image, handle) == MtpResCode.Ok && image.Length > 0)
                    {
                        MemStreamPostView = new MemoryStream(image);
                        NotifyPropertyChanged("PostViewRefreshed");
                    }
                    if (IsShowLargePostView && !IsOuterViewer
                        && OpRead(MtpOpCode.GetVelravoMainImage, out image, handle) == MtpResCode.Ok && image.Length > 0)
                    {
                        MemStreamLargePostView = new MemoryStream(image);
                        NotifyPropertyChanged("LargePostViewRefreshed");
                    }

                    // FillObjectInfo has cut Filename to its last path component, so the file
                    // lands directly in saveFolder.
                    string path = Path.Combine(saveFolder, obj.Filename);
                    // Viewers start only after the whole file was read and written. A failed read
                    // or write raises no "FileTransferred".
                    if (ReadObjectData(obj) && SaveObject(obj, path))
                    {
                        NotifyPropertyChanged("FileTransferred");
                        StartViewers(path, obj.Filename);
                    }
                }
                // Reached for every object whose information was read, saved or not, so the camera
                // can release it.
                Op(MtpOpCode.DeleteTransferCandidate, handle);
            }
            if (IsDotNet451Later)
            {
                // CompactOnce applies to the next blocking full collection, which GC.Collect()
                // starts here; the setting then returns to its default.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
            }
        }

        private bool IsWanted(string fileName)
        {
            // Matches the extension case-insensitively. A null name becomes "" and does not match
            // any still-image extension.
            switch (Path.GetExtension(fileName ?? "").ToUpperInvariant())
            {
                case ".PEF":
                case ".DNG":
                    return IsRawSaving;
                case ".JPG":
                case ".JPEG":
                    return IsJpgSaving;
                case ".TIF":
                case ".TIFF":
                    return IsTifSaving;
                default:
                    return IsMovieFile(fileName) && IsMovieSaving;
            }
        }

        // Reads the object's data in blocks: handle, offset and size per block.
        private bool ReadObjectData(MtpObject obj)
        {
            // The content is held in a MemoryStream, which holds at most int.MaxValue bytes.
            if (obj.ObjectCompressedSize > int.MaxValue)
            {
                return false;
            }
            // The capacity is set to the full size up front, so the stream does not grow while
            // blocks arrive.
            MemoryStream stream = new MemoryStream((int)obj.ObjectCompressedSize);
            obj.Stream = stream;
            uint offset = 0;
            while (offset < obj.ObjectCompressedSize)
            {
                // Each request asks for at most PARTIAL_TRANSFER_BYTES_U2 bytes from the current
                // offset.
                uint size = Math.Min(obj.ObjectCompressedSize - offset, Defines.PARTIAL_TRANSFER_BYTES_U2);
                byte[] block;
                if (OpRead(MtpOpCode.GetTranferFileDataBlock, out block, obj.ObjectHandle, offset, size) != MtpResCode.Ok || block.Length == 0)
                {
                    return false;
                }
                stream.Write(block, 0, block.Length);
                // Advanced by the bytes actually received, so a short block is followed by a
                // request from where it ended. An error or an empty block ends the read with
                // false.
                offset += (uint)block.Length;
            }
            return true;
        }

        private static bool SaveObject(MtpObject obj, string path)
        {
            try
            {
                // FileMode.Create overwrites an existing file of the same name.
                using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    // WriteTo writes the stream's whole content regardless of its position.
                    obj.Stream.WriteTo(file);
                }
                return true;
            }
            catch (IOException)
            {
                // Only IO and access errors become false; other exceptions reach the caller.
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        // The outer viewer gets path, name and rotation; the developer program, unless the Lightroom
        // link is on, gets the path.
        private void StartViewers(string path, string name)
        {
            if (IsOuterViewer && IsShowLargePostView && !string.IsNullOrEmpty(OuterViewerPath) && !IsMovieFile(name))
            {
                // The arguments are the quoted path, the quoted name and the rotation number.
                // Movies are never sent to the outer viewer.
                StartProcess(OuterViewerPath, string.Format("\"{0}\" \"{1}\" {2}", path, name, PostViewRotate));
            }
            // The developer program is skipped while LrPlginLinkSw is on.
            if (Dcu5LinkSw && !LrPlginLinkSw && !string.IsNullOrEmpty(Dcu5Path))
            {
                StartProcess(Dcu5Path, "\"" + path + "\"");
            }
        }

        private static bool IsMovieFile(string name)
        {
            string ext = Path.GetExtension(name).ToUpperInvariant();
            // Compared upper-cased, so ".mov" and ".MOV" both count.
            return ext == ".MOV" || ext == ".MP4" || ext == ".AVI";
        }

        private static void StartProcess(string program, string arguments)
        {
            // A program that cannot be started is ignored, because Win32Exception and
            // InvalidOperationException are caught. A bad viewer path therefore does not stop the
            // transfer.
            try
            {
                ProcessStartInfo start = new ProcessStartInfo(program, arguments);
                // Without the shell, program must name an executable file; documents and file
                // associations are not opened this way.
                start.UseShellExecute = false;
                Process.Start(start);
            }
            catch (Win32Exception)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        // The MTP ObjectInfo dataset.
        private static void FillObjectInfo(MtpObject obj, byte[] data)
        {
            // Fields are read in the order of the MTP ObjectInfo dataset; data that runs out reads
            // as 0 or empty.
            DatasetReader r = new DatasetReader(data);
            obj.StorageId = r.U32();
            obj.ObjectFormat = r.U16();
            obj.ProtectionStatus = r.U16();
            obj.ObjectCompressedSize = r.U32();
            obj.ThumbFormat = r.U16();
            obj.ThumbCompressedSize = r.U32();
            obj.ThumbPixWidth = r.U32();
            obj.ThumbPixHeight = r.U32();
            obj.ImagePixWidth = r.U32();
            obj.ImagePixHeight = r.U32();
            obj.ImageBitDepth = r.U32();
            obj.ParentObject = r.U32();
            obj.AssociationType = r.U16();
            obj.AssociationDescription = r.U32();
            obj.SequenceNumber = r.U32();
            // Path.GetFileName keeps only the last component of the name the camera gives.
            obj.Filename = Path.GetFileName(r.Str());
            obj.DateCreated = ParseDate(r.Str());
            obj.DateModified = ParseDate(r.Str());
            obj.Keywords = r.Str();
        }

        private static DateTime ParseDate(string text)
        {
            DateTime date;
            // Keeps the first 15 characters, the date and time part of MTP's YYYYMMDDThhmmss form,
            // and drops tenths and any zone suffix. Text that does not match gives
            // DateTime.MinValue.
            string core = text.Length >= 15 ? text.Substring(0, 15) : text;
            return DateTime.TryParseExact(core, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }

        #endregion

        #region MTP operations through WPD

        // Reads an MTP dataset: little-endian values, arrays with a 32-bit count, strings as a count
        // of UTF-16 characters (with the terminating 0) and the characters.
        private class DatasetReader
        {
            private readonly byte[] _data;
            private int _pos;
            /// <summary>
            /// Null data is treated as empty, so every read then yields 0 or an empty result.
            /// </summary>
            public DatasetReader(byte[] data) { _data = data ?? new byte[0]; }
            private bool Has(int n) { return _pos + n <= _data.Length; }
            public byte U8() { return Has(1) ? _data[_pos++] : (byte)0; }
            /// <summary>
            /// U16 and U32 advance even when the data has run out, so every later read past the end
            /// returns 0; U8 does not advance in that case.
            /// </summary>
            public ushort U16() { ushort v = Has(2) ? BitConverter.ToUInt16(_data, _pos) : (ushort)0; _pos += 2; return v; }
            public uint U32() { uint v = Has(4) ? BitConverter.ToUInt32(_data, _pos) : 0; _pos += 4; return v; }
            public List<ushort> U16Array()
            {
                // The 32-bit count comes first. The loop also stops when the data runs out, so a
                // count larger than the data cannot read past the end.
                uint count = U32();
                List<ushort> list = new List<ushort>();
                for (uint i = 0; i < count && Has(2); i++)
                {
                    list.Add(U16());
                }
                return list;
            }
            public string Str()
            {
                // The count is in UTF-16 characters, including the terminating 0, which TrimEnd
                // removes: count 4 with "ABC\0" gives "ABC". A count of 0, or one longer than the
                // remaining data, gives "".
                int count = U8();
                if (count == 0 || !Has(count * 2))
                {
                    return "";
                }
                string s = Encoding.Unicode.GetString(_data, _pos, count * 2).TrimEnd('\0');
                _pos += count * 2;
                return s;
            }
        }

        private static DeviceInfoDataset ParseDeviceInfo(byte[] data)
        {
            DatasetReader r = new DatasetReader(data);
            DeviceInfoDataset info = new DeviceInfoDataset();
            // Every field up to SerialNumber is read in dataset order; the unneeded ones are read
            // only to move past them. Nothing after SerialNumber is needed.
            r.U16();                                        // StandardVersion
            info.VendorExtensionID = r.U32();
            r.U16();                                        // VendorExtensionVersion
            r.Str();                                        // VendorExtensionDesc
            r.U16();                                        // FunctionalMode
            info.OperationsSupported = r.U16Array();
            r.U16Array();                                   // EventsSupported
            info.DevicePropertiesSupported = r.U16Array();
            r.U16Array();                                   // CaptureFormats
            r.U16Array();                                   // ImageFormats
            info.Manufacturer = r.Str();
            info.Model = r.Str();
            info.DeviceVersion = r.Str();
            info.SerialNumber = r.Str();
            return info;
        }

        private static PortableDeviceClass OpenDevice(string deviceID)
        {
            IPortableDeviceValues clientInfo = NewValues();
            // WPD's Open takes client information, and these values name this program to the
            // driver.
            clientInfo.SetStringValue(ref WpdPKeys.WPD_CLIENT_NAME, "RemoteAssistant");
            clientInfo.SetUnsignedIntegerValue(ref WpdPKeys.WPD_CLIENT_MAJOR_VERSION, 1);
            clientInfo.SetUnsignedIntegerValue(ref WpdPKeys.WPD_CLIENT_MINOR_VERSION, 0);
            clientInfo.SetUnsignedIntegerValue(ref WpdPKeys.WPD_CLIENT_REVISION, 0);
            PortableDeviceClass device = new PortableDeviceClass();
            device.Open(deviceID, clientInfo);
            return device;
        }

        private static IPortableDeviceValues NewValues()
        {
            return (IPortableDeviceValues)new PortableDeviceValuesClass();
        }

        private static IPortableDeviceValues NewCommand(_tagpropertykey command)
        {
            IPortableDeviceValues p = NewValues();
            // A WPD command key's fmtid is its category and its pid is the command id; both go
            // into the parameter set.
            Guid category = command.fmtid;
            p.SetGuidValue(ref WpdPKeys.WPD_PROPERTY_COMMON_COMMAND_CATEGORY, ref category);
            p.SetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_COMMON_COMMAND_ID, command.pid);
            return p;
        }

        private static IPortableDeviceValues NewOperation(_tagpropertykey command, ushort opCode, uint[] prms)
        {
            IPortableDeviceValues p = NewCommand(command);
            p.SetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_OPERATION_CODE, opCode);
            // The operation's parameters go in as PROPVARIANTs. Each uint is set on a scratch
            // value set and read back as a PROPVARIANT, so WPD builds each variant rather than
            // this code building it by hand.
            IPortableDevicePropVariantCollection c = (IPortableDevicePropVariantCollection)new PortableDevicePropVariantCollectionClass();
            IPortableDeviceValues scratch = NewValues();
            foreach (uint v in prms)
            {
                tag_inner_PROPVARIANT pv;
                scratch.SetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_NULL, v);
                scratch.GetValue(ref WpdPKeys.WPD_PROPERTY_NULL, out pv);
                c.Add(ref pv);
            }
            p.SetIPortableDevicePropVariantCollectionValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_OPERATION_PARAMS, c);
            return p;
        }

        private static IPortableDeviceValues Send(PortableDeviceClass device, IPortableDeviceValues p)
        {
            IPortableDeviceValues r;
            // SendCommand can succeed even when the driver failed the command, so the command's
            // own HRESULT is read from the results. A negative one is thrown as a COMException,
            // which Op, OpRead and WriteProp turn into GeneralError.
            device.SendCommand(0, p, out r);
            int hr;
            r.GetErrorValue(ref WpdPKeys.WPD_PROPERTY_COMMON_HRESULT, out hr);
            if (hr < 0)
            {
                throw new COMException("The device failed the command.", hr);
            }
            return r;
        }

        private static ushort Response(IPortableDeviceValues r, out uint[] resParams)
        {
            uint code;
            // The MTP response code. The response parameters are converted back from PROPVARIANTs
            // through a scratch value set.
            r.GetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_RESPONSE_CODE, out code);
            IPortableDevicePropVariantCollection c;
            r.GetIPortableDevicePropVariantCollectionValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_RESPONSE_PARAMS, out c);
            uint count = 0;
            c.GetCount(ref count);
            resParams = new uint[count];
            IPortableDeviceValues scratch = NewValues();
            for (uint i = 0; i < count; i++)
            {
                tag_inner_PROPVARIANT pv = new tag_inner_PROPVARIANT();
                c.GetAt(i, ref pv);
                scratch.SetValue(ref WpdPKeys.WPD_PROPERTY_NULL, ref pv);
                scratch.GetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_NULL, out resParams[i]);
            }
            return (ushort)code;
        }

        private static ushort Execute(PortableDeviceClass device, ushort opCode, uint[] prms, out uint[] resParams)
        {
            // For operations without a data phase, the response comes straight back with the
            // command.
            IPortableDeviceValues r = Send(device, NewOperation(WpdPKeys.WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITHOUT_DATA_PHASE, opCode, prms));
            return Response(r, out resParams);
        }

        private static ushort ExecuteRead(PortableDeviceClass device, ushort opCode, uint[] prms, out byte[] data)
        {
            // Works in three phases. The command returns a transfer context and the total size;
            // READ_DATA calls fetch the data in chunks of at most PARTIAL_TRANSFER_BYTES_U2 bytes;
            // END_DATA_TRANSFER returns the MTP response code.
            IPortableDeviceValues r = Send(device, NewOperation(WpdPKeys.WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITH_DATA_TO_READ, opCode, prms));
            string context;
            ulong total;
            r.GetStringValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT, out context);
            r.GetUnsignedLargeIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_TOTAL_DATA_SIZE, out total);
            data = new byte[total];
            uint done = 0;
            while (done < total)
            {
                uint size = (uint)Math.Min(total - done, Defines.PARTIAL_TRANSFER_BYTES_U2);
                byte[] buffer = new byte[size];
                IPortableDeviceValues p = NewCommand(WpdPKeys.WPD_COMMAND_MTP_EXT_READ_DATA);
                p.SetStringValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT, context);
                p.SetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_TO_READ, size);
                // The buffer is passed so the driver has room for the chunk. size is never 0 here,
                // because the loop runs only while data is still missing.
                p.SetBufferValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_DATA, ref buffer[0], size);
                r = Send(device, p);
                uint read;
                r.GetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_READ, out read);
                // A read of 0 stops the loop and the array is cut to what arrived. The response
                // code may still be Ok, so callers check lengths.
                if (read == 0)
                {
                    break;
                }
                IntPtr holder = Marshal.AllocCoTaskMem(IntPtr.Size);
                try
                {
                    uint length;
                    // GetBufferValue writes a pointer to a COM-allocated copy into holder; both
                    // that copy and holder are freed with FreeCoTaskMem.
                    r.GetBufferValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_DATA, holder, out length);
                    IntPtr received = Marshal.ReadIntPtr(holder);
                    // The copy is limited to the smallest of the reported length, the count read
                    // and the room left in data.
                    Marshal.Copy(received, data, (int)done, (int)Math.Min(Math.Min(length, read), total - done));
                    Marshal.FreeCoTaskMem(received);
                }
                finally
                {
                    Marshal.FreeCoTaskMem(holder);
                }
                done += read;
            }
            if (done < total)
            {
                Array.Resize(ref data, (int)done);
            }
            IPortableDeviceValues end = NewCommand(WpdPKeys.WPD_COMMAND_MTP_EXT_END_DATA_TRANSFER);
            end.SetStringValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT, context);
            uint[] unused;
            return Response(Send(device, end), out unused);
        }

        private static ushort ExecuteWrite(PortableDeviceClass device, ushort opCode, uint[] prms, byte[] data)
        {
            IPortableDeviceValues p = NewOperation(WpdPKeys.WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITH_DATA_TO_WRITE, opCode, prms);
            // The total size is announced with the command, before any data is sent.
            p.SetUnsignedLargeIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_TOTAL_DATA_SIZE, (ulong)data.Length);
            IPortableDeviceValues r = Send(device, p);
            string context;
            r.GetStringValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT, out context);
            int done = 0;
            while (done < data.Length)
            {
                // Chunks are at most PTP_MAX_WRITE_DATA_SIZE bytes, and a write of 0 bytes stops
                // early. Empty data goes straight to END_DATA_TRANSFER.
                uint size = (uint)Math.Min(data.Length - done, Defines.PTP_MAX_WRITE_DATA_SIZE);
                byte[] buffer = new byte[size];
                Array.Copy(data, done, buffer, 0, size);
                IPortableDeviceValues w = NewCommand(WpdPKeys.WPD_COMMAND_MTP_EXT_WRITE_DATA);
                w.SetStringValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT, context);
                w.SetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_TO_WRITE, size);
                w.SetBufferValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_DATA, ref buffer[0], size);
                r = Send(device, w);
                uint written;
                r.GetUnsignedIntegerValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_WRITTEN, out written);
                if (written == 0)
                {
                    break;
                }
                done += (int)written;
            }
            IPortableDeviceValues end = NewCommand(WpdPKeys.WPD_COMMAND_MTP_EXT_END_DATA_TRANSFER);
            end.SetStringValue(ref WpdPKeys.WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT, context);
            uint[] unused;
            return Response(Send(device, end), out unused);
        }

        // The operations of a connected device, one at a time; SessionNotOpen when the device is not
        // open, GeneralError when it fails the command.
        private ushort Op(ushort opCode, params uint[] prms)
        {
            uint[] unused;
            return OpWithResponse(opCode, out unused, prms);
        }

        private ushort OpWithResponse(ushort opCode, out uint[] resParams, params uint[] prms)
        {
            // resParams is set to empty first, so callers can check its length on every path.
            resParams = new uint[0];
            lock (_sync)
            {
                if (_device == null)
                {
                    // SessionNotOpen is returned, not thrown, when Connect has not run or the
                    // device was closed.
                    return MtpResCode.SessionNotOpen;
                }
                try
                {
                    return Execute(_device, opCode, prms, out resParams);
                }
                catch (COMException)
                {
                    // A COM failure becomes GeneralError, so callers only ever see response codes.
                    return MtpResCode.GeneralError;
                }
            }
        }

        private ushort OpRead(ushort opCode, out byte[] data, params uint[] prms)
        {
            // data starts empty, so a failed read still gives callers an array whose length they
            // can check.
            data = new byte[0];
            lock (_sync)
            {
                if (_device == null)
                {
                    return MtpResCode.SessionNotOpen;
                }
                try
                {
                    return ExecuteRead(_device, opCode, prms, out data);
                }
                catch (COMException)
                {
                    return MtpResCode.GeneralError;
                }
            }
        }

        private ushort WriteProp(ushort propCode, byte[] data)
        {
            lock (_sync)
            {
                if (_device == null)
                {
                    return MtpResCode.SessionNotOpen;
                }
                try
                {
                    // A property write is SetDevicePropValue, with the property code as parameter
                    // and the value as data.
                    return ExecuteWrite(_device, MtpOpCode.SetDevicePropValue, new uint[] { propCode }, data);
                }
                catch (COMException)
                {
                    return MtpResCode.GeneralError;
                }
            }
        }

        // A setting: sent, and when refused, "CameraSettingFailed" is notified.
        private bool SetProp(ushort propCode, byte[] data)
        {
            return Settled(WriteProp(propCode, data));
        }

        private bool SetByOp(ushort opCode, params uint[] prms)
        {
            return Settled(Op(opCode, prms));
        }

        private bool SetByOp(ushort opCode, int conditionIndex, uint value)
        {
            // The status-array position goes first, then the value.
            return Settled(Op(opCode, (uint)conditionIndex, value));
        }

        private bool Settled(ushort result)
        {
            // Any code other than Ok, SessionNotOpen included, raises "CameraSettingFailed" on the
            // writing thread and returns false.
            if (result != MtpResCode.Ok)
            {
                NotifyPropertyChanged("CameraSettingFailed");
                return false;
            }
            return true;
        }

        private byte PropByte(ushort propCode)
        {
            byte[] data;
            // A failed or empty read gives 0, which cannot be told apart from a real 0.
            return OpRead(MtpOpCode.GetDevicePropValue, out data, propCode) == MtpResCode.Ok && data.Length > 0 ? data[0] : (byte)0;
        }

        private static byte[] U16(ushort value)
        {
            // BitConverter uses machine byte order, little-endian on Windows, which matches MTP.
            return BitConverter.GetBytes(value);
        }

        private static byte[] U32(params uint[] values)
        {
            // Values are laid end to end, four bytes each: U32(1, 250) gives 8 bytes.
            byte[] data = new byte[values.Length * 4];
            for (int i = 0; i < values.Length; i++)
            {
                BitConverter.GetBytes(values[i]).CopyTo(data, 4 * i);
            }
            return data;
        }

        #endregion

        private void NotifyPropertyChanged(string name)
        {
            // The handler is copied once, so a subscriber leaving between the test and the call
            // cannot make it null. Handlers run on the calling thread.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
