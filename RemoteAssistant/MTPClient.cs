/*
 * Defines named numeric codes for talking to a camera over MTP, the PTP-based Media Transfer
 * Protocol. There are operation codes sent in commands, response codes returned by the device, and
 * value sets for drive mode, release button, release synchronisation and white balance. Every
 * member is a compile-time constant in a static class, so nothing here holds state or needs an
 * order of calls. Operation and response codes are ushort to match the 16-bit code field of an MTP
 * container. The remaining groups are uint, matching the 32-bit width of MTP operation parameters,
 * and each class lists the choices for one setting.
 */
namespace RemoteAssistant
{
    #region Operation Code definitions

    /// <summary>
    /// These are plain ushort constants rather than an enum, so they compare against raw 16-bit
    /// codes without casts. Every literal is padded to eight hex digits, but each value fits in 16
    /// bits, which the compiler requires for a ushort const.
    /// </summary>
    internal static class MtpOpCode
    {
        // Standard MTP Codes

        public const ushort NotSupported = 0x00001000;
        /// <summary>
        /// The standard codes run consecutively from 0x1000 to 0x101D. In PTP, GetDeviceInfo is the
        /// operation a device accepts before any session is opened.
        /// </summary>
        public const ushort GetDeviceInfo = 0x00001001;
        /// <summary>
        /// Under PTP, OpenSession must come before the session-bound operations. A second open
        /// answers SessionAlreadyOpen, and an operation sent with no open session answers
        /// SessionNotOpen, both listed in MtpResCode.
        /// </summary>
        public const ushort OpenSession = 0x00001002;
        public const ushort CloseSession = 0x00001003;
        public const ushort GetStorageIDs = 0x00001004;
        public const ushort GetStorageInfo = 0x00001005;
        public const ushort GetNumObjects = 0x00001006;
        public const ushort GetObjectHandles = 0x00001007;
        public const ushort GetObjectInfo = 0x00001008;
        public const ushort GetObject = 0x00001009;
        public const ushort GetThumb = 0x0000100A;
        public const ushort DeleteObject = 0x0000100B;
        public const ushort SendObjectInfo = 0x0000100C;
        public const ushort SendObject = 0x0000100D;
        public const ushort InitiateCapture = 0x0000100E;
        public const ushort FormatStore = 0x0000100F;
        public const ushort ResetDevice = 0x00001010;
        public const ushort SelfTest = 0x00001011;
        public const ushort SetObjectProtection = 0x00001012;
        public const ushort PowerDown = 0x00001013;
        public const ushort GetDevicePropDesc = 0x00001014;
        public const ushort GetDevicePropValue = 0x00001015;
        public const ushort SetDevicePropValue = 0x00001016;
        public const ushort ResetDevicePropValue = 0x00001017;
        public const ushort TerminateOpenCapture = 0x00001018;
        public const ushort MoveObject = 0x00001019;
        public const ushort CopyObject = 0x0000101A;
        /// <summary>
        /// In the standard, GetPartialObject takes an object handle, a byte offset and a maximum
        /// byte count as parameters, so large objects can be read in pieces.
        /// </summary>
        public const ushort GetPartialObject = 0x0000101B;
        public const ushort InitiateOpenCapture = 0x0000101C;
        public const ushort Undefined = 0x0000101D;

        // Velravo MTP Codes

        public const ushort SetVelravoVendorMode = 0x00009001;
        /// <summary>
        /// Vendor operation codes use the 0x9000 block, which PTP reserves for vendor-extended
        /// operations. A device lists the operations it supports in its DeviceInfo dataset, so
        /// these mean something only to a device that advertises them.
        /// </summary>
        public const ushort VelravoCameraShutdown = 0x00009002;
        public const ushort ReceivedVelravoCreatedObject = 0x00009003;
        public const ushort SetCardWritingMode = 0x00009004;
        public const ushort GetLiveViewFrameData = 0x00009006;
        public const ushort GetVelravoSubImage = 0x00009007;
        public const ushort GetVelravoMainImage = 0x00009008;
        public const ushort SetWarningMessageFlag = 0x00009009;
        public const ushort InvokeCameraTask = 0x0000900A;
        public const ushort GetTransferCandidateFileInfo = 0x0000900B;
        public const ushort GetCamFileOperationCommand = 0x0000900C;
        public const ushort GetTranferFileDataBlock = 0x0000900D;
        public const ushort DeleteTransferCandidate = 0x0000900E;
        public const ushort GetAllConditions = 0x0000900F;
        public const ushort InitiateVelravoCapture = 0x00009011;
        public const ushort TerminateVelravoCapture = 0x00009012;
        public const ushort InterruptFunction = 0x00009013;
        public const ushort SetLightMeteringMode = 0x00009014;
        public const ushort FocusControl = 0x00009016;
        public const ushort FocusControlNew = 0x00009017;
        public const ushort SetCompositionAdjustmentOffset = 0x00009018;
        public const ushort SetFlagToKeepAperturePosition = 0x00009019;
        public const ushort MeasuringWhiteBalanceGain = 0x00009021;
        public const ushort ExecuteDustReduction = 0x00009022;

        /// <summary>
        /// GeneralCommand is the highest operation code here, well above the 0x9001 to 0x9022
        /// block.
        /// </summary>
        public const ushort GeneralCommand = 0x000097FF;
    }

    #endregion // Operation Code definitions

    #region Response Code definitions

    /// <summary>
    /// Response codes arrive in the device's response container once an operation ends. Ok (0x2001)
    /// reports success, and the other codes report why an operation was refused or failed.
    /// </summary>
    internal static class MtpResCode
    {
        // Standard MTP Codes

        public const ushort Undefined = 0x00002000;
        /// <summary>
        /// For example, a response whose code field reads 0x2019 matches DeviceBusy, which PTP uses
        /// when the device cannot take the operation at that moment.
        /// </summary>
        public const ushort Ok = 0x00002001;
        public const ushort GeneralError = 0x00002002;
        public const ushort SessionNotOpen = 0x00002003;
        /// <summary>
        /// PTP expects transaction IDs to rise by one for each operation within a session. An ID
        /// out of that sequence yields this code.
        /// </summary>
        public const ushort InvalidTransactionID = 0x00002004;
        public const ushort OperationNotSupported = 0x00002005;
        public const ushort ParameterNotSupported = 0x00002006;
        public const ushort IncompleteTransfer = 0x00002007;
        public const ushort InvalidStorageID = 0x00002008;
        public const ushort InvalidObjectHandle = 0x00002009;
        public const ushort DevicePropNotSupported = 0x0000200A;
        public const ushort InvalidObjectFormatCode = 0x0000200B;
        public const ushort StoreFull = 0x0000200C;
        public const ushort ObjectWriteProtected = 0x0000200D;
        public const ushort StoreReadOnly = 0x0000200E;
        public const ushort AccessDenied = 0x0000200F;
        public const ushort NoThumbnailPresent = 0x00002010;
        public const ushort SelftestFailed = 0x00002011;
        public const ushort PartialDeletion = 0x00002012;
        public const ushort StoreNotAvailable = 0x00002013;
        public const ushort SpecificationByFormatUnsupported = 0x00002014;
        public const ushort NoValidObjectInfo = 0x00002015;
        public const ushort InvalidCodeFormat = 0x00002016;
        public const ushort UnknownVendorCode = 0x00002017;
        public const ushort CaptureAlreadyTerminated = 0x00002018;
        public const ushort DeviceBusy = 0x00002019;
        public const ushort InvalidParentObject = 0x0000201A;
        public const ushort InvalidDevicePropFormat = 0x0000201B;
        public const ushort InvalidDevicePropValue = 0x0000201C;
        public const ushort InvalidParameter = 0x0000201D;
        public const ushort SessionAlreadyOpen = 0x0000201E;
        public const ushort TransactionCanceled = 0x0000201F;
        public const ushort SpecificationOfDestinationUnsupported = 0x00002020;

        // Velravo MTP Codes

        public const ushort VelravoCaptureGeneralError = 0x0000A001;
        /// <summary>
        /// Vendor response codes lie in the 0xA000 block, which PTP reserves for vendor-extended
        /// responses. They can be told apart from the 0x2000 standard codes by the high nibble of
        /// the value.
        /// </summary>
        public const ushort VelravoCaptureReleaseLocked = 0x0000A002;
        public const ushort VelravoCaptureFlashCharging = 0x0000A003;
        public const ushort VelravoCaptureAFFailed = 0x0000A004;
        public const ushort NotSupportedMovieMode = 0x0000A005;
        public const ushort NotSupportedDriveMode = 0x0000A006;
        public const ushort NotSupportesOnHDMI = 0x0000A007;
        public const ushort NoUpdateImage = 0x0000A008;
        public const ushort GetCandidateFileInfoFailed = 0x0000A009;
        public const ushort GetFileOperationCommandFailed = 0x0000A00A;
        public const ushort GetTransferDataBlockFailed = 0x0000A00B;
        public const ushort FocusControlFailed = 0x0000A00C;
        public const ushort ParameterReachedTheLimit = 0x0000A00D;
        public const ushort InvalidServiceID = 0x0000A301;
        public const ushort InvalidServicePropCode = 0x0000A302;
        public const ushort InvalidObjectPropCode = 0x0000A801;
        public const ushort InvalidObjectPropFormat = 0x0000A802;
        public const ushort InvalidObjectPropValue = 0x0000A803;
        public const ushort InvalidObjectReference = 0x0000A804;
        public const ushort InvalidObjectGroupCode = 0x0000A805;
        public const ushort InvalidDataset = 0x0000A806;
        public const ushort SpecificationByGroupUnsupported = 0x0000A807;
        public const ushort SpecificationByDepthUnsupported = 0x0000A808;
        public const ushort ObjectTooLarge = 0x0000A809;
        public const ushort ObjectPropNotSupported = 0x0000A80A;
    }

    #endregion // Response Code definitions

    #region Other codes

    /// <summary>
    /// Drive mode values run consecutively from 0x00 (SingleShot) to 0x33
    /// (RemoteControl3secMultiExp), 52 in all. Each combination of timer, remote, bracket and
    /// continuous speed has its own single value.
    /// </summary>
    internal static class NewDriveMode
    {
        /// <summary>
        /// Zero is a real choice here, so a uint left at its default reads as SingleShot rather
        /// than as unset.
        /// </summary>
        public const uint SingleShot = 0x00;
        public const uint ExpBracket = 0x01;
        public const uint SelfTimerExpBracket = 0x02;
        public const uint RemoteControlBracket = 0x03;
        public const uint Continuous_High = 0x04;
        public const uint Continuous_Middle = 0x05;
        public const uint Continuous_Low = 0x06;
        public const uint SelfTimer_12sec = 0x07;
        public const uint SelfTimer_2sec = 0x08;
        public const uint RemoteControl = 0x09;
        public const uint RemoteControl_3sec = 0x0a;
        public const uint RemoteControlContinuous = 0x0b;
        /// <summary>
        /// These values are not bit flags. ORing Continuous_High (0x04) with SelfTimer_2sec (0x08)
        /// gives 0x0C, which is MirrorUp, so each combined mode has to be sent as its own listed
        /// value.
        /// </summary>
        public const uint MirrorUp = 0x0c;
        public const uint RemoteControlMirrorUp = 0x0d;
        public const uint MultiExposure = 0x0e;
        public const uint MultiExposureContinuous = 0x0f;
        public const uint SelfTimerMultiExposure = 0x10;
        public const uint RemoteControlMultiExp = 0x11;
        public const uint Interval = 0x12;
        public const uint IntervalMultiExposure = 0x13;
        public const uint IntervalMovie = 0x14;
        public const uint StartStream = 0x15;
        public const uint SelfTimerContinuous = 0x16;
        public const uint DepthOfFieldBracket = 0x17;
        public const uint DepthOfFieldBracket_Self = 0x18;
        public const uint DepthOfFieldBracket_Self2 = 0x19;
        public const uint MotionBracket = 0x1a;
        public const uint MotionBracket_Self = 0x1b;
        public const uint MotionBracket_Self2 = 0x1c;
        public const uint SelfTimer2secBracket = 0x1d;
        public const uint RemoteControl3secBracket = 0x1e;
        /// <summary>
        /// The timed and remote continuous variants list High, Middle and Low as three adjacent
        /// values in that order, for example 0x1f, 0x20 and 0x21.
        /// </summary>
        public const uint SelfTimerContinuous_Hi = 0x1f;
        public const uint SelfTimerContinuous_Mi = 0x20;
        public const uint SelfTimerContinuous_Lo = 0x21;
        public const uint SelfTimer2sContinuous_Hi = 0x22;
        public const uint SelfTimer2sContinuous_Mi = 0x23;
        public const uint SelfTimer2sContinuous_Lo = 0x24;
        public const uint RemoteControl3secCont_Hi = 0x25;
        public const uint RemoteControl3secCont_Mi = 0x26;
        public const uint RemoteControl3secCont_Lo = 0x27;
        public const uint RemoteControlCont_Hi = 0x28;
        public const uint RemoteControlCont_Mi = 0x29;
        public const uint RemoteControlCont_Lo = 0x2a;
        public const uint DepthOfFieldBktRemote3sec = 0x2b;
        public const uint DepthOfFieldBktRemote = 0x2c;
        public const uint MotionBracketRemote3sec = 0x2d;
        public const uint MotionBracketRemote = 0x2e;
        public const uint MirrorUpSelfTimer = 0x2f;
        public const uint MirrorUpSelfTimer2sec = 0x30;
        public const uint MirrorUpRemoteControl3sec = 0x31;
        public const uint SelfTimer2secMultiExp = 0x32;
        public const uint RemoteControl3secMultiExp = 0x33;
    }

    /// <summary>
    /// Unlike the drive modes, these three values line up as bits. AF_Release (0x3) equals AFOnly |
    /// ReleaseOnly (0x1 | 0x2), and no member has the value 0.
    /// </summary>
    internal static class ReleaseBtnMode
    {
        public const uint AFOnly = 0x00000001;
        public const uint ReleaseOnly = 0x00000002;
        public const uint AF_Release = 0x00000003;
    }

    /// <summary>
    /// Zero, SyncReleaseComplete, has no bit set. NoSyncAll (0x3) equals NoSyncAF | NoSyncRelease
    /// (0x1 | 0x2), so each of its two bits matches one of the single NoSync values.
    /// </summary>
    internal static class ReleaseSyncMode
    {
        public const uint SyncReleaseComplete = 0x00000000;
        public const uint NoSyncAF = 0x00000001;
        public const uint NoSyncRelease = 0x00000002;
        public const uint NoSyncAll = 0x00000003;
    }

    /// <summary>
    /// White balance presets run consecutively from 0x00 (Auto) to 0x11 (MultiPattern), 18 in all.
    /// They read as distinct values, not flags: 0x01 | 0x02 gives 0x03, which is Cloudiness.
    /// </summary>
    internal static class WhiteBalanceMode
    {
        public const uint Auto = 0x00000000;
        public const uint Daylight = 0x00000001;
        public const uint Shady = 0x00000002;
        public const uint Cloudiness = 0x00000003;
        public const uint FL_D = 0x00000004;
        public const uint FL_N = 0x00000005;
        public const uint FL_W = 0x00000006;
        public const uint Tungsten = 0x00000007;
        public const uint Flash = 0x00000008;
        /// <summary>
        /// The manual and color temperature presets each have three slots numbered in sequence.
        /// Manual1 + n gives slot n+1 for n from 0 to 2 (0x09 to 0x0B), and ColorTemp1 + n likewise
        /// spans 0x0C to 0x0E.
        /// </summary>
        public const uint Manual1 = 0x00000009;
        public const uint Manual2 = 0x0000000A;
        public const uint Manual3 = 0x0000000B;
        public const uint ColorTemp1 = 0x0000000C;
        public const uint ColorTemp2 = 0x0000000D;
        public const uint ColorTemp3 = 0x0000000E;
        /// <summary>
        /// FL_L sits at 0x0F after the color temperature slots rather than next to FL_D, FL_N and
        /// FL_W at 0x04 to 0x06. The fluorescent entries therefore do not form one contiguous
        /// range.
        /// </summary>
        public const uint FL_L = 0x0000000F;
        public const uint CTE = 0x00000010;
        public const uint MultiPattern = 0x00000011;
    }

    #endregion
}
