/*
 * Defines numeric codes and notification signatures for a camera interface: a table of property
 * IDs, the value codes that several of those properties take, event, lens and shutter codes, and
 * three delegate types for property, state and error notices. Nothing here runs. Every enum member
 * is a fixed number, so its value, not its name or declaration order, carries the meaning. Most
 * value enums carry EnumTypeConverter and per-member EnumDisplayName keys; the event, lens and
 * shutter enums carry neither. Many value enums list only part of their code range, and casting a
 * code that has no member gives an unnamed value rather than an error.
 */
namespace Mars.quariVia.SLR {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Mars.quariVia.SLR.Controls;

    /// <summary>
    /// Carries only the ID of the property that changed, not its new value.
    /// </summary>
    public delegate void CameraPropertyChangedEventHandler(CameraPropertyName property);
    /// <summary>
    /// Pairs a StateEvent code with a uint whose meaning depends on the event; nothing in this file
    /// fixes that meaning.
    /// </summary>
    public delegate void StateChangedEventHandler(StateEvent stateEvent, uint parameter);
    /// <summary>
    /// Carries only the message text, with no code or exception attached.
    /// </summary>
    public delegate void CameraErrorMessage(string msg);

    /// <summary>
    /// The uint base type is required because AtCaptureFlag uses the top bit, 0x80000000, which
    /// does not fit in an int constant.
    /// </summary>
    public enum CameraPropertyName : uint {

       /// <summary>
       /// Unknown is 0xFFFF, a number no other member here uses, so it cannot be mistaken for a
       /// listed ID.
       /// </summary>
       Unknown = 0xFFFF,

       #region Camera attached
       /// <summary>
       /// Members are not declared in value order: BodyId (0x15) comes before OwnerName (0x04), and
       /// the 0x2xx user data sits among the 0x0x and 0x1x IDs. Find a code by its value, not by
       /// its position.
       /// </summary>
       ProductName = 0x00000002,

       BodyId = 0x00000015,

       OwnerName = 0x00000004,

       MakerName = 0x00000005,

       DateTime = 0x00000006,

       FirmwareVersion = 0x00000007,

       BatteryLevel = 0x00000008,

       CFn = 0x00000009,

       PFn = 0x0000000a,

       SaveTo = 0x0000000B,

       UserWhiteBalanceData = 0x00000201,

       UserToneCurveData = 0x00000202,

       UserPictureStyleData = 0x00000203,

       /// <summary>
       /// UserManualWhiteBalanceData and CustomWbCaption both equal 0x204. Printing that value can
       /// give either name, and a switch cannot have both as separate cases, since C# rejects
       /// duplicate case values.
       /// </summary>
       UserManualWhiteBalanceData = 0x00000204,

       BatteryQuality = 0x00000010,

       BatteryShutterCount = 0x00000011,

       BatteryCalibration = 0x00000012,

       BatteryName = 0x00000013,

       HddDirectoryStructure = 0x00000020,

       WftStatus = 0x00000021,
       #endregion

       /// <summary>
       /// QuickReviewTime (0x0F) falls between SaveTo (0x0B) and BatteryQuality (0x10) by value,
       /// although it is declared outside the region.
       /// </summary>
       QuickReviewTime = 0x0000000F,

       ShutterCounter = 0x00000022,

       PhotoStudioMode = 0x00000030,

       SpecialOption = 0x00000031,

       DataInputTransmission = 0x00000050,

       WftProfileLockConfig = 0x00000052,

       WftTransmissionConfig = 0x00000053,

       WftTcpipConfig = 0x00000054,

       WftFtpConfig = 0x00000055,

       WftWirelessConfig = 0x00000056,

       WftWiredConfig = 0x00000057,

       WftSettingsName = 0x00000058,

       WftInfo = 0x00000059,

       ImageQuality = 0x00000100,

       JpegQuality = 0x00000101,

       Orientation = 0x00000102,

       IccProfile = 0x00000103,

       FocusInfo = 0x00000104,

       DigitalExposure = 0x00000105,

       WhiteBalance = 0x00000106,

       ColorTemperature = 0x00000107,

       WhiteBalanceShift = 0x00000108,

       Contrast = 0x00000109,

       ColorSaturation = 0x0000010A,

       ColorTone = 0x0000010B,

       Sharpness = 0x0000010C,

       ColorSpace = 0x0000010D,

       ToneCurve = 0x0000010E,

       PhotoEffect = 0x0000010F,

       FilterEffect = 0x00000110,

       ToningEffect = 0x00000111,

       ParameterSet = 0x00000112,

       ColorMatrix = 0x00000113,

       PictureStyle = 0x00000114,

       PictureStyleDesc = 0x00000115,

       PictureStyleCaption = 0x00000200,

       CustomWbCaption = 0x00000204,

       Linear = 0x00000300,

       ClickWbPoint = 0x00000301,

       WbCoeffs = 0x00000302,

       /// <summary>
       /// Unlike every other ID, this one is a single bit and no neighbouring code is near it;
       /// treat it as a flag value, not as part of any block.
       /// </summary>
       AtCaptureFlag = 0x80000000,

       /// <summary>
       /// 0x417 has no member; it lies between LensStatus (0x416) and Artist (0x418).
       /// </summary>
       AeMode = 0x00000400,

       DriveMode = 0x00000401,

       IsoSpeed = 0x00000402,

       MeteringMode = 0x00000403,

       AfMode = 0x00000404,

       Av = 0x00000405,

       Tv = 0x00000406,

       ExposureCompensation = 0x00000407,

       FlashCompensation = 0x00000408,

       FocalLength = 0x00000409,

       AvailableShots = 0x0000040A,

       Bracket = 0x0000040B,

       WhiteBalanceBracket = 0x0000040C,

       LensName = 0x0000040D,

       AeBracket = 0x0000040E,

       FeBracket = 0x0000040F,

       IsoBracket = 0x00000410,

       NoiseReduction = 0x00000411,

       FlashOn = 0x00000412,

       RedEye = 0x00000413,

       FlashMode = 0x00000414,

       TempStatus = 0x00000415,

       LensStatus = 0x00000416,

       Artist = 0x00000418,

       Copyright = 0x00000419,

       /// <summary>
       /// The live-view IDs run from 0x500 to 0x50C with no gaps, and DepthOfFieldPreview and both
       /// zoom IDs are included.
       /// </summary>
       EvfOutputDevice = 0x00000500,

       EvfMode = 0x00000501,

       EvfWhiteBalance = 0x00000502,

       EvfColorTemperature = 0x00000503,

       DepthOfFieldPreview = 0x00000504,

       EvfSharpness = 0x00000505,

       EvfClickWbCoeffs = 0x00000506,

       Zoom = 0x00000507,

       ZoomPosition = 0x00000508,

       EvfFocusAid = 0x00000509,

       EvfHistogram = 0x0000050A,

       EvfImagePosition = 0x0000050B,

       EvfHistogramStatus = 0x0000050C,

       /// <summary>
       /// CoordinateSystem, ZoomRect and View form a separate 0x540 to 0x542 group after the gap
       /// above 0x50C.
       /// </summary>
       CoordinateSystem = 0x00000540,
       ZoomRect = 0x00000541,

       /// <summary>
       /// The visible rectangle of a live view image.
       /// </summary>
       View = 0x00000542,
    }

    /// <summary>
    /// Codes 16 to 18 have no member between FlashOff (15) and CreativeAuto (19), and Unknown sits
    /// apart at the top of the uint range.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum AeMode : uint {

        /// <summary>
        /// Display keys do not always echo member names: Program shows as AeModeP, Green as
        /// AeModeAuto, Sports as AeModeSport and Closeup as AeModeMacro.
        /// </summary>
        [EnumDisplayName("AeModeP")]
        Program = 0,

        [EnumDisplayName("AeModeTv")]
        Tv = 1,

        [EnumDisplayName("AeModeAv")]
        Av = 2,

        [EnumDisplayName("AeModeM")]
        Manual = 3,

        [EnumDisplayName("AeModeBulb")]
        Bulb = 4,

        [EnumDisplayName("AeModeADep")]
        ADep = 5,

        [EnumDisplayName("AeModeDep")]
        Dep = 6,

        /// <summary>
        /// Custom and Lock have no EnumDisplayName, unlike the named shooting modes around them.
        /// </summary>
        Custom = 7,
        Lock = 8,

        [EnumDisplayName("AeModeAuto")]
        Green = 9,

        [EnumDisplayName("AeModeNightPortrait")]
        NightPortrait = 10,

        [EnumDisplayName("AeModeSport")]
        Sports = 11,

        [EnumDisplayName("AeModePortrait")]
        Portrait = 12,

        [EnumDisplayName("AeModeLandscape")]
        Landscape = 13,

        [EnumDisplayName("AeModeMacro")]
        Closeup = 14,

        [EnumDisplayName("AeModeNoFlash")]
        FlashOff = 15,

        [EnumDisplayName("AeModeCreativeAuto")]
        CreativeAuto = 19,

        [EnumDisplayName("AeModeMovie")]
        Movie = 20,

        [EnumDisplayName("AeModePhotoInMovie")]
        PhotoInMovie = 21,

        [EnumDisplayName("AeModeSceneIntelligentAuto")]
        SceneIntelligentAuto = 22,

        [EnumDisplayName("AeModeNightScenes")]
        NightScenes = 23,

        [EnumDisplayName("AeModeBacklitScenes")]
        BacklitScenes = 24,

        [EnumDisplayName("AeModeSCN")]
        SCN = 25,

        [EnumDisplayName("AeModeChildren")]
        Children = 26,

        [EnumDisplayName("AeModeFood")]
        Food = 27,

        [EnumDisplayName("AeModeCandlelightPortraits")]
        CandlelightPortraits = 28,

        /// <summary>
        /// Unknown is 0xFFFFFFFF, uint.MaxValue, and has no display key.
        /// </summary>
        Unknown = 0xFFFFFFFF,
    }

    /// <summary>
    /// Codes 3 and 7 to 0x10 have no member, so Timer2 (0x11) does not follow Silent (6) directly.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DriveMode : uint {

        [EnumDisplayName("DriveModeSingleFrame")]
        SingleFrame = 0x00000000,

        [EnumDisplayName("DriveModeContinuous")]
        Continuous = 0x00000001,

        [EnumDisplayName("DriveModeVideo")]
        Video = 0x00000002,

        [EnumDisplayName("DriveModeHighSpeedCont")]
        HighSpeedCont = 0x00000004,

        [EnumDisplayName("DriveModeLowSpeedCont")]
        LowSpeedCont = 0x00000005,

        [EnumDisplayName("DriveModeSilent")]
        Silent = 0x00000006,

        [EnumDisplayName("DriveModeTimer2")]
        Timer2 = 0x00000011,
    }

    /// <summary>
    /// Each doubling of ISO adds 8: ISO 100 is 0x48, 200 is 0x50 and 400 is 0x58. Third stops add 3
    /// or 5, so ISO 125 is 0x48 + 3 = 0x4B and ISO 160 is 0x48 + 5 = 0x4D. Above ISO 1600 only full
    /// stops are listed.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum IsoSpeed : int {

        [EnumDisplayName("IsoAuto")]
        Auto = 0x00,

        [EnumDisplayName("ISO 6")]
        _6 = 0x28,

        [EnumDisplayName("ISO 12")]
        _12 = 0x30,

        [EnumDisplayName("ISO 25")]
        _25 = 0x38,

        [EnumDisplayName("ISO 50")]
        _50 = 0x40,

        [EnumDisplayName("ISO 100")]
        _100 = 0x48,

        [EnumDisplayName("ISO 125")]
        _125 = 0x4B,

        [EnumDisplayName("ISO 160")]
        _160 = 0x4D,

        [EnumDisplayName("ISO 200")]
        _200 = 0x50,

        [EnumDisplayName("ISO 250")]
        _250 = 0x53,

        [EnumDisplayName("ISO 320")]
        _320 = 0x55,

        [EnumDisplayName("ISO 400")]
        _400 = 0x58,

        [EnumDisplayName("ISO 500")]
        _500 = 0x5B,

        [EnumDisplayName("ISO 640")]
        _640 = 0x5D,

        [EnumDisplayName("ISO 800")]
        _800 = 0x60,

        [EnumDisplayName("ISO 1000")]
        _1000 = 0x63,

        [EnumDisplayName("ISO 1250")]
        _1250 = 0x65,

        [EnumDisplayName("ISO 1600")]
        _1600 = 0x68,

        [EnumDisplayName("ISO 3200")]
        _3200 = 0x70,

        [EnumDisplayName("ISO 6400")]
        _6400 = 0x78,

        [EnumDisplayName("ISO 12800")]
        _12800 = 0x80,

        [EnumDisplayName("ISO 25600")]
        _25600 = 0x88,
    }

    /// <summary>
    /// Code 2 has no member; the codes are 1, 3, 4 and 5.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum MeteringMode : int {

        [EnumDisplayName("MeteringModeSpot")]
        Spot = 0x01,

        [EnumDisplayName("MeteringModeEvaluative")]
        Evaluative = 0x03,

        [EnumDisplayName("MeteringModePartial")]
        Partial = 0x04,

        [EnumDisplayName("MeteringModeCenterWeighted")]
        CenterWeighted = 0x05,
    }

    /// <summary>
    /// The codes run from 0 to 3 with no gaps.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum AfMode : int {

        [EnumDisplayName("AfModeOneShoot")]
        OneShoot = 0x00,

        [EnumDisplayName("AfModeAiServo")]
        AiServo = 0x01,

        [EnumDisplayName("AfModeAiFocus")]
        AiFocus = 0x02,

        [EnumDisplayName("AfModeManual")]
        Manual = 0x03,
    }

    /// <summary>
    /// Each step is an eighth of a stop held in one byte: +1 is 0x08, +1/3 is 0x03, +1/2 is 0x04
    /// and +2/3 is 0x05. So +2 2/3 is 0x10 + 0x05 = 0x15 and +3 is 3 × 8 = 0x18.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum ExposureCompensation : int {

        [EnumDisplayName("+3")]
        p3 = 0x18,

        [EnumDisplayName("+2 2/3")]
        p2_2_3 = 0x15,

        [EnumDisplayName("+2 1/2")]
        p2_1_2 = 0x14,

        [EnumDisplayName("+2 1/3")]
        p2_1_3 = 0x13,

        [EnumDisplayName("+2")]
        p2 = 0x10,

        [EnumDisplayName("+1 2/3")]
        p1_2_3 = 0x0D,

        [EnumDisplayName("+1 1/2")]
        p1_1_2 = 0x0C,

        [EnumDisplayName("+1 1/3")]
        p1_1_3 = 0x0B,

        [EnumDisplayName("+1")]
        p1 = 0x08,

        [EnumDisplayName("+2/3")]
        p2_3 = 0x05,

        [EnumDisplayName("+1/2")]
        p1_2 = 0x04,

        [EnumDisplayName("+1/3")]
        p1_3 = 0x03,

        [EnumDisplayName("0")]
        _0 = 0x00,

        /// <summary>
        /// Negative steps are the byte's two's complement, 0x100 minus the positive code: -1/3 is
        /// 0x100 - 0x03 = 0xFD and -3 is 0x100 - 0x18 = 0xE8. Because the base type is int, these
        /// members hold 253 and 232, not negative numbers.
        /// </summary>
        [EnumDisplayName("-1/3")]
        m1_3 = 0xFD,

        [EnumDisplayName("-1/2")]
        m1_2 = 0xFC,

        [EnumDisplayName("-2/3")]
        m2_3 = 0xFB,

        [EnumDisplayName("-1")]
        m1 = 0xF8,

        [EnumDisplayName("-1 1/3")]
        m1_1_3 = 0xF5,

        [EnumDisplayName("-1 1/2")]
        m1_1_2 = 0xF4,

        [EnumDisplayName("-1 2/3")]
        m1_2_3 = 0xF3,

        [EnumDisplayName("-2")]
        m2 = 0xF0,

        [EnumDisplayName("-2 1/3")]
        m2_1_3 = 0xED,

        [EnumDisplayName("-2 1/2")]
        m2_1_2 = 0xEC,

        [EnumDisplayName("-2 2/3")]
        m2_2_3 = 0xEB,

        [EnumDisplayName("-3")]
        m3 = 0xE8,
    }

    /// <summary>
    /// Uses the same codes as ExposureCompensation, member for member, so a value converts between
    /// the two by a cast with no remapping.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum FlashCompensation : int {

        [EnumDisplayName("+3")]
        p3 = 0x18,

        [EnumDisplayName("+2 2/3")]
        p2_2_3 = 0x15,

        [EnumDisplayName("+2 1/2")]
        p2_1_2 = 0x14,

        [EnumDisplayName("+2 1/3")]
        p2_1_3 = 0x13,

        [EnumDisplayName("+2")]
        p2 = 0x10,

        [EnumDisplayName("+1 2/3")]
        p1_2_3 = 0x0D,

        [EnumDisplayName("+1 1/2")]
        p1_1_2 = 0x0C,

        [EnumDisplayName("+1 1/3")]
        p1_1_3 = 0x0B,

        [EnumDisplayName("+1")]
        p1 = 0x08,

        [EnumDisplayName("+2/3")]
        p2_3 = 0x05,

        [EnumDisplayName("+1/2")]
        p1_2 = 0x04,

        [EnumDisplayName("+1/3")]
        p1_3 = 0x03,

        [EnumDisplayName("0")]
        _0 = 0x00,

        [EnumDisplayName("-1/3")]
        m1_3 = 0xFD,

        [EnumDisplayName("-1/2")]
        m1_2 = 0xFC,

        [EnumDisplayName("-2/3")]
        m2_3 = 0xFB,

        [EnumDisplayName("-1")]
        m1 = 0xF8,

        [EnumDisplayName("-1 1/3")]
        m1_1_3 = 0xF5,

        [EnumDisplayName("-1 1/2")]
        m1_1_2 = 0xF4,

        [EnumDisplayName("-1 2/3")]
        m1_2_3 = 0xF3,

        [EnumDisplayName("-2")]
        m2 = 0xF0,

        [EnumDisplayName("-2 1/3")]
        m2_1_3 = 0xED,

        [EnumDisplayName("-2 1/2")]
        m2_1_2 = 0xEC,

        [EnumDisplayName("-2 2/3")]
        m2_2_3 = 0xEB,

        [EnumDisplayName("-3")]
        m3 = 0xE8,
    }

    /// <summary>
    /// Codes rise from HighDegraded at 0 to NoDegradation at 3, so a larger value means less
    /// degradation; display keys add the prefix "en" to the member name.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum BatteryQuality : uint {
        [EnumDisplayName("enHighDegraded")]
        HighDegraded = 0,

        [EnumDisplayName("enDegraded")]
        Degraded = 1,

        [EnumDisplayName("enSlightDegradation")]
        SlightDegradation = 2,

        [EnumDisplayName("enNoDegradation")]
        NoDegradation = 3,
    }

    /// <summary>
    /// The codes sit in the 0x200 block, All is the block base itself, and 0x20B has no member.
    /// </summary>
    public enum ObjectEvent : uint {
        // Camera event (for folder)
        All = 0x00000200,
        VolumeInfoChanged = 0x00000201,
        VolumeUpdateItems = 0x00000202,

        FolderUpdateItems = 0x00000203,
        DirItemCreated = 0x00000204,
        DirItemRemoved = 0x00000205,
        DirItemInfoChanged = 0x00000206,
        DirItemContentChanged = 0x00000207,
        DirItemRequestTransfer = 0x00000208,
        DirItemRequestTransferDT = 0x00000209,
        DirItemCancelTransferDT = 0x0000020a,

        VolumeAdded = 0x0000020C,
        VolumeRemoved = 0x0000020D,
    }

    /// <summary>
    /// The codes sit in the 0x100 block, with All as its base.
    /// </summary>
    public enum PropertyEvent : uint {
        // Camera event: for property
        All = 0x00000100,
        PropertyChanged = 0x00000101,
        PropertyDescChanged = 0x00000102,
    }

    /// <summary>
    /// The Far members are the Near members with bit 0x8000 set: Far2 is 0x8000 | 2 = 0x8002. The
    /// low bits give the step number 1 to 3, and bit 15 separates Far from Near.
    /// </summary>
    public enum DriveLens : uint {
        Near1 = 1,
        Near2 = 2,
        Near3 = 3,
        Far1 = 0x8001,
        Far2 = 0x8002,
        Far3 = 0x8003
    }

    /// <summary>
    /// The NonAf members are Halfway and Completely with 0x00010000 added: 0x00010000 | 3 =
    /// 0x00010003. Code 2 has no member.
    /// </summary>
    public enum ShutterButton : uint {
        Off = 0,
        Halfway = 1,
        Completely = 3,
        HalfwayNonAf = 0x00010001,
        CompletelyNonAf = 0x00010003,
    }

    /// <summary>
    /// The int base type is the default here. Off is 0, so it is also the value of
    /// default(DepthOfFieldPreview).
    /// </summary>
    public enum DepthOfFieldPreview {
        Off = 0,
        On = 1,
    }

    /// <summary>
    /// Because of [Flags], TFT and PC combine: TFT | PC is 3, and None is 0. Test for one device
    /// with HasFlag or a mask, since an equality test fails when both are set.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    [Flags]
    public enum OutputDevice : uint {

        None = 0,
        TFT = 1,
        PC = 2,
    }

    /// <summary>
    /// The codes sit in the 0x300 block with no All member. 0x307, 0x308 and 0x30A to 0x30F are
    /// absent, so BulbExposureTime (0x310) is not the next code after AfResult (0x309).
    /// </summary>
    public enum StateEvent : uint {
        Shutdown = 0x00000301,
        JobStatusChanged = 0x00000302,
        WillSoonShutDown = 0x00000303,
        ShutDownTimerUpdate = 0x00000304,
        CaptureError = 0x00000305,
        InternalError = 0x00000306,
        AfResult = 0x00000309,
        BulbExposureTime = 0x00000310,
    }

    /// <summary>
    /// Aperture in eighths of a stop: f/1.0 is 0x08 and each full stop adds 8, so f/2.8 is 0x20.
    /// Only the third-stop values are listed.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum Av : uint {

        /// <summary>
        /// A third stop adds 3 or 5 to a full-stop code: f/2.8 is 0x20, f/3.2 is 0x20 + 3 = 0x23
        /// and f/3.5 is 0x20 + 5 = 0x25. f/4.0 is the next full stop, 0x28.
        /// </summary>
        [EnumDisplayName("f/1.0")]
        f1_0 = 0x08,

        [EnumDisplayName("f/1.1")]
        f1_1 = 0x0B,

        [EnumDisplayName("f/1.2")]
        f1_2 = 0x0D,

        [EnumDisplayName("f/1.4")]
        f1_4 = 0x10,

        [EnumDisplayName("f/1.6")]
        f1_6 = 0x13,

        [EnumDisplayName("f/1.8")]
        f1_8 = 0x15,

        [EnumDisplayName("f/2.0")]
        f2_0 = 0x18,

        [EnumDisplayName("f/2.2")]
        f2_2 = 0x1B,

        [EnumDisplayName("f/2.5")]
        f2_5 = 0x1D,

        [EnumDisplayName("f/2.8")]
        f2_8 = 0x20,

        [EnumDisplayName("f/3.2")]
        f3_2 = 0x23,

        [EnumDisplayName("f/3.5")]
        f3_5 = 0x25,

        [EnumDisplayName("f/4.0")]
        f4_0 = 0x28,

        [EnumDisplayName("f/4.5")]
        f4_5 = 0x2B,

        [EnumDisplayName("f/5.0")]
        f5_0 = 0x2D,

        [EnumDisplayName("f/5.6")]
        f5_6 = 0x30,

        [EnumDisplayName("f/6.3")]
        f6_3 = 0x33,

        [EnumDisplayName("f/7.1")]
        f7_1 = 0x35,

        [EnumDisplayName("f/8.0")]
        f8_0 = 0x38,

        [EnumDisplayName("f/9.0")]
        f9_0 = 0x3B,

        [EnumDisplayName("f/10")]
        f10 = 0x3D,

        [EnumDisplayName("f/11")]
        f11 = 0x40,

        [EnumDisplayName("f/13")]
        f13 = 0x43,

        [EnumDisplayName("f/14")]
        f14 = 0x45,

        [EnumDisplayName("f/16")]
        f16 = 0x48,

        [EnumDisplayName("f/18")]
        f18 = 0x4B,

        [EnumDisplayName("f/20")]
        f20 = 0x4D,

        [EnumDisplayName("f/22")]
        f22 = 0x50,

        [EnumDisplayName("f/25")]
        f25 = 0x53,

        [EnumDisplayName("f/29")]
        f29 = 0x55,

        [EnumDisplayName("f/32")]
        f32 = 0x58,
    }

    /// <summary>
    /// Shutter speed in eighths of a stop, from Bulb (0x0C) and 30" (0x10) up to 1/8000 (0xA0).
    /// Only the third-stop values are listed.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum Tv : uint {

        /// <summary>
        /// From 30" each full stop adds 8: 15" is 0x18, 8" is 0x20 and 1" is 0x10 + 5 × 8 = 0x38.
        /// Bulb sits 4 below 30". In display names the inch mark separates seconds from tenths, so
        /// 0"3 is 0.3 s and 3"2 is 3.2 s.
        /// </summary>
        [EnumDisplayName("Bulb")]
        Bulb = 0x0C,

        [EnumDisplayName("30\"")]
        s30 = 0x10,

        [EnumDisplayName("25\"")]
        s25 = 0x13,

        [EnumDisplayName("20\"")]
        s20 = 0x15,

        [EnumDisplayName("15\"")]
        s15 = 0x18,

        [EnumDisplayName("13\"")]
        s13 = 0x1B,

        [EnumDisplayName("10\"")]
        s10 = 0x1D,

        [EnumDisplayName("8\"")]
        s8 = 0x20,

        [EnumDisplayName("6\"")]
        s6 = 0x23,

        [EnumDisplayName("5\"")]
        s5 = 0x25,

        [EnumDisplayName("4\"")]
        s4 = 0x28,

        [EnumDisplayName("3\"2")]
        s3_2 = 0x2B,

        [EnumDisplayName("2\"5")]
        s2_5 = 0x2D,

        [EnumDisplayName("2\"")]
        s2 = 0x30,

        [EnumDisplayName("1\"6")]
        s1_6 = 0x33,

        [EnumDisplayName("1\"3")]
        s1_3 = 0x35,

        [EnumDisplayName("1\"")]
        s1 = 0x38,

        [EnumDisplayName("0\"8")]
        s0_8 = 0x3B,

        [EnumDisplayName("0\"6")]
        s0_6 = 0x3D,

        [EnumDisplayName("0\"5")]
        s0_5 = 0x40,

        [EnumDisplayName("0\"4")]
        s0_4 = 0x43,

        [EnumDisplayName("0\"3")]
        s0_3 = 0x45,

        [EnumDisplayName("1/4")]
        _1_4 = 0x48,

        [EnumDisplayName("1/5")]
        _1_5 = 0x4B,

        [EnumDisplayName("1/6")]
        _1_6 = 0x4D,

        [EnumDisplayName("1/8")]
        _1_8 = 0x50,

        [EnumDisplayName("1/10")]
        _1_10 = 0x53,

        [EnumDisplayName("1/13")]
        _1_13 = 0x55,

        [EnumDisplayName("1/15")]
        _1_15 = 0x58,

        [EnumDisplayName("1/20")]
        _1_20 = 0x5B,

        [EnumDisplayName("1/25")]
        _1_25 = 0x5D,

        [EnumDisplayName("1/30")]
        _1_30 = 0x60,

        [EnumDisplayName("1/40")]
        _1_40 = 0x63,

        [EnumDisplayName("1/50")]
        _1_50 = 0x65,

        [EnumDisplayName("1/60")]
        _1_60 = 0x68,

        [EnumDisplayName("1/80")]
        _1_80 = 0x6B,

        [EnumDisplayName("1/100")]
        _1_100 = 0x6D,

        [EnumDisplayName("1/125")]
        _1_125 = 0x70,

        [EnumDisplayName("1/160")]
        _1_160 = 0x73,

        [EnumDisplayName("1/200")]
        _1_200 = 0x75,

        [EnumDisplayName("1/250")]
        _1_250 = 0x78,

        [EnumDisplayName("1/320")]
        _1_320 = 0x7B,

        [EnumDisplayName("1/400")]
        _1_400 = 0x7D,

        [EnumDisplayName("1/500")]
        _1_500 = 0x80,

        [EnumDisplayName("1/640")]
        _1_640 = 0x83,

        [EnumDisplayName("1/800")]
        _1_800 = 0x85,

        [EnumDisplayName("1/1000")]
        _1_1000 = 0x88,

        [EnumDisplayName("1/1250")]
        _1_1250 = 0x8B,

        [EnumDisplayName("1/1600")]
        _1_1600 = 0x8D,

        [EnumDisplayName("1/2000")]
        _1_2000 = 0x90,

        [EnumDisplayName("1/2500")]
        _1_2500 = 0x93,

        [EnumDisplayName("1/3200")]
        _1_3200 = 0x95,

        [EnumDisplayName("1/4000")]
        _1_4000 = 0x98,

        [EnumDisplayName("1/5000")]
        _1_5000 = 0x9B,

        [EnumDisplayName("1/6400")]
        _1_6400 = 0x9D,

        [EnumDisplayName("1/8000")]
        _1_8000 = 0xA0,
    }

    /// <summary>
    /// The byte pairs give size and compression of the main and of the second image: LR is RAW
    /// alone, LRLJF is RAW plus a large fine JPEG. A name whose second letter is R carries RAW.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum ImageQuality : uint {

        /// <summary>
        /// Single-image codes put 0xff0f in the low half, as in LJ = 0x0010ff0f. A pair puts the
        /// main image in the high half and the JPEG in the low half: LRLJF is 0x0064, an L RAW,
        /// plus 0x0013, an L fine JPEG. In each half the first byte is the size (00 L, 01 M, 02 S,
        /// 05 M1, 06 M2) and the second is the kind (0x64 RAW, 0x10 J, 0x12 N, 0x13 F).
        /// </summary>
        [EnumDisplayName("ImageQualityL")]
        LJ = 0x0010ff0f,

        [EnumDisplayName("ImageQualityL_Hi")]
        LJF = 0x0013ff0f,

        [EnumDisplayName("ImageQualityL_Low")]
        LJN = 0x0012ff0f,

        [EnumDisplayName("ImageQualityM_Hi")]
        MJF = 0x0113ff0f,

        [EnumDisplayName("ImageQualityM_Low")]
        MJN = 0x0112ff0f,

        [EnumDisplayName("ImageQualityM1")]
        M1J = 0x0510ff0f,

        [EnumDisplayName("ImageQualityM2")]
        M2J = 0x0610ff0f,

        [EnumDisplayName("ImageQualityS")]
        SJ = 0x0210ff0f,

        [EnumDisplayName("ImageQualityS_Hi")]
        SJF = 0x0213ff0f,

        [EnumDisplayName("ImageQualityS_Low")]
        SJN = 0x0212ff0f,

        [EnumDisplayName("ImageQualityRAW")]
        LR = 0x0064ff0f,

        [EnumDisplayName("ImageQualityRAWL")]
        LRLJ = 0x00640010,

        [EnumDisplayName("ImageQualityRAW_L_Hi")]
        LRLJF = 0x00640013,

        [EnumDisplayName("ImageQualityRAW_L_Low")]
        LRLJN = 0x00640012,

        [EnumDisplayName("ImageQualityRAW_M_Hi")]
        LRMJF = 0x00640113,

        [EnumDisplayName("ImageQualityRAW_M_Low")]
        LRMJN = 0x00640112,

        [EnumDisplayName("ImageQualityRAW_M1")]
        LRM1J = 0x00640510,

        [EnumDisplayName("ImageQualityRAW_M2")]
        LRM2J = 0x00640610,

        [EnumDisplayName("ImageQualityRAW_S")]
        LRSJ = 0x00640210,

        [EnumDisplayName("ImageQualityRAW_S_Hi")]
        LRSJF = 0x00640213,

        [EnumDisplayName("ImageQualityRAW_S_Low")]
        LRSJN = 0x00640212,

        /// <summary>
        /// MR (size byte 01) has the display key ImageQualityS_RAW_1, and SR (size byte 02) has
        /// ImageQualityS_RAW. The display key's S does not match the letter in the member name.
        /// </summary>
        [EnumDisplayName("ImageQualityS_RAW_1")]
        MR = 0x0164ff0f,

        [EnumDisplayName("ImageQualityS_RAW_1_L_Hi")]
        MRLJF = 0x01640013,

        [EnumDisplayName("ImageQualityS_RAW_1_L_Low")]
        MRLJN = 0x01640012,

        [EnumDisplayName("ImageQualityS_RAW_1_M_Hi")]
        MRMJF = 0x01640113,

        [EnumDisplayName("ImageQualityS_RAW_1_M_Low")]
        MRMJN = 0x01640112,

        [EnumDisplayName("ImageQualityS_RAW_1_S_Hi")]
        MRSJF = 0x01640213,

        [EnumDisplayName("ImageQualityS_RAW_1_S_Low")]
        MRSJN = 0x01640212,

        [EnumDisplayName("ImageQualityS_RAW")]
        SR = 0x0264ff0f,

        [EnumDisplayName("ImageQualityS_RAW_L")]
        SRLJ = 0x02640010,

        [EnumDisplayName("ImageQualityS_RAW_L_Hi")]
        SRLJF = 0x02640013,

        [EnumDisplayName("ImageQualityS_RAW_L_Low")]
        SRLJN = 0x02640012,

        [EnumDisplayName("ImageQualityS_RAW_M_Hi")]
        SRMJF = 0x02640113,

        [EnumDisplayName("ImageQualityS_RAW_M_Low")]
        SRMJN = 0x02640112,

        [EnumDisplayName("ImageQualityS_RAW_M1")]
        SRM1J = 0x02640510,

        [EnumDisplayName("ImageQualityS_RAW_M2")]
        SRM2J = 0x02640610,

        [EnumDisplayName("ImageQualityS_RAW_S")]
        SRSJ = 0x02640210,

        [EnumDisplayName("ImageQualityS_RAW_S_Hi")]
        SRSJF = 0x02640213,

        [EnumDisplayName("ImageQualityS_RAW_S_Low")]
        SRSJN = 0x02640212,
    }

    /// <summary>
    /// User1 to User5 are the PC-set balances, Manual2 to Manual5 further custom ones; 7, 13, 14
    /// and 17 have no member.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum WhiteBalance : int {

        /// <summary>
        /// The user slots are split: User1 to User3 are 10 to 12, while User4 and User5 are 20 and
        /// 21, after Manual5 (19).
        /// </summary>
        [EnumDisplayName("WhiteBalanceAuto")]
        Auto = 0,

        [EnumDisplayName("WhiteBalanceDaylight")]
        Daylight = 1,

        [EnumDisplayName("WhiteBalanceCloudy")]
        Cloudy = 2,

        [EnumDisplayName("WhiteBalanceTungstenLight")]
        TungstenLight = 3,

        [EnumDisplayName("WhiteBalanceFluorescent")]
        Fluorescent = 4,

        [EnumDisplayName("WhiteBalanceFlash")]
        Flash = 5,

        [EnumDisplayName("WhiteBalanceManual")]
        Manual = 6,

        [EnumDisplayName("WhiteBalanceShade")]
        Shade = 8,

        [EnumDisplayName("WhiteBalanceColorTemp")]
        ColorTemp = 9,

        [EnumDisplayName("WhiteBalanceUser1")]
        User1 = 10,

        [EnumDisplayName("WhiteBalanceUser2")]
        User2 = 11,

        [EnumDisplayName("WhiteBalanceUser3")]
        User3 = 12,

        [EnumDisplayName("WhiteBalanceManual2")]
        Manual2 = 15,

        [EnumDisplayName("WhiteBalanceManual3")]
        Manual3 = 16,

        [EnumDisplayName("WhiteBalanceManual4")]
        Manual4 = 18,

        [EnumDisplayName("WhiteBalanceManual5")]
        Manual5 = 19,

        [EnumDisplayName("WhiteBalanceUser4")]
        User4 = 20,

        [EnumDisplayName("WhiteBalanceUser5")]
        User5 = 21,
    }

    /// <summary>
    /// Live view magnification.
    /// </summary>
    public enum Zoom : uint {

        /// <summary>
        /// The magnified members equal their factor, 5 and 10, while Fit is 1. Any other factor
        /// cast in gives an unnamed value.
        /// </summary>
        Fit = 1,

        x5 = 5,

        x10 = 10,
    }

    public enum SaveTo : uint {

        /// <summary>
        /// Host (2) is the only member, so any other save target read back is an unnamed value.
        /// </summary>
        Host = 2,
    }

    public enum CameraState : uint {

        /// <summary>
        /// UILock is 0, so an unset CameraState field reads as UILock, not UIUnlock.
        /// </summary>
        UILock = 0,

        UIUnlock = 1,
    }
}
