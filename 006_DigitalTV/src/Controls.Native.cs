/*
 * The native-call halves of the controls: argument checks, the call into the tuner library
 * (DigitalTvTuner.TunerLibrary) with the session held in ArthurControl, and the conversion of its
 * records to the public types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using DigitalTvTuner;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

/// <summary>
/// Links the public control objects to the tuner library and keeps per-control state between calls.
/// Most operations follow one path. NativeConvert.Session turns the shared ArthurControl pointer
/// into a session number, or throws if the owner is disposed. Then a TunerLibrary call returns a
/// status code. Selected codes such as Busy or NotFound become specific exceptions, and any other
/// code goes to NativeLayer.Check. Returned records are mapped to public types by the
/// NativeConvert.To* methods. Most public methods log ENTER, log and rethrow any exception, and log
/// LEAVE in finally. ContentControl and PlaybackSession run BackgroundWorkers that are stopped by
/// cancelling them and then setting the event they wait on.
/// </summary>
internal struct NativeBuffer
{
}

/// <summary>
/// Stateless helpers shared by the controls: session lookup, loading services across all broadcast
/// types, starting workers, and mapping native records to public types.
/// </summary>
internal static class NativeConvert
{
    // 単一の放送波（サービス一覧の取得単位）
    public static readonly BroadcastTypes[] SingleBroadcastTypes =
    {
        BroadcastTypes.TR,
        BroadcastTypes.BS,
        BroadcastTypes.CS,
        BroadcastTypes.OneSegment,
    };

    /// <summary>
    /// Treats a disposed owner and a null pointer alike: it logs under the caller's method and
    /// category, then throws a generic InvalidOperationException. Callers decide what counts as
    /// disposed. ProgramControl passes disposed || dispose_Complete_, and ReservationControl passes
    /// !isInitialized || dispose_Complete_. The session is re-read from the pointer on every call.
    /// </summary>
    public static unsafe int Session(ArthurControl* control, bool disposed, string method, string category)
    {
        if (disposed || control == null)
        {
            Logger.PutLog("LOG " + method + " this object is already disposed.", category);
            throw new InvalidOperationException("Error occurred while internal method.");
        }
        return control->Session;
    }

    // 全放送波のサービス（チャンネルサービスIDごと）
    public static Dictionary<uint, TunerService> LoadServices(int session, string method, string category)
    {
        // Makes four native calls, one per type in SingleBroadcastTypes. Check throws on the first
        // failing call, so a partly filled dictionary is never returned. If TR and BS both report
        // key 5, the BS record is kept because it is written later.
        Dictionary<uint, TunerService> all = new Dictionary<uint, TunerService>();
        foreach (BroadcastTypes type in SingleBroadcastTypes)
        {
            TunerService[] services;
            NativeLayer.Check(TunerLibrary.GetServices(session, (int)type, out services), method, category);
            foreach (TunerService service in services)
            {
                all[service.Key] = service;
            }
        }
        return all;
    }

    // バックグラウンド処理（中止可能）を開始する
    public static BackgroundWorker StartWorker(DoWorkEventHandler work)
    {
        // The worker is already running when it is returned, so the caller must keep the reference
        // to cancel it. CancelAsync only sets CancellationPending; the DoWork handler has to poll
        // that flag and stop by itself.
        BackgroundWorker worker = new BackgroundWorker();
        worker.WorkerSupportsCancellation = true;
        worker.DoWork += work;
        worker.RunWorkerAsync();
        return worker;
    }

    /// <summary>
    /// RemoteControlNumber and DigitalNumber both take the same native Number. The enum casts do
    /// not check the value, so an unknown native code becomes an undefined enum value.
    /// </summary>
    public static ChannelInfo ToChannelInfo(TunerService s)
    {
        return new ChannelInfo
        {
            ChannelServiceId = s.Key,
            BroadcastTypes = (BroadcastTypes)s.BroadcastType,
            NetworkId = s.NetworkId,
            TransportStreamId = s.TsId,
            ServiceId = s.ServiceId,
            ServiceName = s.Name,
            ServiceType = (ServiceType)s.ServiceType,
            RemoteControlNumber = s.Number,
            DigitalNumber = s.Number,
            PhysicalChannel = s.PhysicalChannel,
        };
    }

    /// <summary>
    /// The broadcast type and service id come from the service, and everything else from the
    /// program record. The service is dereferenced, so it must not be null.
    /// </summary>
    public static ProgramInfo ToProgramInfo(TunerProgram p, TunerService s)
    {
        return new ProgramInfo
        {
            ProgramId = p.Id,
            BroadcastTypes = (BroadcastTypes)s.BroadcastType,
            ServiceId = s.ServiceId,
            EventId = p.EventId,
            StartTime = p.Start,
            Duration = p.Duration,
            EventName = p.Name,
            EventDescription = p.Description,
            EventContent = new EventContent { Genre = p.Genre },
        };
    }

    /// <summary>
    /// The native Type and Priority integers are cast without range checks.
    /// </summary>
    public static ReservationInfo ToReservationInfo(TunerReservation r)
    {
        return new ReservationInfo
        {
            ReservationId = r.Id,
            ChannelServiceId = r.ServiceKey,
            EventId = r.EventId,
            StartTime = r.Start,
            Duration = r.Duration,
            ReservationType = (ReservationType)r.Type,
            Priority = (ReservationPriority)r.Priority,
            Title = r.Title,
        };
    }

    /// <summary>
    /// The service may be null, for example when ProcessContentInfo finds no service for the
    /// content's key. Then BroadcastTypes stays None and ServiceId and ServiceName keep their
    /// defaults.
    /// </summary>
    public static ContentInfo ToContentInfo(TunerContent c, TunerService s)
    {
        ContentInfo content = new ContentInfo
        {
            ContentId = c.Id,
            Title = c.Title,
            StartTime = c.Start,
            Duration = c.Duration,
            ThumbnailFileName = c.Thumbnail,
            BroadcastTypes = BroadcastTypes.None,
            RecordParameter = new RecordParameter { PartitionId1 = c.PartitionId },
        };
        if (s != null)
        {
            content.BroadcastTypes = (BroadcastTypes)s.BroadcastType;
            content.ServiceId = s.ServiceId;
            content.ServiceName = s.Name;
        }
        return content;
    }
}

/// <summary>
/// Suspend and resume of the tuner. Each call also switches signal-level checks on the players that
/// DeviceControl holds.
/// </summary>
internal sealed class SystemControl : BaseControl, ISystemControl
{
    /// <summary>
    /// Supplied by the constructor. It is used only to stop or restart the signal-level checks
    /// after the power state changes.
    /// </summary>
    private DeviceControl deviceControl_;

    public unsafe SystemControl(ArthurControl* arthurControl, DeviceControl deviceControl)
        : base(arthurControl)
    {
        deviceControl_ = deviceControl;
    }

    /// <summary>
    /// Busy means the device is already in the requested state: suspending twice reports "Already
    /// suspended", and resuming while awake reports "Not suspended". Any other failing code goes to
    /// NativeLayer.Check.
    /// </summary>
    private unsafe void SetPower_(bool suspend, string method)
    {
        int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, method, "ISystemControl");
        int result = TunerLibrary.SetPowerState(session, suspend);
        if (result == TunerLibrary.Busy)
        {
            throw new InvalidOperationException(suspend ? "Already suspended." : "Not suspended.");
        }
        NativeLayer.Check(result, method, "ISystemControl");
    }

    // サスペンド: 開いているチャンネルの信号レベル監視も止める
    public void Suspend()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::SystemControl::Suspend", "ISystemControl");
        try
        {
            // The power state is set first, so if it fails, the signal-level checks are left
            // unchanged.
            SetPower_(true, "Ixtevik::DigitalTV::SystemControl::Suspend");
            deviceControl_.SuspendSignalLevelCheck_(true);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "ISystemControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::SystemControl::Suspend", "ISystemControl");
        }
    }

    // レジューム: 開いているチャンネルの信号レベル監視を再開する
    public void Resume()
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::SystemControl::Resume", "ISystemControl");
        try
        {
            // Same order as Suspend: signal checks restart only after the native resume succeeds.
            SetPower_(false, "Ixtevik::DigitalTV::SystemControl::Resume");
            deviceControl_.SuspendSignalLevelCheck_(false);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "ISystemControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::SystemControl::Resume", "ISystemControl");
        }
    }
}

internal sealed partial class CommandControl
{
	/// <summary>
	/// Passes the pointer to the base, which SdkRoot_ reads later.
	/// </summary>
	public unsafe CommandControl(ArthurControl* arthurControl)
		: base(arthurControl)
	{
	}

	private void ReleaseResources()
	{
		// Clears the executing flag so a released object does not report a synchronization in
		// progress.
		isExecuting = false;
	}

	// コマンドサーバーとの同期（受け渡した予約の件数を返す）
	public unsafe uint Synchronize()
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::CommandControl::Synchronize", "ICommandControl");
		try
		{
			int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::CommandControl::Synchronize", "ICommandControl");
			// A second Synchronize that starts while the flag is set fails at once instead of
			// issuing another native sync. The disposed check runs first, so a released object
			// throws the generic error rather than this one.
			if (isExecuting)
			{
				throw new InvalidOperationException("Already executing.");
			}
			isExecuting = true;
			try
			{
				uint count;
				// count is the number of reservations handed to the command server, and it is
				// returned only when the status is success.
				int result = TunerLibrary.SyncCommandServer(session, out count);
				if (result == TunerLibrary.Busy)
				{
					// Here Busy means the device is suspended, not that a sync is already running.
					throw new InvalidOperationException("Device is suspended.");
				}
				NativeLayer.Check(result, "Ixtevik::DigitalTV::CommandControl::Synchronize", "ICommandControl");
				return count;
			}
			finally
			{
				// Reset in finally so that a failing native call or check does not leave every
				// later call rejected.
				isExecuting = false;
			}
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "ICommandControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::CommandControl::Synchronize", "ICommandControl");
		}
	}
}

internal sealed partial class MailControl
{
	private void ReleaseResources()
	{
		// Drops the cached list. DeleteMail tolerates the null.
		mailList = null;
	}

	public unsafe Dictionary<uint, MailInfo> GetMailList()
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::MailControl::GetMailList", "IMailControl");
		try
		{
			int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::MailControl::GetMailList", "IMailControl");
			TunerMail[] mails;
			// The mails are read fresh on every call, and any failing status throws before the
			// cache is touched.
			NativeLayer.Check(TunerLibrary.GetMails(session, out mails), "Ixtevik::DigitalTV::MailControl::GetMailList", "IMailControl");
			Dictionary<uint, MailInfo> list = new Dictionary<uint, MailInfo>();
			foreach (TunerMail m in mails)
			{
				// Keeps at most MaxMailCount entries in the native order. With a limit of 3 and 5
				// mails, only the first three are kept.
				if (list.Count >= MaxMailCount)
				{
					break;
				}
				// Add throws ArgumentException if the library reports the same mail id twice, and
				// the cache then keeps its previous value.
				list.Add(m.Id, new MailInfo { MailId = m.Id, ReceivedTime = m.Received, Subject = m.Subject, Body = m.Body });
			}
			mailList = list;
			// Returns a copy, so callers can change their dictionary without changing the cache
			// that DeleteMail updates.
			return new Dictionary<uint, MailInfo>(mailList);
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IMailControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::MailControl::GetMailList", "IMailControl");
		}
	}

	public unsafe void DeleteMail(uint mailId)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::MailControl::DeleteMail", "IMailControl");
		try
		{
			int session = NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::MailControl::DeleteMail", "IMailControl");
			// The native delete runs first, and a failure is reported against the mailId argument.
			// The cache is trimmed only after the delete succeeds.
			NativeLayer.Check(TunerLibrary.DeleteMail(session, mailId), "Ixtevik::DigitalTV::MailControl::DeleteMail", "IMailControl", "mailId");
			// The cache is null until GetMailList has run, and again after ReleaseResources.
			if (mailList != null)
			{
				mailList.Remove(mailId);
			}
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IMailControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::MailControl::DeleteMail", "IMailControl");
		}
	}
}

internal sealed partial class ProgramControl
{
	/// <summary>
	/// Set by ReleaseResources and combined with dispose_Complete_ in Session_, so the control
	/// refuses calls as soon as release begins.
	/// </summary>
	bool disposed;

	public unsafe ProgramControl(ArthurControl* arthurControl)
		: base(arthurControl)
	{
	}

	private void ReleaseResources()
	{
		// Set before the lists are cleared, so any native access during or after the clear throws
		// through Session_.
		disposed = true;
		ClearServiceList(BroadcastTypes.TR | BroadcastTypes.BS | BroadcastTypes.CS | BroadcastTypes.OneSegment);
	}

	private unsafe int Session_
	{
		get
		{
			// Checked on each read, so one method can pass the disposed check at its start and
			// still fail later if release happens in between.
			return NativeConvert.Session(SdkRoot_, disposed || dispose_Complete_, "Ixtevik::DigitalTV::ProgramControl", "IProgramControl");
		}
	}

	// 放送波ごとのService Listをネイティブから読み込んで条件に合うものを追加する
	private void CollectServiceList(BroadcastTypes broadcastType, UInt16 serviceId, Dictionary<UInt32, ChannelInfo> serviceList, ListScope listScope)
	{
		TunerService[] services;
		// initialized is set only after the native call succeeds, so a failed first load leaves it
		// as it was.
		NativeLayer.Check(TunerLibrary.GetServices(Session_, (int)broadcastType, out services), "Ixtevik::DigitalTV::ProgramControl::CollectServiceList", "ProgramControl");
		initialized = true;
		foreach (TunerService s in services)
		{
			// A serviceId of 65535 skips this filter and keeps services of every id. Any other
			// value keeps only the matching ServiceId.
			if (serviceId != 65535 && s.ServiceId != serviceId)
			{
				continue;
			}
			// Active keeps only active services, Inactive keeps only inactive ones, and any other
			// scope keeps both. Entries are written by key, so a later call for the same key
			// replaces the earlier one.
			if ((listScope == ListScope.Active && !s.Active) || (listScope == ListScope.Inactive && s.Active))
			{
				continue;
			}
			serviceList[s.Key] = NativeConvert.ToChannelInfo(s);
		}
	}

	public ProgramInfo GetProgramInfo(UInt32 channelServiceId, SearchDirection direction)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
		try
		{
			// Only Current, Next and Previous are accepted, and this check runs before any native
			// call.
			if (direction != SearchDirection.Current && direction != SearchDirection.Next && direction != SearchDirection.Previous)
			{
				throw new ArgumentOutOfRangeException("direction");
			}
			// Read once, so every native call in this method uses the same session.
			int session = Session_;
			TunerProgram[] programs;
			int result = TunerLibrary.GetPrograms(session, channelServiceId, out programs);
			// An unknown channel service id is reported as an argument error instead of going
			// through Check.
			if (result == TunerLibrary.NotFound)
			{
				throw new ArgumentOutOfRangeException("channelServiceId");
			}
			NativeLayer.Check(result, "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
			DateTime now = DateTime.Now;
			int current = -1;
			// Picks the first program whose interval [Start, Start+Duration) contains now. For
			// example, with a program starting at 20:00 for 1h, a time of 20:30 matches but 21:00
			// does not.
			for (int i = 0; i < programs.Length; i++)
			{
				if (programs[i].Start <= now && now < programs[i].Start + programs[i].Duration)
				{
					current = i;
					break;
				}
			}
			// Next and Previous move to the neighbouring entry in the order the library returned.
			// With no current program, index stays at -1 whatever the direction, so the call
			// throws.
			int index = current;
			if (current >= 0 && direction == SearchDirection.Next)
			{
				index = current + 1;
			}
			else if (current >= 0 && direction == SearchDirection.Previous)
			{
				index = current - 1;
			}
			// Also covers stepping past either end. If the current program is at index 0, Previous
			// gives -1; if it is the last one, Next gives Length.
			if (index < 0 || index >= programs.Length)
			{
				throw new InvalidOperationException("No Program Info");
			}
			// Loads the services of all four broadcast types to find the record for the channel.
			// The indexer throws KeyNotFoundException if the id is not among them.
			Dictionary<uint, TunerService> services = NativeConvert.LoadServices(session, "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
			return NativeConvert.ToProgramInfo(programs[index], services[channelServiceId]);
		}
		catch (Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IProgramControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ProgramControl::GetProgramInfo", "IProgramControl");
		}
	}
}

internal sealed partial class ReservationControl
{
	public unsafe ReservationControl(ArthurControl* arthurControl)
		: base(arthurControl)
	{
		// The control counts as usable from construction until ReleaseResources. Session_ treats a
		// cleared flag as disposed.
		isInitialized = true;
	}

	private void ReleaseResources()
	{
		isInitialized = false;
	}

	private unsafe int Session_
	{
		get
		{
			// The !isInitialized term makes every native call after ReleaseResources throw the
			// generic disposed error.
			return NativeConvert.Session(SdkRoot_, !isInitialized || dispose_Complete_, "Ixtevik::DigitalTV::ReservationControl", "IReservationControl");
		}
	}

	public Dictionary<UInt32, ReservationInfo> GetReservationList()
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ReservationControl::GetReservationList", "IReservationControl");
		try
		{
			// No cache is kept, so every call reads the current list from the library.
			return LoadReservationList();
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IReservationControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ReservationControl::GetReservationList", "IReservationControl");
		}
	}

	private Dictionary<UInt32, ReservationInfo> LoadReservationList()
	{
		TunerReservation[] reservations;
		// This logging name is used even when the call comes from the duplicate checks. Add below
		// throws if the library reports two reservations with the same id.
		NativeLayer.Check(TunerLibrary.GetReservations(Session_, out reservations), "Ixtevik::DigitalTV::ReservationControl::GetReservationList", "IReservationControl");
		Dictionary<UInt32, ReservationInfo> list = new Dictionary<UInt32, ReservationInfo>();
		foreach (TunerReservation r in reservations)
		{
			list.Add(r.Id, NativeConvert.ToReservationInfo(r));
		}
		return list;
	}

	private static void CheckReservation_(ReservationInfo reservation)
	{
		// Covers null, a zero or negative duration and an undefined ReservationType. Priority and
		// ChannelServiceId are not checked here; a bad ChannelServiceId only surfaces as NotFound
		// from the library.
		if (reservation == null)
		{
			throw new ArgumentNullException("reservation");
		}
		if (reservation.Duration <= TimeSpan.Zero)
		{
			throw new ArgumentOutOfRangeException("reservation", "Duration must be positive.");
		}
		if (!Enum.IsDefined(typeof(ReservationType), reservation.ReservationType))
		{
			throw new ArgumentOutOfRangeException("reservation", "ReservationType");
		}
	}

	// 時間の重なる予約（sameTypeOnly なら同じ種別のみ）
	private UInt32[] GetDuplicatedReservation(ReservationInfo reservation, bool sameTypeOnly)
	{
		CheckReservation_(reservation);
		// The end is exclusive, so reservations that only touch end-to-start do not count as
		// overlapping.
		DateTime end = reservation.StartTime + reservation.Duration;
		List<UInt32> duplicated = new List<UInt32>();
		foreach (ReservationInfo r in LoadReservationList().Values)
		{
			// Skips the entry with the same id, so a reservation that is already stored is not
			// reported as overlapping itself.
			if (r.ReservationId == reservation.ReservationId)
			{
				continue;
			}
			// Standard half-open overlap test. For 10:00–11:00 against 10:30–11:30 both conditions
			// hold; against 11:00–12:00, r.StartTime < end fails.
			if (r.StartTime < end && reservation.StartTime < r.StartTime + r.Duration)
			{
				if (!sameTypeOnly || r.ReservationType == reservation.ReservationType)
				{
					duplicated.Add(r.ReservationId);
				}
			}
		}
		return duplicated.ToArray();
	}

	private UInt32[] GetDuplicatedReservation(UInt32 reservationId, bool sameTypeOnly)
	{
		ReservationInfo reservation;
		// Reads the list here and again inside the other overload. An unknown id is an argument
		// error.
		if (!LoadReservationList().TryGetValue(reservationId, out reservation))
		{
			throw new ArgumentOutOfRangeException("reservationId");
		}
		return GetDuplicatedReservation(reservation, sameTypeOnly);
	}

	public UInt32 SetReservation(ReservationInfo reservation, bool allowDuplicate)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ReservationControl::SetReservation", "IReservationControl");
		try
		{
			// Validation runs before the update flag, so bad input never blocks a later caller.
			CheckReservation_(reservation);
			if (isUpdating)
			{
				throw new InvalidOperationException("Reservation is updating.");
			}
			// Only overlaps with the same ReservationType block the request, and only when
			// allowDuplicate is false. This runs before isUpdating is set, so it is a separate
			// read of the native list.
			if (!allowDuplicate && GetDuplicatedReservation(reservation, true).Length > 0)
			{
				throw new InvalidOperationException("Reservation is duplicated.");
			}
			isUpdating = true;
			try
			{
				// The request carries no Id; the library assigns one and returns it through id.
				TunerReservation request = new TunerReservation
				{
					ServiceKey = reservation.ChannelServiceId,
					EventId = reservation.EventId,
					Start = reservation.StartTime,
					Duration = reservation.Duration,
					Type = (int)reservation.ReservationType,
					Priority = (int)reservation.Priority,
					Title = reservation.Title,
				};
				uint id;
				int result = TunerLibrary.AddReservation(Session_, request, out id);
				// NotFound here means the channel service id is unknown to the library, and it is
				// reported against the reservation argument.
				if (result == TunerLibrary.NotFound)
				{
					throw new ArgumentOutOfRangeException("reservation", "ChannelServiceId");
				}
				NativeLayer.Check(result, "Ixtevik::DigitalTV::ReservationControl::SetReservation", "IReservationControl");
				return id;
			}
			finally
			{
				// Cleared in finally so that a failing add does not leave later calls rejected
				// with "Reservation is updating."
				isUpdating = false;
			}
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IReservationControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ReservationControl::SetReservation", "IReservationControl");
		}
	}

	public void DeleteReservation(UInt32 reservationId)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ReservationControl::DeleteReservation", "IReservationControl");
		try
		{
			// No local lookup: an unknown id is left to the library, and a failure is reported
			// against the reservationId argument.
			int result = TunerLibrary.DeleteReservation(Session_, reservationId);
			NativeLayer.Check(result, "Ixtevik::DigitalTV::ReservationControl::DeleteReservation", "IReservationControl", "reservationId");
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IReservationControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ReservationControl::DeleteReservation", "IReservationControl");
		}
	}
}

internal partial class ContentControl
{
	/// <summary>
	/// The cached content list. It is null before the first load and after ReleaseResources, and
	/// ProcessContentInfo replaces it as a whole instead of editing it.
	/// </summary>
	Dictionary<UInt32, ContentInfo> contents;

	// 最初のコンテンツ一覧を読み込み、更新通知を待つバックグラウンド処理を開始する
	public unsafe ContentControl(ArthurControl* arthurControl)
		: base(arthurControl)
	{
		// The first load runs while contents is still null, so it raises no ContentAdd events. If
		// it throws, the constructor fails before the worker is started.
		ProcessContentInfo();
		// The events are created before StartWorker, so they already exist when the worker thread
		// starts and when ReleaseResources signals them.
		requestEvent = new AutoResetEvent(false);
		completedEvent = new AutoResetEvent(false);
		worker = NativeConvert.StartWorker(OnDoWork);
		// Set only after the worker has started. OnContentUpdate_ and ReleaseResources both check
		// this flag.
		workerRunning = true;
	}

	// バックグラウンド処理を止めて、その終了を待つ
	private void ReleaseResources()
	{
		// The guard makes a second release skip the wait, because completedEvent is an
		// AutoResetEvent and would not be signalled again.
		if (workerRunning)
		{
			workerRunning = false;
			// cancelRequested stops OnContentUpdate_ from waking the worker. CancelAsync sets
			// CancellationPending, and requestEvent.Set wakes the worker if it is waiting, so it
			// can see the cancel.
			cancelRequested = true;
			worker.CancelAsync();
			requestEvent.Set();
			// Blocks the releasing thread until completedEvent is signalled.
			completedEvent.WaitOne();
		}
		contents = null;
	}

	// ネイティブのコンテンツ更新通知でバックグラウンド処理を起こす
	internal void OnContentUpdate_()
	{
		// Because requestEvent is an AutoResetEvent, several notifications that arrive before the
		// worker waits again wake it only once.
		if (workerRunning && !cancelRequested)
		{
			requestEvent.Set();
		}
	}

	private unsafe int Session_
	{
		get
		{
			// Uses only dispose_Complete_, so calls made during ReleaseResources, before that flag
			// is set, still get a session.
			return NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::ContentControl", "IContentControl");
		}
	}

	// ネイティブのコンテンツ一覧を読み込んで変換する（前回の一覧に無いコンテンツは ContentAdd で通知する）
	private void ProcessContentInfo()
	{
		// Read once, so the content and service reads use the same session.
		int session = Session_;
		TunerContent[] items;
		NativeLayer.Check(TunerLibrary.GetContents(session, out items), "Ixtevik::DigitalTV::ContentControl::ProcessContentInfo", "ContentControl");
		// The services are loaded once per refresh and shared by all contents. This adds four
		// native calls to every refresh.
		Dictionary<uint, TunerService> services = NativeConvert.LoadServices(session, "Ixtevik::DigitalTV::ContentControl::ProcessContentInfo", "ContentControl");
		Dictionary<UInt32, ContentInfo> loaded = new Dictionary<UInt32, ContentInfo>();
		foreach (TunerContent c in items)
		{
			TunerService service;
			// If the key is missing, service stays null and ToContentInfo fills in the default
			// values.
			services.TryGetValue(c.ServiceKey, out service);
			// Add throws on a duplicate content id. Because contents is assigned only after the
			// loop, the old cache is then kept.
			loaded.Add(c.Id, NativeConvert.ToContentInfo(c, service));
		}
		Dictionary<UInt32, ContentInfo> previous = contents;
		// Replaced before the events are raised, so handlers that read the list see the new one.
		contents = loaded;
		EventManager owner = GetMyOwnerPtr_();
		// No events are raised on the first load, which has no previous list, or when there is no
		// owner to notify.
		if (previous == null || owner == null)
		{
			return;
		}
		// Only contents that are new compared with the previous list are announced. Contents that
		// disappeared raise nothing here.
		foreach (UInt32 contentId in loaded.Keys)
		{
			if (!previous.ContainsKey(contentId))
			{
				owner.InvokeHandler(DtvEvent.ContentAdd, contentId);
			}
		}
	}

	private Dictionary<UInt32, ContentInfo> GetContentList(Collection<SearchItem> searchItems, Collection<SortItem> sortItems, bool reload)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ContentControl::GetContentList", "IContentControl");
		try
		{
			// A null searchItems means "match all". Every item is validated before any native
			// call, so invalid input fails without a reload.
			if (searchItems != null)
			{
				foreach (SearchItem item in searchItems)
				{
					if (item == null || !SearchConditionValidator.IsConditionApplicable(SearchScope.TitleList, item.Condition, item.Key))
					{
						throw new ArgumentException("Invalid search condition.", "searchItems");
					}
					if (!SearchConditionValidator.IsValueTypeValid(item.Key, item.Condition, item.Value))
					{
						throw new ArgumentException("Invalid search value.", "searchItems");
					}
				}
			}
			if (sortItems != null)
			{
				foreach (SortItem item in sortItems)
				{
					// Sort items are checked only for null; OrderType.NotUse items are skipped
					// later, when the list is sorted.
					if (item == null)
					{
						throw new ArgumentException("Invalid sort condition.", "sortItems");
					}
				}
			}
			// Reloads on request or when no cache exists. A reload can raise ContentAdd events on
			// the owner.
			if (reload || contents == null)
			{
				ProcessContentInfo();
			}
			List<ContentInfo> found = new List<ContentInfo>();
			// Filters the cached values; MatchesAll combines the items with AND.
			foreach (ContentInfo content in contents.Values)
			{
				if (MatchesAll(content, searchItems))
				{
					found.Add(content);
				}
			}
			SortContents(found, sortItems);
			// Entries are added in sorted order and keyed by ContentId. Since the ids come from
			// the cache keys, Add cannot meet a duplicate here.
			Dictionary<UInt32, ContentInfo> result = new Dictionary<UInt32, ContentInfo>();
			foreach (ContentInfo content in found)
			{
				result.Add(content.ContentId, content);
			}
			return result;
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IContentControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ContentControl::GetContentList", "IContentControl");
		}
	}

	// 検索・並べ替えのキーに対応するコンテンツの値（コンテンツが持たない項目は null）
	private static object GetContentValue(ContentInfo content, SearchKey key)
	{
		// Returns boxed values for comparison. Any key not listed gives null, which
		// IsNull/IsNotNull can test but any other condition rejects. EndTime is derived: start
		// 20:00 with duration 0:30 gives 20:30.
		switch (key)
		{
			case SearchKey.BroadcastType:
				return content.BroadcastTypes;
			case SearchKey.PrimaryKey:
				return content.ContentId;
			case SearchKey.ServiceId:
				return content.ServiceId;
			case SearchKey.ServiceName:
				return content.ServiceName;
			case SearchKey.Title:
				return content.Title;
			case SearchKey.StartTime:
				return content.StartTime;
			case SearchKey.EndTime:
				return content.StartTime + content.Duration;
			case SearchKey.Duration:
				return content.Duration;
			default:
				return null;
		}
	}

	// すべての検索条件に合うか（LIKE は部分一致）
	private static bool MatchesAll(ContentInfo content, Collection<SearchItem> searchItems)
	{
		// A null or empty collection matches every content.
		if (searchItems == null)
		{
			return true;
		}
		foreach (SearchItem item in searchItems)
		{
			if (!Matches(content, item))
			{
				return false;
			}
		}
		return true;
	}

	private static bool Matches(ContentInfo content, SearchItem item)
	{
		// IsNull and IsNotNull test only whether the key has a value. Like and NotLike use
		// string.Contains, which is ordinal and case-sensitive; a null value fails Like and passes
		// NotLike.
		object value = GetContentValue(content, item.Key);
		switch (item.Condition)
		{
			case ConditionType.IsNull:
				return value == null;
			case ConditionType.IsNotNull:
				return value != null;
			case ConditionType.Like:
				return value != null && ((string)value).Contains((string)item.Value);
			case ConditionType.NotLike:
				return value == null || !((string)value).Contains((string)item.Value);
		}
		// Every other condition rejects a content that has no value for the key.
		if (value == null)
		{
			return false;
		}
		// Broadcast types are flags, so they are matched by MatchesBroadcastTypes instead of
		// ordering. NotEqual inverts that result, and every other condition returns it unchanged.
		if (item.Key == SearchKey.BroadcastType)
		{
			bool matches = SearchConditionValidator.MatchesBroadcastTypes((int)content.BroadcastTypes, (BroadcastTypes)item.Value);
			return item.Condition == ConditionType.NotEqual ? !matches : matches;
		}
		// Comparer.Default uses the value's IComparable. For example, a StartTime of 20:00 against
		// 19:00 gives order > 0, so MoreThan and OrMore match while LessThan fails. Conditions not
		// listed return false.
		int order = Comparer.Default.Compare(value, item.Value);
		switch (item.Condition)
		{
			case ConditionType.Equal:
				return order == 0;
			case ConditionType.NotEqual:
				return order != 0;
			case ConditionType.MoreThan:
				return order > 0;
			case ConditionType.OrMore:
				return order >= 0;
			case ConditionType.LessThan:
				return order < 0;
			case ConditionType.OrLess:
				return order <= 0;
			default:
				return false;
		}
	}

	// 並べ替え条件の順に比較する（同順位は元の順を保つ）
	private static void SortContents(List<ContentInfo> found, Collection<SortItem> sortItems)
	{
		// With no sort items the filtered list keeps the order of the cached dictionary.
		if (sortItems == null || sortItems.Count == 0)
		{
			return;
		}
		// List.Sort is not stable, so each content's position before sorting serves as the final
		// tie-breaker. The ids come from one dictionary, so Add cannot meet a duplicate.
		Dictionary<UInt32, int> position = new Dictionary<UInt32, int>();
		for (int i = 0; i < found.Count; i++)
		{
			position.Add(found[i].ContentId, i);
		}
		found.Sort(delegate(ContentInfo x, ContentInfo y)
		{
			foreach (SortItem item in sortItems)
			{
				if (item.Order == OrderType.NotUse)
				{
					continue;
				}
				// Comparer.Default places null before any value, so contents without a value for
				// the key come first in ascending order and last in descending order.
				int order = Comparer.Default.Compare(GetContentValue(x, item.Key), GetContentValue(y, item.Key));
				if (order != 0)
				{
					return item.Order == OrderType.Descending ? -order : order;
				}
			}
			// Reached only when every active sort item ties. Comparing the saved positions keeps
			// the earlier item first.
			return position[x.ContentId].CompareTo(position[y.ContentId]);
		});
	}

	private string GetThumbnailDirectory(UInt32 partitionId)
	{
		TunerPartition[] partitions;
		// Reads the partitions fresh on each call.
		NativeLayer.Check(TunerLibrary.GetPartitions(Session_, out partitions), "Ixtevik::DigitalTV::ContentControl::GetThumbnailDirectory", "ContentControl");
		foreach (TunerPartition partition in partitions)
		{
			if (partition.Id == partitionId)
			{
				// Builds the directory from the partition's drive. Drive D gives "D:\Thumbnail\".
				return partition.Drive + ":\\Thumbnail\\";
			}
		}
		// Null means that no partition has the given id.
		return null;
	}

	public ContentInfo GetContentInfo(UInt32 contentId)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ContentControl::GetContentInfo", "IContentControl");
		try
		{
			// Always reloads before the lookup, so this call can raise ContentAdd events and keeps
			// the cache current.
			ProcessContentInfo();
			ContentInfo content;
			// An id that is missing after the reload is an argument error.
			if (!contents.TryGetValue(contentId, out content))
			{
				throw new ArgumentOutOfRangeException("contentId");
			}
			return content;
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IContentControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ContentControl::GetContentInfo", "IContentControl");
		}
	}

	public string GetThumbnailFilePath(UInt32 contentId)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ContentControl::GetThumbnailFilePath", "IContentControl");
		try
		{
			// Only adds the ENTER, EXCEPTION and LEAVE logging around GetThumbnailFilePathCore.
			return GetThumbnailFilePathCore(contentId);
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IContentControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ContentControl::GetThumbnailFilePath", "IContentControl");
		}
	}
}

internal partial class DeviceControl
{
    public unsafe DeviceControl(ArthurControl* arthurControl, bool isSlave, bool enableOutputCapabilityDetection)
        : base(arthurControl)
    {
        // Init_ runs before the two flags are stored.
        Init_();
        is_Slave_ = isSlave;
        enableOutputCapabilityDetection_ = enableOutputCapabilityDetection;
    }

    private void Dispose_()
    {
        // Players are disposed and removed under the same lock that ReloadDevice_ and the
        // notification handlers use, so they do not see a half-cleared list.
        lock (lock_DeviceList_)
        {
            foreach (PageCacheTunerPlayer player in tunerList_.Values)
            {
                player.Dispose();
            }
            tunerList_.Clear();
        }
    }

    private unsafe int Session_
    {
        get
        {
            // Uses only dispose_Complete_, the same flag that OnDeviceDetected_ checks before it
            // reloads.
            return NativeConvert.Session(SdkRoot_, dispose_Complete_, "Ixtevik::DigitalTV::DeviceControl", "IDeviceControl");
        }
    }

    /// <summary>
    /// デバイス一覧をネイティブから読み直す。keepExisting なら一覧に無いデバイスを加えるだけ、
    /// そうでなければデバイスを検索して一覧を作り直す（無くなったデバイスは外す）。
    /// </summary>
    private unsafe void ReloadDevice_(bool keepExisting)
    {
        TunerDevice[] devices;
        // keepExisting selects the lighter enumeration; otherwise the library runs device
        // detection. The native call is made outside the lock.
        int result = keepExisting ? TunerLibrary.EnumDevices(Session_, out devices) : TunerLibrary.DetectDevices(Session_, out devices);
        NativeLayer.Check(result, "Ixtevik::DigitalTV::DeviceControl::ReloadDevice", "DeviceControl");
        bool changed = false;
        lock (lock_DeviceList_)
        {
            // Removal happens only on a full reload. The ids are collected first because removing
            // entries while enumerating tunerList_ would throw.
            if (!keepExisting)
            {
                List<uint> gone = new List<uint>();
                foreach (uint id in tunerList_.Keys)
                {
                    if (Array.FindIndex(devices, d => d.Id == id) < 0)
                    {
                        gone.Add(id);
                    }
                }
                foreach (uint id in gone)
                {
                    // The player is disposed before it is removed, and its mapping entry is
                    // removed with it.
                    tunerList_[id].Dispose();
                    tunerList_.Remove(id);
                    mapItemIDToNativeID_.Remove(id);
                    changed = true;
                }
            }
            // Devices already in the list are kept. The limit stops at the first device that does
            // not fit: with MAX_TUNER_COUNT 4, three players and two new devices, only the first
            // new device is added.
            foreach (TunerDevice device in devices)
            {
                if (tunerList_.ContainsKey(device.Id))
                {
                    continue;
                }
                if (tunerList_.Count >= MAX_TUNER_COUNT)
                {
                    break;
                }
                // Device must be set before UpdateDeviceInfo, which reads the native id from it.
                // If UpdateDeviceInfo throws, players added before it in this loop stay in the
                // list.
                PageCacheTunerPlayer player = new PageCacheTunerPlayer(SdkRoot_);
                player.Device = new DeviceHandle { NativeId = device.Id };
                player.UpdateDeviceInfo();
                tunerList_.Add(device.Id, player);
                // Maps each id to itself.
                mapItemIDToNativeID_[device.Id] = device.Id;
                changed = true;
            }
        }
        // Runs outside the lock. A full reload always detects; a keep-existing reload detects only
        // when a player was added. The whole device array is passed, including devices that did
        // not fit under the limit.
        if (enableOutputCapabilityDetection_ && (changed || !keepExisting))
        {
            DetectOutputCapability_(devices);
        }
    }

    /// <summary>
    /// 出力能力の検出: 一覧のデバイスが持つ能力を合わせて保持し、開始と完了を通知する。
    /// </summary>
    private void DetectOutputCapability_(TunerDevice[] devices)
    {
        // The Start event comes before any work, and Complete carries the combined value. With no
        // devices, None is stored and reported.
        EventManager owner = GetMyOwnerPtr_();
        if (owner != null)
        {
            owner.InvokeHandler(DtvEvent.OutputCapabilityDetectionStart);
        }
        OutputCapability capability = OutputCapability.None;
        foreach (TunerDevice device in devices)
        {
            // Combines the flags of all devices with OR. Devices with 1 and 2 give 3.
            capability |= (OutputCapability)device.OutputCapability;
        }
        outputCapability_ = capability;
        if (owner != null)
        {
            owner.InvokeHandler(DtvEvent.OutputCapabilityDetectionComplete, capability);
        }
    }

    /// <summary>
    /// デバイス検出の通知: 既存のプレイヤーを残したまま一覧を読み直す（スレーブでも一覧に加わる）。
    /// </summary>
    internal void OnDeviceDetected_()
    {
        // Notifications that arrive after dispose are ignored, so no native call is made on a
        // released session.
        if (dispose_Complete_)
        {
            return;
        }
        try
        {
            ReloadDevice_(true);
        }
        catch (System.Exception ex)
        {
            // The exception is logged and not rethrown, so a failed reload does not escape to the
            // notification caller.
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "DeviceControl");
        }
    }

    internal void OnProgramScanEnd_(uint deviceId)
    {
        lock (lock_DeviceList_)
        {
            PageCacheTunerPlayer player;
            // Ids that are not in the list are ignored; the null check covers a list that is not
            // set.
            if (tunerList_ != null && tunerList_.TryGetValue(deviceId, out player))
            {
                // Under the list lock, so the player cannot be disposed by ReloadDevice_ while it
                // is being signalled.
                player.SignalScanComplete();
            }
        }
    }

    /// <summary>
    /// サスペンド／レジューム: 開いているチャンネル制御の信号レベル監視を止める／再開する。
    /// </summary>
    internal void SuspendSignalLevelCheck_(bool suspendOn)
    {
        lock (lock_DeviceList_)
        {
            // Only players with an open session are affected, and the same flag is passed for both
            // arguments.
            foreach (PageCacheTunerPlayer player in tunerList_.Values)
            {
                PlaybackSession session = player.CurrentSession;
                if (session != null)
                {
                    session.SuspendSignalLevelCheck(suspendOn, suspendOn);
                }
            }
        }
    }

    public IChannelControl GetIChannelControl(uint deviceId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::DeviceControl::GetIChannelControl", "IDeviceControl");
        try
        {
            PageCacheTunerPlayer player = GetTunerPlayer_(deviceId);
            // The session is created on first request and kept on the player, so later calls for
            // the same device return the same object.
            if (player.CurrentSession == null)
            {
                player.CurrentSession = player.CreateSession_();
            }
            return player.CurrentSession;
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IDeviceControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::GetIChannelControl", "IDeviceControl");
        }
    }

    public IProgramScanControl GetIProgramScanControl(uint deviceId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::DeviceControl::GetIProgramScanControl", "IDeviceControl");
        try
        {
            // Slave mode is checked before the player lookup, so a slave always fails here
            // whatever the device id.
            if (is_Slave_)
            {
                throw new InvalidOperationException("Not supported by slave mode.");
            }
            return GetTunerPlayer_(deviceId);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IDeviceControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::GetIProgramScanControl", "IDeviceControl");
        }
    }

    public ICasControl GetICasControl(uint deviceId)
    {
        Logger.PutLog("ENTER Ixtevik::DigitalTV::DeviceControl::GetICasControl", "IDeviceControl");
        try
        {
            // Returns the player itself as its CAS control.
            return GetTunerPlayer_(deviceId);
        }
        catch (System.Exception ex)
        {
            Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "IDeviceControl");
            throw;
        }
        finally
        {
            Logger.PutLog("LEAVE Ixtevik::DigitalTV::DeviceControl::GetICasControl", "IDeviceControl");
        }
    }
}

partial class PageCacheTunerPlayer
{
    private unsafe int Session_
    {
        get
        {
            // Uses the player's own isDisposed flag, not the owning control's.
            return NativeConvert.Session( Control_, isDisposed, "Ixtevik::DigitalTV::TunerPlayer", "TunerPlayer" );
        }
    }

    private uint NativeId_
    {
        get
        {
            // Reads the handle that ReloadDevice_ assigns before any native use of the player.
            return Device.NativeId;
        }
    }

    internal unsafe PlaybackSession CreateSession_( )
    {
        // Each call builds a new session, and the PlaybackSession constructor starts two workers.
        // GetIChannelControl keeps one per player.
        return new PlaybackSession( Control_, NativeId_ );
    }

    internal void UpdateDeviceInfo( )
    {
        TunerDevice device;
        // A failing status is reported against the deviceId argument.
        NativeLayer.Check( TunerLibrary.GetDevice( Session_, NativeId_, out device ), "Ixtevik::DigitalTV::TunerPlayer::UpdateDeviceInfo", "TunerPlayer", "deviceId" );
        // Copies name, type, capability and drive letter from the native record into the handle
        // read from Device.
        DeviceHandle handle = Device;
        handle.Name = device.Name;
        handle.Type = (DeviceType)device.Type;
        handle.Capability = (CaptureDeviceCapability)device.Capability;
        handle.DriveLetter = device.Drive;
    }

    // スキャンコマンドをネイティブへ送る
    private void SendScanCommand( ScanCommand command )
    {
        int result;
        // Running starts a scan; any other command aborts one.
        if ( command == ScanCommand.Running )
        {
            result = TunerLibrary.StartProgramScan( Session_, NativeId_ );
        }
        else
        {
            result = TunerLibrary.AbortProgramScan( Session_, NativeId_ );
        }
        // Busy means "Already Scanning" for either command.
        if ( result == TunerLibrary.Busy )
        {
            throw new InvalidOperationException( "Already Scanning" );
        }
        // NotFound is read as "not scanning" only when stopping; for a start it goes to Check.
        if ( result == TunerLibrary.NotFound && command == ScanCommand.Stopped )
        {
            throw new InvalidOperationException( "Not Scanning" );
        }
        NativeLayer.Check( result, "Ixtevik::DigitalTV::TunerPlayer::ScanCommand", "IProgramScanControl", "deviceId" );
    }

    private void ReleaseResources( )
    {
        // Only drops the session reference. The event is closed and set to null, so
        // StartProgramScan would create a new one.
        CurrentSession = null;
        if ( scanCompleteEvent != null )
        {
            scanCompleteEvent.Close();
        }
        scanCompleteEvent = null;
    }

    public virtual void StartProgramScan( )
    {
        Logger.Write( "ENTER Ixtevik::DigitalTV::TunerPlayer::StartProgramScan", "IProgramScanControl" );
        try
        {
            // Checked here before the native call; the Session_ check would throw the same
            // message.
            if ( isDisposed )
            {
                throw new InvalidOperationException( "Error occurred while internal method." );
            }
            if ( isScanning )
            {
                throw new InvalidOperationException( "Already Scanning" );
            }
            // Created once and reused for later scans; OnProgramScanEnd_ reaches the player
            // through SignalScanComplete.
            if ( scanCompleteEvent == null )
            {
                scanCompleteEvent = new AutoResetEvent( false );
            }
            this.SendScanCommand( ScanCommand.Running );
            // Set only after the native start succeeds, so a refused start leaves the player
            // marked as not scanning.
            isScanning = true;
        }
        catch ( Exception ex )
        {
            Logger.Write( "EXCEPTION with message '" + ex.ToString() + "'", "IProgramScanControl" );
            throw;
        }
        finally
        {
            Logger.Write( "LEAVE Ixtevik::DigitalTV::TunerPlayer::StartProgramScan", "IProgramScanControl" );
        }
    }

    // CAS 情報（CAS ID、グループ ID、オリジナルの RMP 管理者 ID）をデバイスから読む
    public CasInfo GetCasInfo( )
    {
        Logger.Write( "ENTER Ixtevik::DigitalTV::TunerPlayer::GetCasInfo", "ICasControl" );
        try
        {
            TunerDevice device;
            // Reads the device record fresh on each call; there is no cache.
            NativeLayer.Check( TunerLibrary.GetDevice( Session_, NativeId_, out device ), "Ixtevik::DigitalTV::TunerPlayer::GetCasInfo", "ICasControl", "deviceId" );
            List<CasId> groupIds = new List<CasId>();
            foreach ( ushort groupId in device.CasGroupIds )
            {
                groupIds.Add( new CasId { Value = groupId } );
            }
            RmpId rmpMaker = new RmpId();
            // The maker id counts as valid exactly when RmpBody is nonzero. A body of 0 gives
            // false, even when head and generation are set.
            rmpMaker.IsValidRmpMakerID = device.RmpBody != 0;
            rmpMaker.Genearation = device.RmpGeneration;
            rmpMaker.Head = device.RmpHead;
            rmpMaker.Body = device.RmpBody;
            CasInfo info = new CasInfo();
            info.CasId = new CasId { Value = device.CasId };
            // The group ids are returned in a read-only wrapper.
            info.GroupIds = groupIds.AsReadOnly();
            info.OriginalRmpMakerID = rmpMaker;
            return info;
        }
        catch ( Exception ex )
        {
            Logger.Write( "EXCEPTION with message '" + ex.ToString() + "'", "ICasControl" );
            throw;
        }
        finally
        {
            Logger.Write( "LEAVE Ixtevik::DigitalTV::TunerPlayer::GetCasInfo", "ICasControl" );
        }
    }

    public virtual DriveStatus SelectDrive( MediumFormatType formatType, uint driveNumber, bool force )
    {
        Logger.Write( "ENTER Ixtevik::DigitalTV::TunerPlayer::SelectDrive", "IWritingControl" );
        try
        {
            // Not supported on this player: it always throws, so every call is logged as an
            // exception.
            throw new InvalidOperationException( "Not supported" );
        }
        catch ( Exception ex )
        {
            Logger.Write( "EXCEPTION with message '" + ex.ToString() + "'", "IWritingControl" );
            throw;
        }
        finally
        {
            Logger.Write( "LEAVE Ixtevik::DigitalTV::TunerPlayer::SelectDrive", "IWritingControl" );
        }
    }
}

internal partial class PlaybackSession
{
    /// <summary>
    /// The native device id used for every signal read of this session.
    /// </summary>
    private uint deviceId_;

    /// <summary>
    /// 信号レベル監視（levelWorker）とサスペンド要求の監視（monitorWorker）を開始する。
    /// </summary>
    public unsafe PlaybackSession(ArthurControl* control, uint deviceId)
        : base(control)
    {
        // All locks and events are created before the workers start, because both workers and
        // StopWorkers use them.
        deviceId_ = deviceId;
        channelLock = new object();
        suspendLock = new object();
        suspendEvent = new AutoResetEvent(false);
        suspendAckEvent = new ManualResetEvent(false);
        levelStopEvent = new AutoResetEvent(false);
        workerDoneEvent = new AutoResetEvent(false);
        // The interval constant is stored as an int number of milliseconds.
        levelPollInterval = (int)LevelCheckIntervalMs;
        levelWorker = NativeConvert.StartWorker(ProcDoWork);
        // Both workers run from construction until StopWorkers.
        monitorWorker = NativeConvert.StartWorker(OnSuspendRequest_);
    }

    // 信号レベル取得
    private unsafe SignalParameter ReadSignalParameter()
    {
        ushort level, quality;
        // Fails with the generic disposed error once isDisposed is set.
        int session = NativeConvert.Session(Control_, isDisposed, "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter", "IChannelControl");
        // A failing read is reported against the deviceId argument.
        NativeLayer.Check(TunerLibrary.GetSignal(session, deviceId_, out level, out quality), "Ixtevik::DigitalTV::ChannelControl::GetSignalParameter", "IChannelControl", "deviceId");
        return new SignalParameter { Level = level, Quality = quality };
    }

    /// <summary>
    /// 信号レベル監視（1回分）。サスペンド中（savedState が -1）は測らない。suspendLock を持って
    /// 測るので、サスペンドの完了通知の後に測ることはない。
    /// </summary>
    private void CheckSignalLevel()
    {
        using (MonitorLock using_var_lock = new MonitorLock(suspendLock))
        {
            if (savedState == -1)
            {
                return;
            }
            SignalParameter signal = ReadSignalParameter();
            // The count and the total are kept together, so the average level is total / count.
            levelSampleCount++;
            levelSampleTotal += signal.Level;
            // Only a level strictly below the threshold counts as low. With a threshold of 30, a
            // level of 30 stays in Monitoring.
            if (signal.Level < signalThreshold)
            {
                levelCheckMode = LevelCheckMode.LevelLow;
            }
            else
            {
                levelCheckMode = LevelCheckMode.Monitoring;
            }
        }
    }

    /// <summary>
    /// サスペンド要求の監視: 要求ごとに状態を確かめ、サスペンド中なら suspendAckEvent で完了を知らせる。
    /// </summary>
    private void OnSuspendRequest_(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker worker = (BackgroundWorker)sender;
        while (true)
        {
            // Blocks until a suspend request or StopWorkers sets the event. Cancellation is
            // checked only after waking, which is why StopWorkers sets the event after
            // CancelAsync.
            suspendEvent.WaitOne();
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                break;
            }
            // Holds the same lock as CheckSignalLevel, so the acknowledgement reflects a state
            // that no level read is using at that moment.
            using (MonitorLock using_var_lock = new MonitorLock(suspendLock))
            {
                if (savedState == -1)
                {
                    // A ManualResetEvent stays set for every waiter until the next request finds
                    // the session awake and resets it.
                    suspendAckEvent.Set();
                }
                else
                {
                    suspendAckEvent.Reset();
                }
            }
        }
    }

    // 監視を止めて、信号レベル監視の終了を待つ
    private void StopWorkers()
    {
        if (levelWorker != null)
        {
            // Cancel, then wake the level worker, then block until it reports done, so no level
            // read runs after this point.
            levelWorker.CancelAsync();
            levelStopEvent.Set();
            workerDoneEvent.WaitOne();
            levelWorker = null;
        }
        if (monitorWorker != null)
        {
            // The monitor worker is cancelled and woken but not waited for.
            monitorWorker.CancelAsync();
            suspendEvent.Set();
            monitorWorker = null;
        }
        // Drops the channel reference after both workers have been told to stop.
        currentChannel = null;
    }
}

internal partial class ContentPlayer
{
  private void ReleaseResources()
  {
    // Drops the loaded contents and marks the player as not loaded.
    Contents = null;
    IsLoaded = false;
  }

  public CasInfo GetCasInfo()
  {
    Logger.Write("ENTER Ixtevik::DigitalTV::ContentPlayer::GetCasInfo", "ICasControl");
    try
    {
      // CAS information is not available here: every call throws and is logged as an exception.
      throw new InvalidOperationException("Not supported");
    }
    catch (Exception ex)
    {
      Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "ICasControl");
      throw;
    }
    finally
    {
      Logger.Write("LEAVE Ixtevik::DigitalTV::ContentPlayer::GetCasInfo", "ICasControl");
    }
  }
}

internal partial class DiscWriter
{
  internal override void Release(bool disposing)
  {
    // Resets the selection to 0, the value SelectDrive treats as "none selected".
    selectedDrive = 0;
  }

  public virtual DriveStatus SelectDrive(MediumFormatType formatType, uint driveNumber, bool force)
  {
    Logger.Write("ENTER Ixtevik::DigitalTV::DiscWriter::SelectDrive", "IWritingControl");
    try
    {
      if (IsDisposed)
      {
        throw new InvalidOperationException("Error occurred while internal method.");
      }
      // The format is checked only against Unknown; it is not stored.
      if (formatType == MediumFormatType.Unknown)
      {
        throw new ArgumentOutOfRangeException("formatType");
      }
      // Numbers above MaxDriveCode are rejected; 0 passes and resets the selection to none.
      if (driveNumber > MaxDriveCode)
      {
        throw new ArgumentOutOfRangeException("driveNumber");
      }
      // Reselecting the same drive is allowed. With drive 2 selected, asking for 3 throws unless
      // force is true, in which case the selection becomes 3.
      if (selectedDrive != 0 && selectedDrive != driveNumber && !force)
      {
        throw new InvalidOperationException("Drive is already selected.");
      }
      selectedDrive = driveNumber;
      // Always reports NoDisc after a successful selection.
      return DriveStatus.NoDisc;
    }
    catch (Exception ex)
    {
      Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IWritingControl");
      throw;
    }
    finally
    {
      Logger.Write("LEAVE Ixtevik::DigitalTV::DiscWriter::SelectDrive", "IWritingControl");
    }
  }
}

internal abstract partial class ControlBase
{
  private void Destroy()
  {
    // Calls Release with disposing set to true.
    Release(true);
  }
}

internal sealed unsafe partial class NativeEventArgs {
  public NativeEventArgs(UInt32 parameter, NativeEventHandle* handle)
    : this(parameter) {
    // Keeps the native handle; FreeHandle releases it.
    p_param = handle;
  }

  public UInt32 EventCode {
    // Returns 0 when no handle is held, also after FreeHandle has run.
    get { return p_param == null ? 0u : p_param->Code; }
  }

  private void FreeHandle() {
    if (p_param != null) {
      // The pointer is set to null after it is freed, so a second call does nothing.
      NativeLayer.Free((void*)p_param);
      p_param = null;
    }
  }
}

internal partial class OutputControl
{
	public unsafe OutputControl(ArthurControl* control)
		: base(control)
	{
		// Starts with an empty map, so RedrawEmbeddedBitmap reports true from construction on.
		EmbeddedBitmaps = new Dictionary<uint, BitmapParameter>();
	}

	public ChannelInfo GetChannelInfo()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetChannelInfo", "IOutputControl");
		try
		{
			// Checked before the channel, so a released control reports the generic error even
			// when a channel is set.
			if (IsDisposed)
			{
				throw new InvalidOperationException("Error occurred while internal method.");
			}
			if (CurrentChannel == null)
			{
				throw new InvalidOperationException("No Channel");
			}
			// Returns the stored object itself, not a copy.
			return CurrentChannel;
		}
		catch (Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetChannelInfo", "IOutputControl");
		}
	}

	private bool IsUnderExclusiveModeTransition()
	{
		// Reports the transition flag as it is.
		return IsTransitioning;
	}

	private bool RedrawEmbeddedBitmap()
	{
		// True when there is output or when the bitmap map exists, whether or not it holds any
		// entries.
		return HasOutput || EmbeddedBitmaps != null;
	}

	private void DisposeManaged()
	{
		if (EmbeddedBitmaps != null)
		{
			// Empties the map but keeps the instance, so RedrawEmbeddedBitmap still sees a
			// non-null map afterwards.
			EmbeddedBitmaps.Clear();
		}
		CurrentChannel = null;
	}

	private unsafe void DisposeNative()
	{
		// Clears the stored handle reference.
		NativeHandle = null;
	}
}
