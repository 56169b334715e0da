/*
 * Declares the integer-backed named constants shared across this digital TV namespace: region and
 * prefecture codes, error, state and abort codes for devices, recording, CAS, writing and
 * networking, descriptors for media, audio, video and text, and sets of bit flags. Every enum here
 * is int-based, either explicitly or by default. Those marked [Flags] hold one bit per member, so
 * values are combined with bitwise OR and tested with AND. The rest are single-choice codes whose
 * numbers often have gaps, so arithmetic or range checks on them hold only where a pattern is
 * noted. The System import supplies FlagsAttribute.
 */
using System;

namespace Ixtevik.DigitalTV.Type
{
    /// <summary>
    /// Only None sits below 10; the named areas run without gaps from 10 (Sapporo) to 62 (Okinawa).
    /// The same place names appear in PrefectureCode under other numbers, so an integer cast
    /// between the two picks the wrong member: (PrefectureCode)(int)AreaCode.Tokyo is 23, which is
    /// PrefectureCode.Shizuoka.
    /// </summary>
    public enum AreaCode : int
    {
        None = 0,
        Sapporo = 10,
        Hakodate = 11,
        Asahikawa = 12,
        Obihiro = 13,
        Kushiro = 14,
        Kitami = 15,
        Muroran = 16,
        Miyagi = 17,
        Akita = 18,
        Yamagata = 19,
        Iwate = 20,
        Fukushima = 21,
        Aomori = 22,
        Tokyo = 23,
        Kanagawa = 24,
        Gunma = 25,
        Ibaraki = 26,
        Chiba = 27,
        Tochigi = 28,
        Saitama = 29,
        Nagano = 30,
        Niigata = 31,
        Yamanashi = 32,
        Aichi = 33,
        Ishikawa = 34,
        Shizuoka = 35,
        Fukui = 36,
        Toyama = 37,
        Mie = 38,
        Gifu = 39,
        Osaka = 40,
        Kyoto = 41,
        Hyogo = 42,
        Wakayama = 43,
        Nara = 44,
        Shiga = 45,
        Hiroshima = 46,
        Okayama = 47,
        Shimane = 48,
        Tottori = 49,
        Yamaguchi = 50,
        Ehime = 51,
        Kagawa = 52,
        Tokushima = 53,
        Kochi = 54,
        Fukuoka = 55,
        Kumamoto = 56,
        Nagasaki = 57,
        Kagoshima = 58,
        Miyazaki = 59,
        Oita = 60,
        Saga = 61,
        Okinawa = 62,
    }

    /// <summary>
    /// There is no success or none member, so 0 is itself an error code (NonBroadcastChannel), and
    /// a default-initialized field of this type reads as that error.
    /// </summary>
    public enum AribErrorCode : int
    {
        NonBroadcastChannel = 0,
        SignalLowLevel = 1,
        SignalZeroLevel = 2,
        ServiceSuspend = 3,
        InvalidChannel = 4,
        AntennaShort = 5,
        NonsupportChannel = 6,
        CommunicationFail = 7,
        BmlNotExist = 8,
        BmlNotSupport = 9,
        BmlFail = 10,
    }

    /// <summary>
    /// Wide is 0, so default(AspectRatio) is Wide, not Normal.
    /// </summary>
    public enum AspectRatio : int
    {
        Wide = 0,
        Normal = 1,
    }

    public enum AudioChannel : int
    {
        Unknown = 0,
        Monoral = 1,
        Stereo = 2,
        DualMonoral = 3,
        ch_5_1 = 4,
    }

    public enum AudioDecodeMode : int
    {
        None = 0,
        PCM = 1,
        AAC = 2,
    }

    /// <summary>
    /// No unknown member exists, so a default-initialized value reads as AC3.
    /// </summary>
    public enum AudioEncodeType : int
    {
        AC3 = 0,
        MPEG1 = 1,
    }

    public enum AudioErrorCode : int
    {
        Unknown = 0,
        InvalidDeviceChange = 1,
    }
    /// <summary>
    /// Values are implicit (0, 1, 2), so inserting a member above the end renumbers every member
    /// after it. Other and ProtectionFrameworkUnavailable share numbers with
    /// VideoProtectionErrorClass, but value 2 is UnsupportedOutput here and HdcpControlFail there.
    /// </summary>
    public enum AudioProtectionErrorClass : int
    {
        Other,
        ProtectionFrameworkUnavailable,
        UnsupportedOutput,
    }


    /// <summary>
    /// Members are declared from the high bit down. All is 0x1F, which is 0x10|0x08|0x04|0x02|0x01,
    /// exactly the five named bits, so a new bit also has to be added into All.
    /// </summary>
    [Flags]
    public enum BitmapTypes : int
    {
        None = 0x00,
        Embedded = 0x10,
        TextSuper = 0x08,
        Subtitle = 0x04,
        AutoDisplayMessage = 0x02,
        Bml = 0x01,
        All = 0x1F,
    }

    public enum BmlAbortReason : int
    {
        RecordingMode = 0,
        FilePlayingMode = 1,
        InvalidService = 2,
        InternalError = 3,

    }

    /// <summary>
    /// TR, BS and CS take bits 1, 2 and 4, so all three together are 7. OneSegment skips 8 and
    /// takes 16, so a mask of 0x17 covers every member.
    /// </summary>
    [Flags]
    public enum BroadcastTypes : int
    {
        None = 0,
        TR = 1,
        BS = 2,
        CS = 4,
        OneSegment = 16,
    }

    public enum BrowserErrorCode : int
    {
        NoRootCertificate = 0,
        ServerCertificateError = 1,
        CertificateTimeout = 2,
        RootCertificateExpired = 3,
        ServerCertificateExpired = 4,
        ServerCertificateCNFailure = 5,
        CertificateRevoked = 6,
        ServerCertificateInterpolation = 7,
        CertificateChainError = 8,
        Other = 9,
    }

    /// <summary>
    /// Declaration order is not bit order. DetachableRecord is 0x10000 (bit 16) but is listed
    /// before SaveLNAInfo (0x04) and SaveLNBInfo (0x08). For example,
    /// LowerLayerSwitch|DetachableRecord is 0x10001.
    /// </summary>
    [Flags]
    public enum CaptureDeviceCapability : int
    {
        None = 0,
        LowerLayerSwitch = 0x01,
        DetectCasRemoval = 0x02,
        DetachableRecord = 0x10000,
        SaveLNAInfo = 0x04,
        SaveLNBInfo = 0x08,

    }

    /// <summary>
    /// With no base type written, the underlying type defaults to int, the same as the enums that
    /// state it.
    /// </summary>
    public enum CaptureDeviceType
    {
        Other = 0,
        MB86H5x = 1,
        MB86H610_MB86H5x = 2,
        SMS2270 = 3,
        WinUSB = 4,
    }

    /// <summary>
    /// Codes 0 to 10 run without gaps, and Invalid (11) and CASystemId (12) follow. CASystemId is
    /// also a member of RmpErrorCode, where it is 2, so the two names cannot be exchanged by
    /// integer value.
    /// </summary>
    public enum CasErrorCode : int
    {
        NotInserted = 0,
        Unavailable = 1,
        NoKW = 2,
        NotContracted = 3,
        ContractExpire = 4,
        Restriction = 5,
        PurchasePeriod = 6,
        DataFull = 7,
        ConnectionFailure = 8,
        RequireExchange = 9,
        Others = 10,

        Invalid = 11,
        CASystemId = 12,
    }

    public enum CasState : int
    {
        NotInsert = 0,
        Valid = 1,
        Invalid = 2,
        Error = 3,
    }

    /// <summary>
    /// All sixteen values fit in four bits (0x0 to 0xF). The ISO 8859 parts 1 to 9 sit at part
    /// number plus 2: ISO88591 is 0x3 and ISO88599 is 0xB.
    /// </summary>
    public enum CharCode : int
    {
        None = 0x0,
        Auto = 0x1,
        ISDB = 0x2,
        ISO88591 = 0x3,
        ISO88592 = 0x4,
        ISO88593 = 0x5,
        ISO88594 = 0x6,
        ISO88595 = 0x7,
        ISO88596 = 0x8,
        ISO88597 = 0x9,
        ISO88598 = 0xA,
        ISO88599 = 0xB,

        ASCII = 0xC,
        Unicode = 0xD,
        ShiftJIS = 0xE,
        Other = 0xF,
    }

    public enum CharacterSet : int
    {
        AribCompatible = 0,
        JISX02132004Compatible = 1,
        OrderOf8bitCharacter = 2,
        UCSBasicSet = 3,
    }

    public enum CharacterType : int
    {
        All = 0,
        Number = 1,
        Alphabet = 2,
        Hankaku = 3,
        Zenkaku = 4,
        Katakana = 5,
        Hiragana = 6,
    }

    public enum CheckoutDeviceType : int
    {
        Unknown = 0,
        MGMSProDrive = 1,
        EMPR = 2,
        MSCompliantDrive = 3,
    }
    /// <summary>
    /// Two members carry success in their name, Success (0) and SuccessFalse (1), so a comparison
    /// against Success alone does not match SuccessFalse.
    /// </summary>
    public enum CheckoutErrorCode : int
    {
        Success = 0,
        SuccessFalse = 1,
        MediumFull = 2,
        NoMedium = 3,
        InvalidMediumStatus = 4,
        TemporaryFolderCreationFailed = 5,
        Unexpected = 6,
        OutOfMemory = 7,
        NotFormatted = 8,
        ExceedMaxProgramNumber = 9,
    }

    /// <summary>
    /// MB is 0, so under [Flags] it is the empty combination. HasFlag(MB) is true for every value
    /// and (x &amp; MB) is always 0, so MB can only be detected with x == MB.
    /// </summary>
    [Flags]
    public enum CheckoutProfile : int
    {
        MB = 0,
        SD = 1,
    }

    public enum CheckoutType : int
    {
        None = 0,
        MemoryStick = 1,
        RPL1 = 2,
    }

    /// <summary>
    /// NotUse is 0, so a default-initialized field of this type holds NotUse. Bracket and null-test
    /// members share the numbering with the comparison operators.
    /// </summary>
    public enum ConditionType : int
    {
        NotUse = 0,
        Equal = 1,
        NotEqual = 2,
        MoreThan = 3,
        LessThan = 4,
        OrMore = 5,
        OrLess = 6,
        Like = 7,
        NotLike = 8,
        OpenBracket = 9,
        CloseBracket = 10,
        IsNull = 11,
        IsNotNull = 12,
    }

    public enum ContentVerificationErrorCode : int
    {
        Success = 0,
        Fail = 1,
        SessionConflict = 2,
        TunerDetached = 3,
    }
    
    public enum DatabaseType : int
    {
        Programs = 0,
        StationTV = 1,
    }

    public enum DeleteState : int
    {
        Existing = 0,
        Deleting = 1,
        Deleted = 2,
        MainContentDeleted = 3,
        CheckoutContentDeleted = 4,
    }

    /// <summary>
    /// Named values are 0, 2 to 14 and 255 (Idle). A cast from 1 or from 15 to 254 still compiles
    /// but yields an unnamed value for which Enum.IsDefined returns false.
    /// </summary>
    public enum DeviceMode : int
    {
        Unknown = 0,
        PreviewRecord = 2,
        ChannelScan = 3,
        ProgramScan = 4,
        SignalLevel = 5,
        FilePlay = 6,
        Download = 7,
        EmmScan = 8,
        BoardScan = 9,
        Transcode = 10,
        Writing = 11,
        Checkout = 12,
        SdCheckout = 13,
        TotReceive = 14,

        Idle = 255
    }

    public enum DeviceType
    {
        Unknown = 0,
        Capture = 1,
        Virtual = 2,
    }

    /// <summary>
    /// Numbering starts at 3 after Unknown. Values 1 and 2 have no member.
    /// </summary>
    public enum DocumentResolution : int
    {
        Unknown = 0,
        H960V540 = 3,
        H720V480Wide = 4,
        H720V480 = 5,
    }

    public enum DriveStatus : int
    {
        NoError = 0,
        DiscNotSupported = 1,
        DiscIsBad = 2,
        NoDisc = 3,
        NeedFormat = 4,
        WriteProtected = 5,
    }

    /// <summary>
    /// Two-channel modes hold one selection in each nibble, using Main (1) and Sub (2). MainSub is
    /// 0x12 (18): high nibble 1, low nibble 2. MainMain is 0x11 (17) and SubSub is 0x22 (34).
    /// </summary>
    public enum DualMono : int
    {
        Unknown = 0,
        Main = 1,
        Sub = 2,
        MainSub = 18,
        MainMain = 17,
        SubSub = 34,
    }

    public enum DxvaMode : int
    {
        FullSoft = 0,
        DXVA = 1,
        Downscale = 2,
        DxvaProhibitVGA = 3,
    }

    /// <summary>
    /// Values fall into hex groups by family. 0x20n is the MPEG4 levels, 0x21n and 0x22n are the
    /// two AVC level sets, 0x23n is SD, 0x24n is HD, and 0x601 stands alone. For the level members
    /// the low digit is the level number, so AVCMBLevel2 is 0x222.
    /// </summary>
    public enum EMPRCapability : int
    {
        Unknown = 0,
        MPEG4Level1 = 0x201,
        MPEG4Level2 = 0x202,
        MPEG4Level3 = 0x203,
        MPEG4Level4 = 0x204,
        AVCPTLevel1 = 0x211,
        AVCPTLevel2 = 0x212,
        AVCPTLevel3 = 0x213,
        AVCMBLevel1 = 0x221,
        AVCMBLevel2 = 0x222,
        AVCMBLevel3 = 0x223,
        AVCSD = 0x231,
        AVCSD24P = 0x232,
        AVCHD = 0x241,
        AVCNetworkHD = 0x242,
        ISDBTMB = 0x601,
    }

    public enum EitType : int
    {
        Unknown = 0,
        Present = 1,
        Following = 2,
        Schedule = 3,
        IEPG = 4,
    }

    public enum EscapeCharacter : int
    {
        None = 0,
        ExclamationMark = 1,
        NumberSign = 2,
        DollarSign = 3,
        Ampersand = 4,
        Asterisk = 5,
        PlusSign = 6,
        MinusSign = 7,
        Slash = 8,
        CommercialAtSign = 9,
    }

    /// <summary>
    /// The two capabilities sit at bit 0 and bit 16, so both together are 0x00010001. None (0)
    /// means neither is set.
    /// </summary>
    [Flags]
    public enum FRCCapability : int
    {
        None                                = 0x00000000,
        GraphicsSupport60iTo120p            = 0x00000001,
        MonitorRefreshRateIs120HzOrOver     = 0x00010000,
    }

    /// <summary>
    /// The flags combine freely. IgnoreCase|IgnoreWidth is 0x05, all three together are 0x07, and
    /// None (0) sets none of them.
    /// </summary>
    [Flags]
    public enum LikeCompareFlags : int
    {
        None = 0x00,
        IgnoreCase = 0x01,
        IgnoreKanaType = 0x02,
        IgnoreWidth = 0x04,
    }
    public enum ICommandAccessMode : int
    {
        Interval = 0,
        TimeSet = 1,
    }

    /// <summary>
    /// Numbering starts at ConnectFailed (0) with no success member. Other (5) is the last value.
    /// </summary>
    public enum ICommandErrorCode : int
    {
        ConnectFailed = 0,
        SendFailed = 1,
        ReceiveFailed = 2,
        AuthenticateFailed = 3,
        ServerTaskFailed = 4,
        Other = 5,
    }

    public enum IldbControl : int
    {
        ObeyStream = 0,
        ReferenceOnly = 1,
        Off = 2,

    }

    /// <summary>
    /// Numbered keys sit at their digit plus 5: Key0 is 5, Key7 is 12 and Key12 is 17. So
    /// (KeyCode)(n + 5) names a key only for n from 0 to 12. Bookmark is 100, well apart from the 0
    /// to 24 run.
    /// </summary>
    public enum KeyCode : int
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        Key0 = 5,
        Key1 = 6,
        Key2 = 7,
        Key3 = 8,
        Key4 = 9,
        Key5 = 10,
        Key6 = 11,
        Key7 = 12,
        Key8 = 13,
        Key9 = 14,
        Key10 = 15,
        Key11 = 16,
        Key12 = 17,
        Enter = 18,
        Back = 19,
        Data = 20,
        Blue = 21,
        Red = 22,
        Green = 23,
        Yellow = 24,

        Bookmark = 100,

    }

    /// <summary>
    /// Each value packs the member's three letters in lowercase ASCII, first letter in the high
    /// byte. JPN is 0x6A706E, which is 0x6A for j, 0x70 for p and 0x6E for n, that is (c0 &lt;&lt;
    /// 16) | (c1 &lt;&lt; 8) | c2.
    /// </summary>
    public enum LanguageCode : int
    {
        None = 0,

        /// <summary>
        /// Ja
        /// </summary>
        JPN = 0x6A706E,

        /// <summary>
        /// English
        /// </summary>
        ENG = 0x656E67,

        /// <summary>
        /// Deutsch
        /// </summary>
        DEU = 0x646575,

        /// <summary>
        /// Francais
        /// </summary>
        FRA = 0x667261,

        /// <summary>
        /// Italiano
        /// </summary>
        ITA = 0x697461,

        /// <summary>
        /// Русский язык
        /// </summary>
        RUS = 0x727573,

        /// <summary>
        /// Zh
        /// </summary>
        ZHO = 0x7A686F,

        /// <summary>
        /// Ko
        /// </summary>
        KOR = 0x6B6F72,

        /// <summary>
        /// Español
        /// </summary>
        SPA = 0x737061,

        /// <summary>
        /// Other
        /// </summary>
        Etc = 0x657463,
    }

    public enum LanguageTag : int
    {
        First = 0,
        Second = 1,
    }

    public enum LnbPower : int
    {
        Off = 0,
        ElevenV = 1,
        FifteenV = 2,
    }

    /// <summary>
    /// Large variants are the small variant plus 3, in the same order: SDNormalLarge is 0 + 3 and
    /// HDLarge is 2 + 3 = 5.
    /// </summary>
    public enum Logotype : int
    {
        SDNormalSmall = 0x00,
        SDWideSmall = 0x01,
        HDSmall = 0x02,
        SDNormalLarge = 0x03,
        SDWideLarge = 0x04,
        HDLarge = 0x05,
    }

    public enum MediumFormatType : int
    {
        Unknown = 0,
        Data = 1,
        DVDVR = 2,
        AVCREC = 3,
        BDAV = 4,
    }

    public enum MediumStatus : int
    {
        Empty = 0,
        Incomplete = 1,
        Complete = 2,
        Others = 3,
    }

    /// <summary>
    /// Codes run without gaps from 0x00 to 0x10. NoDisc (0x10) is a member separate from Unknown
    /// (0). DriveStatus also has a NoDisc member, which is 3 there.
    /// </summary>
    public enum MediumType : int
    {
        Unknown = 0,
        CDR = 1,
        CDRW = 2,
        DVDR = 3,
        DVDRW = 4,
        DVDPlusR = 5,
        DVDPlusRW = 6,
        DVDRAM = 7,
        ROM = 8,
        DVDRDL = 9,
        DVDRDLLJ = 0x0A,
        DVDPlusRDL = 0x0B,
        BDR = 0x0C,
        BDRE = 0x0D,
        HDDVDR = 0x0E,
        HDDVDRW = 0x0F,
        NoDisc = 0x10,
    }

    public enum OrderType : int
    {
        NotUse = 0,
        Ascending = 1,
        Descending = 2,
    }

    /// <summary>
    /// Both flags together are 0x03. None (0) means neither is set.
    /// </summary>
    [Flags]
    public enum OutputCapability : int
    {
        None = 0,
        DxvaForMpeg2Video = 0x01,
        DxvaForH264Video = 0x02,
    }

    public enum PartitionPriority : int
    {
        None = 0,
        Primary = 1,
        Secondary = 2,
    }

    /// <summary>
    /// Unknown is 255, not 0, so a default-initialized value reads as Fixed.
    /// </summary>
    public enum PartitionType : int
    {
        Fixed = 0,
        Removable = 1,
        Remote = 2,
        Unknown = 255
    }
    /// <summary>
    /// Codes run without gaps from 1 to 50 after Any (0). The reverse cast from AreaCode also
    /// misleads: (AreaCode)(int)PrefectureCode.Tokyo is 14, which is AreaCode.Kushiro.
    /// </summary>
    public enum PrefectureCode : int
    {
        Any = 0,
        HokkaidoEast = 1,
        HokkaidoWest = 2,
        Aomori = 3,
        Iwate = 4,
        Miyagi = 5,
        Akita = 6,
        Yamagata = 7,
        Fukushima = 8,
        Ibaraki = 9,
        Tochigi = 10,
        Gunma = 11,
        Saitama = 12,
        Chiba = 13,
        Tokyo = 14,
        Kanagawa = 15,
        Niigata = 16,
        Toyama = 17,
        Ishikawa = 18,
        Fukui = 19,
        Yamanashi = 20,
        Nagano = 21,
        Gifu = 22,
        Shizuoka = 23,
        Aichi = 24,
        Mie = 25,
        Shiga = 26,
        Kyoto = 27,
        Osaka = 28,
        Hyogo = 29,
        Nara = 30,
        Wakayama = 31,
        Tottori = 32,
        Shimane = 33,
        Okayama = 34,
        Hiroshima = 35,
        Yamaguchi = 36,
        Tokushima = 37,
        Kagawa = 38,
        Ehime = 39,
        Kochi = 40,
        Fukuoka = 41,
        Saga = 42,
        Nagasaki = 43,
        Kumamoto = 44,
        Oita = 45,
        Miyazaki = 46,
        Kagoshima = 47,
        Okinawa = 48,
        TokyoIsland = 49,
        KagoshimaIsland = 50,
    };

    /// <summary>
    /// Other (5) is not the last member, because StreamError is 6, so a check that treats values
    /// above Other as out of range drops StreamError.
    /// </summary>
    public enum ProgramScanAbortCode : int
    {
        User = 0,
        OtherTaskStart = 1,
        ProcessClose = 2,
        Suspend = 3,
        TunerDetached = 4,
        Other = 5,
        StreamError = 6,
    }

    public enum ProgramScanErrorCode : int
    {
        Success = 0,
        AribError = 1,
        DeviceError = 2,
        TunerDetached = 3,
        Other = 4,
    };

    /// <summary>
    /// Codes 0 to 26 run without gaps, and Unknown is -1. A range test value &gt;= 0 excludes
    /// Unknown, and an ordering comparison places Unknown below Success.
    /// </summary>
    public enum RecordErrorState : int
    {
        Success = 0,
        UserAbort = 1,
        DoubleBooking = 2,
        NotBootProcess = 3,
        AbsentDevice = 4,
        AbsentEvent = 5,
        EventMovingUp = 6,
        EventAbort = 7,
        CopyNever = 8,
        BadSignalCondition = 9,
        AbsentCas = 10,
        AbsentPartition = 11,
        DiscFull = 12,
        TranscendAppLimit = 13,
        TranscendDeviceLimit = 14,
        ApplicationError = 15,
        DeviceError = 16,
        FileAccessError = 17,
        NonContractualEvent = 18,
        ChannelScanning = 19,
        ProcessClose = 20,
        TranscodeError = 21,
        UvpShort = 22,
        AntennaShort = 23,
        ChannelSelectError = 24,
        TunerDetach = 25,
        NotSupportDevice = 26,
        Unknown = -1,
    }

    public enum RecordState : int
    {
        Success = 0,
        Progress = 1,
        Partial = 2,
        Fail = 3
    }

    public enum RecordType
    {
        Live = 0,
        DateTime = 1,
        Event = 2,
    }

    public enum RepeatType
    {
        DateTime = 0,
        Series = 1,
    }

    /// <summary>
    /// High is the smallest number, so an ascending numeric sort puts High first, and a larger
    /// value means a lower priority.
    /// </summary>
    public enum ReservationPriority : int
    {
        High = 0,
        Middle = 1,
        Low = 2,
    }

    /// <summary>
    /// Values have gaps, at 4 to 9 and 11 to 20. A comparison such as state &gt;= Execute is
    /// therefore also true for CompleteExecute (10) and WaitReserveUpdate (21).
    /// </summary>
    public enum ReservationState : int
    {
        Waiting = 0,
        PrepareExecute = 1,
        PreExecute = 2,
        Execute = 3,

        CompleteExecute = 10,

        WaitReserveUpdate = 21,
    }

    public enum ReservationType : int
    {
        Preview = 0,
        Record = 1,
    }

    /// <summary>
    /// Both restrictions together are 3. None (0) disables neither.
    /// </summary>
    [Flags]
    public enum RestrictionFlags : int
    {
        None = 0,
        DisableDeviceDetection = 1,
        DisablePreview = 2,
    }

    public enum RmpErrorCode : int
    {
        NoWorkKey1 = 0,
        NoWorkKey2 = 1,
        CASystemId = 2,
    }

    public enum SampleContinualDropStatus : int
    {
        OccuredDrop = 0,
        ResolvedDrop = 1,
    }

    /// <summary>
    /// Only 3, 5 and 7 are named, and no fixed step relates these codes to the rates in the names,
    /// so a rate cannot be computed from the number.
    /// </summary>
    public enum SamplingRate : int
    {
        Unknown = 0,
        Rate24KHz = 3,
        Rate32KHz = 5,
        Rate48KHz = 7,
    }

    /// <summary>
    /// RPL1 is 0, so under [Flags] it is the empty combination. HasFlag(RPL1) is true for every
    /// value, so it is detectable only with x == RPL1.
    /// </summary>
    [Flags]
    public enum SdCheckoutProfile : int
    {
        RPL1 = 0,
        RPL3 = 1,
    }

    public enum SdVideoProfile : int
    {
        Unknown = 0,
        H264MobileVideo = 1,
        ISDBTMobileVideo = 2,
    }

    public enum SearchDirection : int
    {
        Current = 0,
        Next = 1,
        Previous = 2,
    }

    /// <summary>
    /// Keys 0 to 25 run without gaps. NotUse is 0 and is the default.
    /// </summary>
    public enum SearchKey : int
    {
        NotUse = 0,
        BroadcastType = 1,
        ServiceId = 2,
        DigitalNumber = 3,
        ServiceName = 4,
        EventId = 5,
        StartTime = 6,
        EndTime = 7,
        Duration = 8,
        ParentalRate = 9,
        Genre = 10,
        Subgenre = 11,
        EventName = 12,
        EventDescription = 13,
        ExtendedEventTitle = 14,
        ExtendedEventText = 15,
        Title = 16,
        Keyword = 17,
        EventCharacteristic = 18,
        IsDetachable = 19,
        ExtractState = 20,
        CanExtract = 21,
        SubtitleExtractState = 22,
        SubtitleText = 23,
        TransportStreamId = 24,
        PrimaryKey = 25,
    }

    /// <summary>
    /// NotUse is 0xFF (255), while And is 0, so default(SearchLogic) is And. This differs from
    /// ConditionType, OrderType and SearchKey, where NotUse is 0.
    /// </summary>
    public enum SearchLogic : int
    {
        And = 0,
        Or = 1,

        NotUse = 0xff,
    }

    /// <summary>
    /// Both removals together are 0x03.
    /// </summary>
    [Flags]
    public enum SectionRemoveFlags : int
    {
        None = 0,
        RemoveEit = 0x01,
        RemoveEmm = 0x02,
    }

    /// <summary>
    /// GOP is the only member and also the default value.
    /// </summary>
    public enum SeekUnit : int
    {
        GOP = 0,
    }

    /// <summary>
    /// The value is the offset in days from today, from 0 to 7, which covers eight days.
    /// </summary>
    public enum SegmentDate : int
    {
        Today = 0,
        Tomorrow = 1,
        DayAfterTomorrow = 2,
        ThreeDaysAfter = 3,
        FourDaysAfter = 4,
        FiveDaysAfter = 5,
        SixDaysAfter = 6,
        SevenDaysAfter = 7,
    }

    /// <summary>
    /// Each step is a three-hour block whose start hour is the value times 3: From1800 is 6, and 6
    /// × 3 = 18. The eight values 0 to 7 cover 24 hours.
    /// </summary>
    public enum SegmentTime : int
    {
        From0000 = 0,
        From0300 = 1,
        From0600 = 2,
        From0900 = 3,
        From1200 = 4,
        From1500 = 5,
        From1800 = 6,
        From2100 = 7,
    }

    public enum SegmentType : int
    {
        OneSegment = 0,
        FullSegment = 1,
    }

    /// <summary>
    /// Values have gaps: 0x01 and 0x02, a run of ten from 0xA1 to 0xAA, then Data at 0xC0. A range
    /// test from 0xA1 to 0xAA therefore selects the Temp, Promotion, Engineering, PreStoredData,
    /// StoredOnly and Bookmark members, but not TV, Radio or Data.
    /// </summary>
    public enum ServiceType : int
    {
        None = 0x00,
        TV = 0x01,
        Radio = 0x02,
        Data = 0xC0,
        TempTV = 0xA1,
        TempRadio = 0xA2,
        TempData = 0xA3,
        Engineering = 0xA4,
        PromotionTV = 0xA5,
        PromotionRadio = 0xA6,
        PromotionData = 0xA7,
        PreStoredData = 0xA8,
        StoredOnly = 0xA9,
        Bookmark = 0xAA,
    }

    /// <summary>
    /// No none member exists, so a default-initialized value reads as NeedRebuildDevice.
    /// </summary>
    public enum Severity : int
    {
        NeedRebuildDevice = 0,
        NeedAttachTuner = 1,
        NeedRestartProcess = 2,
        NeedRestartOS = 3,
    }

    public enum SolidAutoDetectMethod : int
    {
        /// <summary>
        /// 映像の類似性から判定
        /// </summary>
        PictureSimilarity = 0,

        /// <summary>
        /// エレメンタリーストリームディテクタから判定
        /// </summary>
        ElementaryStreamIdentifier = 1,
    }

    /// <summary>
    /// After Off, the values form three blocks of six: side by side, top and bottom, then auto
    /// detect. Each block lists its variants in the same order, so a value is 1 + 6 × block +
    /// variant. TopAndBottomLeftOnly is 1 + 6 + 3 = 10, and AutoDetectLeftOnly is 1 + 12 + 3 = 16.
    /// </summary>
    public enum SolidMode : int
    {
        Off = 0,
        SideBySideLeftFirst = 1,
        SideBySideRightFirst = 2,
        SideBySideParallaxBarrier = 3,
        SideBySideLeftOnly = 4,
        SideBySideDivideBitmap = 5,
        SideBySideNvidiaStereo = 6,
        TopAndBottomLeftFirst = 7,
        TopAndBottomRightFirst = 8,
        TopAndBottomParallaxBarrier = 9,
        TopAndBottomLeftOnly = 10,
        TopAndBottomDivideBitmap = 11,
        TopAndBottomNvidiaStereo = 12,

        AutoDetectLeftFirst = 13,
        AutoDetectRightFirst = 14,
        AutoDetectParallaxBarrier = 15,
    /// <summary>
    /// 左映像のみ常時表示
    /// </summary>
        AutoDetectLeftOnly = 16,
        AutoDetectDivideBitmap = 17,
        AutoDetectNvidiaStereo = 18,
    }

    /// <summary>
    /// Eleven members run without gaps from 0x0 to 0xA, so a default-initialized value reads as
    /// RemoteNetworkDevice.
    /// </summary>
    public enum SoundDeviceType
    {
        RemoteNetworkDevice = 0x0,
        Speakers = 0x1,
        LineLevel = 0x2,
        Headphone = 0x3,
        Microphone = 0x4,
        Headset = 0x5,
        Handset = 0x6,
        UnknownDigital = 0x7,
        SPDIF = 0x8,
        DigitalAudioDisplayDevice = 0x9,
        UnknownFormFactor = 0xA,
    }

    public enum StorageType
    {
        NotExist = 0,
        Unknown = 1,
        MGMSPro = 2,
        EMPR = 3,
    }

    /// <summary>
    /// Main|Checkout is 3, and None (0) selects neither stream.
    /// </summary>
    [Flags]
    public enum StreamTypes : int
    {
        None = 0,
        Main = 1,
        Checkout = 2,
    }

    public enum SuspendMode : int
    {
        None = 0,
        Sleep = 1,
        Hibernate = 2,
    }

    public enum TotReceiveErrorCode : int
    {
        Success = 0,
        Abort = 1,
        IdleDeviceNotFound = 2,
        ServiceNotFound = 3,
        Error = 4,
    }

    public enum TrackingEvent : int
    {
        WaitingEventStart = 0,
        WaitingScheduleUpdate = 1,
        ReservationTransferred = 2,
        EventLost = 3,
    };

    public enum TranscodeError : int
    {
        Unknown = 0,
        InitializationFailure = 1,
        UnsupportedStream = 2,
        DiscFull = 3,
        AnotherTaskAbort = 4,
        UserAbort = 5,
        DeviceError = 6,
        OutOfMemory = 7,
    }

    /// <summary>
    /// Success is 0, which under [Flags] means no error bit is set. HasFlag(Success) is therefore
    /// true for every value, so success is tested with x == Success. Errors can combine:
    /// OutOfRange|InvalidIndex is 12.
    /// </summary>
    [Flags]
    public enum TranscodeErrorState : int
    {
        Success = 0,
        SdkNotSupport = 1,
        DriverNotSupport = 2,
        OutOfRange = 4,
        InvalidIndex = 8,
    }

    public enum TunerDetachReason : int
    {
        ServicePortConflict = 0,
        ServerNotFound = 1,
        ServerLockFail = 2,
        Timeout = 3,
        SocketError = 4,
        SystemSuspend = 5,
        RouterSuspend = 6,
        GiveUpBeforeConnect = 7,
        ServiceNotFound = 8,
        NoRouterSetting = 9,
        OtherError = 10,
    }

    public enum VideoDeviceCode : int
    {
        Unknown = 0,
        InvalidDisplayChange = 1,
    }

    /// <summary>
    /// ThreeDimensionSideBySide is 0, so it, not TwoDimension, is the default.
    /// </summary>
    public enum VideoDimension : int
    {
        ThreeDimensionSideBySide = 0,
        TwoDimension = 1,
    }

    /// <summary>
    /// Values 1 and 2 have no member. AvcTranscode is 3.
    /// </summary>
    public enum VideoEncodeType : int
    {
        Through = 0,
        AvcTranscode = 3,
    }

    public enum VideoProtectionErrorClass : int
    {
        Other,
        ProtectionFrameworkUnavailable,
        HdcpControlFail,
        UnsupportedAnalogOutput,
        DownscaleFailWithDxva,
        GeneralBusWithoutEncryption,
        CloneDisplay,
        RestartPreviewFail,
    }

    /// <summary>
    /// Value 2 has no member, so the named values are 0, 1, 3 and 4.
    /// </summary>
    public enum VideoRenderer : int
    {
        None = 0,
        VMR7 = 1,
        EVR = 3,
        DefaultEVR = 4
    }

    public enum VideoSize : int
    {
        Original = 0,
        H1920V1080 = 1,
        H1440V1080 = 2,
        H960V1080 = 3,
        H720V480 = 4,
        H704V480 = 5,
        H1280V720 = 6,
    }

    public enum VideoWideMode : int
    {
        Normal = 0,
        WideZoom = 1,
        Fit = 2,
    }

    /// <summary>
    /// Codes 0 to 23 run without gaps. Success is 0 and OtherError is last.
    /// </summary>
    public enum WifiErrorCode : int
    {
        Success = 0,
        WiDiIsActive = 1,
        RouterInitFail = 2,
        TunerServerNotFound = 3,
        SendRouterSettingFail = 4,
        NoRouterSetting = 5,
        ServiceNotFound = 6,
        AutoConfigServiceNotFound = 7,
        WindowsApiTimeout = 8,
        InternalError = 9,
        OutOfMemory = 10,
        AdapterNotFound = 11,
        ICSError = 12,
        RouterInitCancel = 13,
        TunerAccessTimeout = 14,
        TunerSocketError = 15,
        PortConflict = 16,
        AuthenticateError = 17,
        InvalidLinkLocalAddress = 18,
        TunerLockedError = 19,
        NvramAccessError = 20,
        TunerServerCommandError = 21,
        ICSNotStarted = 22,
        OtherError = 23,
    }

    public enum WifiRouterSettingType : int
    {
        User = 0,
        System = 1,
        Default = 2,
    }

    /// <summary>
    /// SuccessFalse (1) sits beside Success (0), as in CheckoutErrorCode. Each Local code is its
    /// base code plus 5, in the same order: AacsExpired 6 becomes AacsExpiredLocal 11, and
    /// CprmRevoked 9 becomes CprmRevokedLocal 14.
    /// </summary>
    public enum WritingErrorCode : int
    {
        Success = 0,
        SuccessFalse = 1,
        Unexpected = 2,
        OutOfMemory = 3,
        InvalidArgument = 4,
        AacsInitFail = 5,
        AacsExpired = 6,
        AacsWillExpire = 7,
        AacsRevoked = 8,
        CprmRevoked = 9,
        CprmInitFail = 10,
        AacsExpiredLocal = 11,
        AacsWillExpireLocal = 12,
        AacsRevokedLocal = 13,
        CprmRevokedLocal = 14,
        ServerKeyEmpty = 15,
        ServerInvalidResponse = 16,
        ServerFailedToConnect = 17,
        KeySupportExpired = 18,
        ProxyAuthenticationUnsupported = 19,
        ProxyAuthenticationFailure = 20,
        ExceedMaximumPlaylist = 21,
        ExceedMaximumPlayItem = 22,
        ExceedMaximumChapter = 23,
        InconsistentCharacterCode = 24,
        ShortPlayItem = 25,
        OverlapPlayItem = 26,
        DiscFull = 27,
        TemporaryFolderCreationFailed = 28,
        InvalidDiscStatus = 29,
        InvalidPlayItemOrder = 30,
        InvalidChapterOrder = 31,
        InvalidChapterPosition = 32,
        PlayItemIsOutOfRange = 33,
    }

    public enum WritingKeyType : int
    {
        CPRM = 0,
        AACS = 1,
    }

}
