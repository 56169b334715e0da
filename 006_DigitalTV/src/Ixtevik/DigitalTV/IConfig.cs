/*
 * Declares the settings contract a receiver exposes: record partitions, parental password and
 * level, suspend mode, region codes, permissions, proxy, tuner gain options and transcode and
 * command parameters. Most settings come as Get/Set pairs, keyed by broadcast type or index where
 * relevant. MarshalAs attributes fix bools as one byte for unmanaged callers.
 */
using System.Xml;

namespace Ixtevik.DigitalTV
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	public interface IConfig
	{
		Ixtevik.DigitalTV.Type.AreaCode GetAreaCode();

		/// <summary>
		/// The map is keyed by a uint id, the same kind that RemovePartition and
		/// SelectRecordPartition take. SearchPartition returns a plain array instead.
		/// </summary>
		Dictionary<uint, PartitionInfo> GetRecordPartitionList();

		PartitionInfo[] SearchPartition();

		/// <summary>
		/// The drive letter is marshalled as a two-byte unsigned value, the size of a .NET char.
		/// </summary>
		void RegisterPartition([MarshalAs(UnmanagedType.U2)] char driveLetter);

		void RemovePartition(uint partitionId);

		/// <summary>
		/// Both ids come back through out parameters. SelectRecordPartition sets them one priority
		/// at a time.
		/// </summary>
		void GetSelectedRecordPartitionId(out uint primaryId, out uint secondaryId);

		void SelectRecordPartition(Ixtevik.DigitalTV.Type.PartitionPriority priority, uint partitionId);

		[return: MarshalAs(UnmanagedType.U1)]
		bool HavePassword();

		[return: MarshalAs(UnmanagedType.U1)]
		bool IsCorrectPassword(uint password);

		/// <summary>
		/// Passwords are uint values. Changing the password or the parental level requires the
		/// current password.
		/// </summary>
		void SetNewPassword(uint oldPassword, uint newPassword);

		void SetParentalLevel(uint parentalLevel, uint password);

		uint GetParentalLevel();

		Ixtevik.DigitalTV.Type.SuspendMode GetSuspendMode();

		void SetSuspendMode(Ixtevik.DigitalTV.Type.SuspendMode suspendMode);

		Ixtevik.DigitalTV.Type.PrefectureCode GetPrefectureCode();

		void SetPrefectureCode(Ixtevik.DigitalTV.Type.PrefectureCode prefectureCode);

		uint GetZipCode();

		void SetZipCode(uint zipCode);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetDownloadPermission();

		/// <summary>
		/// Two overloads share this name, one taking a uint reservation id and one a bool. The
		/// argument's type decides which one runs.
		/// </summary>
		void SetDownloadPermission(uint downloadReservationId);

		void SetDownloadPermission([MarshalAs(UnmanagedType.U1)] bool permission);

		ProxyParameter GetProxyParameter();

		void SetProxyParameter(ProxyParameter parameter);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetLna(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes);

		void SetLna(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes, [MarshalAs(UnmanagedType.U1)] bool enable);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetAttenuator(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes);

		void SetAttenuator(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes, [MarshalAs(UnmanagedType.U1)] bool enable);

		Ixtevik.DigitalTV.Type.LnbPower GetLnbPower();

		void SetLnbPower(Ixtevik.DigitalTV.Type.LnbPower lnbPower);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetFrequencyAutoTuningPermission();

		void SetFrequencyAutoTuningPermission([MarshalAs(UnmanagedType.U1)] bool permission);

		/// <summary>
		/// Parameters are stored per uint index as an XmlDocument, which needs the System.Xml
		/// import.
		/// </summary>
		void SetTranscodeParameter(uint index, XmlDocument xml);

		XmlDocument GetTranscodeParameter(uint index);

		void RemoveTranscodeParameter(uint index);

		uint GetBitrateForH264Preview();

		void SetBitrateForH264Preview(uint bitrate);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetExternalLna(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes);

		void SetExternalLna(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes, [MarshalAs(UnmanagedType.U1)] bool enable);

		[return: MarshalAs(UnmanagedType.U1)]
		bool GetProgramScanEnableResumeSuspend();

		void SetProgramScanEnableResumeSuspend([MarshalAs(UnmanagedType.U1)] bool enable);

		ICommandParameter GetICommandParameter();

		void SetICommandParameter(ICommandParameter parameter);

		ICommandRecordingQualityParameter GetICommandRecordingQualityParameter();

		void SetICommandRecordingQualityParameter(ICommandRecordingQualityParameter parameter);
	}
}
