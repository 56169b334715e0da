/*
 * Gives every notification a receiver can raise a fixed integer code, grouped by subsystem: stream
 * and service information, parental and reservation handling, recording, tuning and scanning, the
 * browser, transcoding, disc writing and checkout, devices, and syncing. Each member has an
 * explicit value, running without gaps from 0 to 164, so a code's meaning does not depend on
 * declaration order.
 */
namespace Ixtevik.DigitalTV
{
	/// <summary>
	/// The underlying type is the default int. Add new kinds with the next free number, 165, and
	/// never renumber. Shifting or reusing a number changes what any stored or passed integer
	/// means.
	/// </summary>
	public enum DtvEvent
	{
		VideoInfoUpdate = 0,

		AudioInfoUpdate = 1,

		AudioDecodeModeChanged = 2,

		SubtitleLanguageUpdate = 3,

		TextSuperLanguageUpdate = 4,

		EventUpdate = 5,

		ParentalControl = 6,

		ParentalLevelUnsetting = 7,

		EventScheduleUpdate = 8,

		ServiceUpdate = 9,

		ServiceAppeared = 10,

		ServiceDisappeared = 11,

		DownloadNotification = 12,

		NewMail = 13,

		/// <summary>
		/// Values 14 to 23 cover reservations and recording, from preparation and start through
		/// stop, division, relay, and reservations that clash or are not run.
		/// </summary>
		PrepareReservation = 14,

		StartRecord = 15,

		StartTrackingEvent = 16,

		StopRecord = 17,

		DivideRecord = 18,

		ReliefRecord = 19,

		ViewEventRelay = 20,

		RecordEventRelay = 21,

		DuplicatedReservation = 22,

		NotExecutedReservation = 23,

		AribError = 24,

		CasError = 25,

		CasStateChanged = 26,

		CasRestrictionCleared = 27,

		CASubstitution = 28,

		EndOfStream = 29,

		BeginningOfStream = 30,

		TunerSynchronized = 31,

		ChannelSelectComplete = 32,

		ChannelSelectFailed = 33,

		LowerLayerSwitched = 34,

		UpperLayerSwitched = 35,

		SignalLevelRecovered = 36,

		VideoProtectionError = 37,

		AudioProtectionError = 38,

		DisplayModeChanged = 39,

		DeviceDetectionStart = 40,

		DeviceDetected = 41,

		DeviceDetectionComplete = 42,

		UvpShort = 43,

		/// <summary>
		/// Values 44 to 61 come in runs for each scan, collection, download or tuning task, named
		/// Start or Progress, then Complete or Abort.
		/// </summary>
		ChannelScanProgress = 44,

		ChannelScanComplete = 45,

		ChannelScanAbort = 46,

		ProgramScanStart = 47,

		ProgramScanProgress = 48,

		ProgramScanComplete = 49,

		ProgramScanAbort = 50,

		EmmCollectionStart = 51,

		EmmCollectionComplete = 52,

		EmmCollectionAbort = 53,

		BoardScanComplete = 54,

		BoardScanAbort = 55,

		DownloadStart = 56,

		DownloadComplete = 57,

		DownloadAbort = 58,

		FrequencyAutoTuningStart = 59,

		FrequencyAutoTuningComplete = 60,

		FrequencyAutoTuningAbort = 61,

		RequireChannelScan = 62,

		/// <summary>
		/// Values 63 to 73 come from the browser, including TLS, connect and transmit requests and
		/// the opening and closing of text input.
		/// </summary>
		BrowserChangeChannel = 63,

		BrowserAbortChangeChannel = 64,

		BrowserDataReceiving = 65,

		BrowserDataReceived = 66,

		BrowserStateUnlink = 67,

		BrowserTlsRequest = 68,

		BrowserConnectRequest = 69,

		BrowserTransmitRequest = 70,

		BrowserError = 71,

		BrowserOpenInputText = 72,

		BrowserCloseInputText = 73,

		ContentVerificationError = 74,

		TranscodeError = 75,

		TranscodeProgress = 76,

		TranscodeComplete = 77,

		/// <summary>
		/// Values 78 to 103 concern disc writing and formatting. The Progress members report
		/// ongoing work. DiscFull, DiscSplitPoint and the overflow codes mark limits reached while
		/// writing.
		/// </summary>
		WritingStartError = 78,

		WritingTaskFinish = 79,

		DiscFull = 80,

		WritingStart = 81,

		DiscFinalized = 82,

		WritingProgress = 83,

		WritingTaskAbnormalClose = 84,

		WritingUserAbort = 85,

		DiscSplitPoint = 86,

		DiscFlushInformation = 87,

		OriginalPlayItemOverflow = 88,

		UserDefinedPlayItemOverflow = 89,

		TotalPlayItemOverflow = 90,

		TrayOpened = 91,

		TrayClosed = 92,

		MediumInserted = 93,

		MediumEjected = 94,

		DriveRemoved = 95,

		MediumMountError = 96,

		DownloadKeyPatchComplete = 97,

		DiscClosed = 98,

		PhysicalFormatDiscProgress = 99,

		LogicalFormatDiscProgress = 100,

		BlankDiscProgress = 101,

		CloseDiscProgress = 102,

		ReopenDiscProgress = 103,

		CheckoutStartError = 104,

		/// <summary>
		/// Values 104 to 113 follow the writing group for checkout: start error, multiplex and file
		/// transfer progress, split point and size limit, then finish, abnormal close or user
		/// abort.
		/// </summary>
		MultiplexStart = 105,

		MultiplexProgress = 106,

		FileTransferStart = 107,

		FileTransferProgress = 108,

		FileSplitPoint = 109,

		FileSizeFull = 110,

		CheckoutTaskFinish = 111,

		CheckoutTaskAbnormalClose = 112,

		CheckoutUserAbort = 113,

		ContentAdd = 114,

		ContentUpdate = 115,

		ProgramInfoUpdate = 116,

		ScheduleInfoUpdate = 117,

		LogoUpdate = 118,

		FatalError = 119,

		PartitionListUpdate = 120,

		ReservationAdd = 121,

		ReservationUpdate = 122,

		ReservationDelete = 123,

		AudioDeviceError = 124,

		VideoDeviceError = 125,

		DetectBadGroupTable = 126,

		ExclusiveModeSettingComplete = 127,

		DisableExclusiveMode = 128,

		VideoDimensionChange = 129,

		DetectDatabaseCorruption = 130,

		SkipInterval = 131,

		ReceiverTimeUpdate = 132,

		OutputCapabilityDetectionStart = 133,

		OutputCapabilityDetectionComplete = 134,

		WirelessTunerSetupStart = 135,

		WirelessTunerSetupComplete = 136,

		WifiSetupStart = 137,

		WifiSetupComplete = 138,

		ReuseSoftAP = 139,

		TunerDetached = 140,

		SampleContinualDrop = 141,

		TotReceiveStart = 142,

		TotReceiveComplete = 143,

		BoardPowerStatusError = 144,

		LowSystemDiskSpace = 145,

		RecoveryLowSystemDiskSpace = 146,

		LNBPowerRecover = 147,

		DataRestoreComplete = 148,

		DuplicatedExecutableReservation = 149,

		ChangeExternalLNAState = 150,

		EventSourceUpdate = 151,

		/// <summary>
		/// Values 152 to 159 report reservation and setting sync, each with Start, Complete and
		/// Error codes, plus reservations added by sync and the next sync time.
		/// </summary>
		ReservationSyncStart = 152,

		ReservationSyncComplete = 153,

		ReservationSyncError = 154,

		SettingSyncStart = 155,

		SettingSyncComplete = 156,

		SettingSyncError = 157,

		SyncReservationAdd = 158,

		NextSyncTimeUpdate = 159,

		RmpError = 160,

		RmpErrorRecoverd = 161,

		NeedSegmentChange = 162,

		SegmentChangeStart = 163,

		SegmentChangeComplete = 164,
	}
}
