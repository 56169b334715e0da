/*
 * Content control that looks up content information and runs background processing on a
 * BackgroundWorker. The worker loop sleeps on requestEvent, runs one ProcessContentInfo pass per
 * signal, and sets completedEvent when it exits. Callers wake it through requestEvent and can wait
 * on completedEvent for the loop to end. GetThumbnailFilePathCore builds a thumbnail path from the
 * content's first partition directory and its stored file name. Dispose releases this class's
 * resources before the base class's resources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Ixtevik.DigitalTV;

// コンテンツ操作
internal partial class ContentControl
	: BaseControl
	, IContentControl
{
	const string ContentInfoExtension = ".ci";
	BackgroundWorker worker;
	AutoResetEvent requestEvent;
	AutoResetEvent completedEvent;
	bool workerRunning;
	bool cancelRequested;

	/// <summary>
	/// This overload passes true as the third argument of the three-argument GetContentList.
	/// </summary>
	public virtual Dictionary<System.UInt32, ContentInfo> GetContentList(Collection<SearchItem> searchItems, Collection<SortItem> sortItems)
	{
		return GetContentList(searchItems, sortItems, true);
	}

	// サムネイルファイルパス取得
	private string GetThumbnailFilePathCore(UInt32 contentId)
	{
		string thumbnailFilePath;
		ContentInfo content;
		string result;
		try
		{
			// The directory comes from the content's RecordParameter.PartitionId1, so it depends
			// on where that content was recorded.
			content = GetContentInfo(contentId);
			thumbnailFilePath = GetThumbnailDirectory(content.RecordParameter.PartitionId1);
			// A null or empty directory is logged and reported as InvalidOperationException, so no
			// half-built path is returned.
			if (string.IsNullOrEmpty(thumbnailFilePath))
			{
				Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentControl::GetThumbnailFilePath" + " " + "thumbnailFilePath is null", "ContentControl");
				throw new System.InvalidOperationException("Error occurred while internal method.");
			}
			// Plain string concatenation with no separator added, so the directory string must
			// already end with one for the path to be valid.
			thumbnailFilePath = thumbnailFilePath + content.ThumbnailFileName;
			result = thumbnailFilePath;
		}
		catch (System.ArgumentOutOfRangeException)
		{
			throw;
		}
		catch (System.InvalidOperationException)
		{
			throw;
		}
		catch (System.Exception)
		{
			throw;
		}

		return result;
	}

	// バックグラウンド処理
	private void OnDoWork(object sender, DoWorkEventArgs e)
	{
		try
		{
			try
			{
				BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
				if (sender != null && e != null)
				{
					while (true)
					{
						// Blocks until a request arrives; each Set of an AutoResetEvent releases
						// one wait, so signals given while a pass is running merge into one more
						// pass.
						this.requestEvent.WaitOne();

						// 中止要求対応
						if (backgroundWorker.CancellationPending)
						{
							e.Cancel = true;
							return;
						}

						try
						{
							// Failures in one pass are logged and swallowed, so a bad pass does
							// not stop the loop.
							this.ProcessContentInfo();
						}
						catch (System.Exception exc)
						{
							Logger.Write("EXCEPTION with message '" + exc.ToString() + "'", "ContentControl");
						}
					}
				}
			}
			catch (System.Exception exc)
			{
				Logger.Write("EXCEPTION with message '" + exc.ToString() + "'", "ContentControl");
				throw;
			}
		}
		finally
		{
			// Set in finally so anything waiting on completedEvent is released however the loop
			// ends: cancellation, a thrown exception, or a null sender or e.
			this.completedEvent.Set();
		}
	}

	[HandleProcessCorruptedStateExceptions()]
	protected override void Dispose(
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		// deleteを弾くリソースの解放を行う
		if (disposing)
		{
			try
			{
				// The finally below runs BaseControl's cleanup even when ReleaseResources throws.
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
}
