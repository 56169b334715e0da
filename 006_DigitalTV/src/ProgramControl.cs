/*
 * Program control that builds service (channel) lists for terrestrial, BS, CS and OneSegment
 * broadcasts. The public GetServiceList methods check for disposal, log their entry, exit and
 * exceptions, and call GetServiceListCore. GetServiceListCore checks the broadcast flags, runs
 * CollectServiceList once for each selected wave into one shared dictionary, and reports an empty
 * result as an ArgumentOutOfRangeException on serviceId. The no-argument GetServiceList turns
 * those argument errors into InvalidOperationException. GetEntireServiceList filters by active or
 * inactive state and can return an empty list. Each wave also has a cached dictionary, which
 * ClearServiceList sets to null by flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

// 番組操作
internal sealed partial class ProgramControl
	: BaseControl
	, IProgramControl
{
	bool initialized;
	/// <summary>
	/// One cache per broadcast wave; ClearServiceList sets each of them to null according to the
	/// BroadcastTypes flags it receives.
	/// </summary>
	Dictionary<System.UInt32, ChannelInfo> terrestrialServices;
	Dictionary<System.UInt32, ChannelInfo> bsServices;
	Dictionary<System.UInt32, ChannelInfo> csServices;
	Dictionary<System.UInt32, ChannelInfo> oneSegmentServices;
	const int LimitValue = 7;

	// Service List取得（private）
	private Dictionary<System.UInt32, ChannelInfo> GetServiceListCore(Ixtevik.DigitalTV.Type.BroadcastTypes broadcastTypes, UInt16 serviceId, ListScope listScope)
	{
		Dictionary<System.UInt32, ChannelInfo> serviceList = null;

		// 返却オブジェクトインスタンス生成
		try
		{
			serviceList = new Dictionary<System.UInt32, Ixtevik.DigitalTV.ChannelInfo>();
		}
		catch (System.OutOfMemoryException ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "ProgramControl");
			throw new System.InvalidOperationException("Out of memory occurred while gcnew.");
		}

		// 指定した放送波を対象に、指定したServiceIdのService情報を取り出して格納して返す
		if ((broadcastTypes & (BroadcastTypes.TR | BroadcastTypes.BS | BroadcastTypes.CS | BroadcastTypes.OneSegment)) == 0)
		{
			throw new System.ArgumentOutOfRangeException("broadcastTypes");
		}
		if ((broadcastTypes & BroadcastTypes.TR) != 0)
		{
			// Each selected wave is appended to the same dictionary in the order TR, BS, CS,
			// OneSegment; for example, TR|CS makes two calls.
			CollectServiceList(BroadcastTypes.TR, serviceId, serviceList, listScope);				// 地上波
		}
		if ((broadcastTypes & BroadcastTypes.BS) != 0)
		{
			CollectServiceList(BroadcastTypes.BS, serviceId, serviceList, listScope);				// BS波
		}
		if ((broadcastTypes & BroadcastTypes.CS) != 0)
		{
			CollectServiceList(BroadcastTypes.CS, serviceId, serviceList, listScope);				// CS波
		}
		if ((broadcastTypes & BroadcastTypes.OneSegment) != 0)
		{
			CollectServiceList(BroadcastTypes.OneSegment, serviceId, serviceList, listScope);		// OneSegment波
		}
		// An empty result is reported against serviceId; the no-argument GetServiceList relies on
		// that ParamName to tell "nothing found" apart from a bad flag.
		if (serviceList.Count <= 0)
		{
			throw new System.ArgumentOutOfRangeException("serviceId");
		}

		return serviceList;
	}

	// Service List取得
	public Dictionary<System.UInt32, ChannelInfo> GetServiceList(BroadcastTypes broadcastTypes, UInt16 serviceId)
	{
		try
		{
			if (disposed)
			{
				Logger.Write("LOG " + "Ixtevik::DigitalTV::ProgramControl::GetServiceList" + " " + "this object is already disposed.", "IProgramControl");
				throw new System.InvalidOperationException("Error occurred while internal method.");
			}
			// ListScope.Any applies no active/inactive filter, unlike GetEntireServiceList.
			return GetServiceListCore(broadcastTypes, serviceId, ListScope.Any);
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IProgramControl");
			throw;
		}
	}

	// 全放送波のService List取得
	public Dictionary<System.UInt32, ChannelInfo> GetServiceList()
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ProgramControl::GetServiceList", "IProgramControl");
		try
		{
			if (disposed)
			{
				Logger.Write("LOG " + "Ixtevik::DigitalTV::ProgramControl::GetServiceList" + " " + "this object is already disposed.", "IProgramControl");
				throw new System.InvalidOperationException("Error occurred while internal method.");
			}
			try
			{
				// Asks for all four waves with serviceId set to the UInt16 maximum, so the
				// broadcastTypes check in the core cannot fail for this call.
				return GetServiceList(BroadcastTypes.TR | BroadcastTypes.BS | BroadcastTypes.CS | BroadcastTypes.OneSegment, (UInt16)65535);
			}
			catch (System.ArgumentOutOfRangeException ex)
			{
				// A broadcastTypes error here can only be internal, because the mask above is
				// fixed; it is logged and rethrown as a generic InvalidOperationException.
				if (ex.ParamName == "broadcastTypes")
				{
					Logger.Write("LOG " + "Ixtevik::DigitalTV::ProgramControl::GetServiceList" + " " + "ParamName is broadcastTypes", "IProgramControl");
					throw new System.InvalidOperationException("Error occurred while internal method.");
				}
				if (ex.ParamName == "serviceId")
				{
					// An empty list reaches the caller as InvalidOperationException("No Service
					// List") rather than as an argument error.
					throw new System.InvalidOperationException("No Service List");
				}
				// Any other ParamName is rethrown unchanged.
				throw;
			}
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IProgramControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ProgramControl::GetServiceList", "IProgramControl");
		}
	}

	// 全放送波のService List取得（有効/無効指定）
	public Dictionary<System.UInt32, ChannelInfo> GetEntireServiceList(
		[MarshalAs(UnmanagedType.U1)] bool inactiveOnly)
	{
		Logger.Write("ENTER " + "Ixtevik::DigitalTV::ProgramControl::GetEntireServiceList", "IProgramControl");
		try
		{
			if (disposed)
			{
				Logger.Write("LOG " + "Ixtevik::DigitalTV::ProgramControl::GetEntireServiceList" + " " + "this object is already disposed.", "IProgramControl");
				throw new System.InvalidOperationException("Error occurred while internal method.");
			}

			Dictionary<System.UInt32, ChannelInfo> serviceList = null;
			try
			{
				serviceList = new Dictionary<System.UInt32, ChannelInfo>();
			}
			catch (System.OutOfMemoryException ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "ProgramControl");
				throw new System.InvalidOperationException("Out of memory occurred while gcnew.");
			}

			// false selects Active, not Any, so this method always filters; for example,
			// inactiveOnly=false returns only the services reported as active.
			ListScope listScope = inactiveOnly ? ListScope.Inactive : ListScope.Active;
			// Unlike GetServiceListCore, nothing here checks for an empty result, so the caller
			// may get an empty dictionary and no exception.
			CollectServiceList(BroadcastTypes.TR, (UInt16)65535, serviceList, listScope);
			CollectServiceList(BroadcastTypes.BS, (UInt16)65535, serviceList, listScope);
			CollectServiceList(BroadcastTypes.CS, (UInt16)65535, serviceList, listScope);
			CollectServiceList(BroadcastTypes.OneSegment, (UInt16)65535, serviceList, listScope);
			return serviceList;
		}
		catch (System.Exception ex)
		{
			Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IProgramControl");
			throw;
		}
		finally
		{
			Logger.Write("LEAVE " + "Ixtevik::DigitalTV::ProgramControl::GetEntireServiceList", "IProgramControl");
		}
	}

	// 地上波/BS波/CS波/OneSegment用のService List破棄
	private void ClearServiceList(BroadcastTypes broadcastTypes)
	{
		// Only the caches whose flags are set become null; for example, BS|CS leaves the
		// terrestrial and OneSegment caches unchanged.
		if ((broadcastTypes & BroadcastTypes.TR) != 0)
		{
			this.terrestrialServices = null;
		}
		if ((broadcastTypes & BroadcastTypes.BS) != 0)
		{
			this.bsServices = null;
		}
		if ((broadcastTypes & BroadcastTypes.CS) != 0)
		{
			this.csServices = null;
		}
		if ((broadcastTypes & BroadcastTypes.OneSegment) != 0)
		{
			this.oneSegmentServices = null;
		}
	}

	[HandleProcessCorruptedStateExceptions()]
	protected override sealed void Dispose(
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		// deleteを弾くリソースの解放を行う
		if (disposing)
		{
			try
			{
				// The finally runs base.Dispose(true) even when ReleaseResources throws.
				this.ReleaseResources();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			// deleteを食らうリソースの解放を行う
			base.Dispose(false);
		}
	}

	/// <summary>
	/// Filter passed to CollectServiceList: Any applies no filter, Inactive and Active choose by
	/// service state.
	/// </summary>
	private enum ListScope : int
	{
		Any = 0,
		Inactive = 1,
		Active = 2,
	}
}
