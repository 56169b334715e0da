/*
 * Plays content whose timeline is an IntervalList: ordered intervals, each with a start position,
 * an enabled flag and a chapter flag, closing at EndPosition. SearchInterval maps a position to
 * the interval holding it. SearchSeekInterval and SearchChapterInterval build on it to pick a seek
 * target or a chapter-jump target, and SearchNextEnableInterval steps from one enabled run to the
 * next. Each successful search ends in IncludeEnableIntervals, which fills the caller's PlayItem
 * with the in and out times of the enabled run around the chosen position. Disposal releases the
 * player's resources before handing off to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;

internal partial class ContentPlayer : NativeBase, ICasControl, IContentPlayControl
{
  /// <summary>
  /// Backing value returned by ResumeOffset.
  /// </summary>
  protected uint ResumeOffsetValue;

  protected bool IsLoaded;

  /// <summary>
  /// Content entries keyed by a uint, created in the constructor, so the field is set whenever
  /// construction succeeds.
  /// </summary>
  protected Dictionary<uint, ContentInfo> Contents;

  protected uint ChapterStart = 0u;

  protected uint SeekTarget = 0u;

  protected uint LastPosition = 0u;

  protected int CurrentIndex;

  protected SystemException LastError = null;

  protected int MaxItems = 10;

  protected uint Duration = 0u;

  protected uint CurrentInTime = 0u;

  protected uint CurrentOutTime = 0u;

  protected uint PlayTime = 0u;

  protected bool IsCompleted = false;

  private bool stateFlag;

  private bool pendingFlag;

  /// <summary>
  /// Interval timeline; it starts null and ResetPlayPosition sets it back to null.
  /// </summary>
  protected IntervalList Intervals;

  /// <summary>
  /// Lower bound, paired with MaxSeekOffset, for a signed seek offset.
  /// </summary>
  public const int MinSeekOffset = -120;

  public const int MaxSeekOffset = 120;

  public const int RetryLimit = 8;

  public const int DefaultSeekStep = 20;

  public unsafe ContentPlayer(ArthurControl* control)
    : base(control)
  {
    // Stays false until every step has run, so the finally block can tell a failed build from a
    // good one.
    bool constructed = false;
    try
    {
      try
      {
        Contents = new Dictionary<uint, ContentInfo>();
      }
      catch (OutOfMemoryException ex)
      {
        // An allocation failure is logged and rethrown as InvalidOperationException, and the
        // finally block then sees constructed still false.
        Logger.Write("EXCEPTION with message '" + ex + "'", "ContentPlayer");
        throw new InvalidOperationException("Out of memory occurred while gcnew.");
      }
      this.Intervals = null;
      constructed = true;
    }
    finally
    {
      // The disposal runs only when construction failed; the caller never receives that object, so
      // the base must be released here.
      if (!constructed)
      {
        base.Dispose(true);
      }
    }
  }

  /// <summary>
  /// Reports the base class's disposed flag.
  /// </summary>
  public virtual bool IsDeleted => this.isDisposed;

  internal virtual uint ResumeOffset => this.ResumeOffsetValue;

  /// <summary>
  /// Finds the next chapter start (forward) or the previous one (backward) from position among
  /// enabled intervals, and fills playItem with the enabled run around the target. Example: with a
  /// chapter at 5000 and position 5600, 5000 &lt; 6600 and 5600 &lt; 6000, so the search proceeds
  /// as if it started exactly on that chapter. Returns false on a null list or when
  /// IncludeEnableIntervals finds no run.
  /// </summary>
  private bool SearchChapterInterval(IntervalList intervalList, uint position, [MarshalAs(UnmanagedType.U1)] bool forward, out uint resultPosition, out uint resultIndex, [Out] PlayItem playItem)
  {
    resultPosition = 0u;
    resultIndex = 0u;
    if (intervalList == null)
    {
      return false;
    }
    // Positions past the end are clamped to EndPosition.
    if (position > intervalList.EndPosition)
    {
      position = intervalList.EndPosition;
    }
    uint searchPosition = position;
    bool onChapter = false;
    uint chapterIndex = default(uint);
    if (0u < intervalList.Count)
    {
      chapterIndex = 0u;
      do
      {
        // A chapter start strictly within 1000 on either side snaps the search point onto it; if
        // several match, the last one in list order wins.
        if (intervalList[(int)chapterIndex].Chapter && intervalList[(int)chapterIndex].StartPosition < position + 1000u && position < intervalList[(int)chapterIndex].StartPosition + 1000u)
        {
          searchPosition = intervalList[(int)chapterIndex].StartPosition;
          onChapter = true;
        }
        chapterIndex++;
      }
      while (chapterIndex < intervalList.Count);
    }
    uint index = 0u;
    if (!this.SearchInterval(intervalList, searchPosition, out index))
    {
      return false;
    }
    if (forward)
    {
      // The last interval has no later chapter, so the target becomes the list's end.
      if (index == intervalList.Count - 1)
      {
        if (!this.IncludeEnableIntervals(intervalList, intervalList[(int)index].StartPosition, playItem))
        {
          return false;
        }
        resultIndex = index;
        resultPosition = intervalList.EndPosition;
        return true;
      }
      if (index >= intervalList.Count)
      {
        return false;
      }
      // Remembers the furthest enabled interval passed, used as the fallback when no later enabled
      // chapter exists.
      uint lastEnabled = index;
      uint next = index + 1;
      if (next < intervalList.Count)
      {
        do
        {
          if (intervalList[(int)next].Enabled)
          {
            lastEnabled = next;
            if (intervalList[(int)next].Chapter)
            {
              if (!this.IncludeEnableIntervals(intervalList, intervalList[(int)next].StartPosition, playItem))
              {
                return false;
              }
              resultIndex = next;
              resultPosition = intervalList[(int)next].StartPosition;
              return true;
            }
          }
          next++;
        }
        while (next < intervalList.Count);
      }
      if (!this.IncludeEnableIntervals(intervalList, intervalList[(int)lastEnabled].StartPosition, playItem))
      {
        return false;
      }
      resultIndex = lastEnabled;
      // The fallback lands at the end of that interval: the next interval's start, or EndPosition
      // if it is the last interval.
      if (lastEnabled == intervalList.Count - 1)
      {
        resultPosition = intervalList.EndPosition;
      }
      else
      {
        resultPosition = intervalList[(int)lastEnabled + 1].StartPosition;
      }
      return true;
    }
    // From the first interval, going back can only reach its start.
    if (index == 0)
    {
      if (!this.IncludeEnableIntervals(intervalList, intervalList[0].StartPosition, playItem))
      {
        return false;
      }
      resultIndex = index;
      resultPosition = intervalList[(int)index].StartPosition;
      return true;
    }
    // When snapped onto a chapter, step back one interval, so a backward jump leaves that chapter
    // instead of landing on it again.
    if (onChapter)
    {
      index--;
    }
    // Ends as the earliest enabled interval scanned, or as index itself if none of them is
    // enabled.
    int firstEnabled = (int)index;
    int previous = (int)index;
    if ((int)index >= 0)
    {
      do
      {
        if (intervalList[previous].Enabled)
        {
          firstEnabled = previous;
          if (intervalList[previous].Chapter)
          {
            if (!this.IncludeEnableIntervals(intervalList, intervalList[previous].StartPosition, playItem))
            {
              return false;
            }
            resultIndex = (uint)previous;
            resultPosition = intervalList[previous].StartPosition;
            return true;
          }
        }
        previous--;
      }
      while (previous >= 0);
    }
    if (!this.IncludeEnableIntervals(intervalList, intervalList[firstEnabled].StartPosition, playItem))
    {
      return false;
    }
    resultIndex = (uint)firstEnabled;
    resultPosition = intervalList[firstEnabled].StartPosition;
    return true;
  }

  /// <summary>
  /// Maps position to the index of the last interval whose StartPosition does not exceed it; 0 maps
  /// to index 0, and EndPosition or beyond maps to the last index. Example: with starts 0, 100,
  /// 200, 300 and position 250, the scan stops at 300 (index 3) and gives index 2. Returns false
  /// only for a null list.
  /// </summary>
  private bool SearchInterval(IntervalList intervalList, uint position, out uint index)
  {
    index = 0u;
    if (intervalList == null)
    {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchInterval" + " " + "intervalList is nullptr.", "ContentPlayer");
      return false;
    }
    if (position > intervalList.EndPosition)
    {
      position = intervalList.EndPosition;
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchInterval" + " " + string.Format("overwrite position ← {0}.", intervalList.EndPosition), "ContentPlayer");
    }
    if (position == 0)
    {
      index = 0u;
      return true;
    }
    if (position >= intervalList.EndPosition)
    {
      index = intervalList.Count - 1;
      return true;
    }
    uint current = 0u;
    if (0u < intervalList.Count)
    {
      current = 0u;
      do
      {
        if (position < intervalList[(int)current].StartPosition)
        {
          index = current - 1;
          return true;
        }
        current++;
      }
      while (current < intervalList.Count);
    }
    // No start exceeds position, so it lies in the last interval.
    index = intervalList.Count - 1;
    return true;
  }

  /// <summary>
  /// Resolves a seek target. A position inside an enabled interval is kept as is; otherwise a
  /// forward seek goes to the in time of the next enabled run, and a backward seek to the out time
  /// of the previous one. playItem receives the run that holds the result.
  /// </summary>
  private bool SearchSeekInterval(IntervalList intervalList, uint position, [MarshalAs(UnmanagedType.U1)] bool forward, out uint resultPosition, out uint resultIndex, [Out] PlayItem playItem)
  {
    resultPosition = 0u;
    resultIndex = 0u;
    if (intervalList == null)
    {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "intervalList is nullptr.", "ContentPlayer");
      return false;
    }
    if (position > intervalList.EndPosition)
    {
      position = intervalList.EndPosition;
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + string.Format("overwrite position ← {0}.", intervalList.EndPosition), "ContentPlayer");
    }
    uint index = 0u;
    if (!this.SearchInterval(intervalList, position, out index))
    {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "SearchInterval returned false.", "ContentPlayer");
      return false;
    }
    if (intervalList[(int)index].Enabled)
    {
      resultPosition = position;
      resultIndex = index;
      if (!this.IncludeEnableIntervals(intervalList, position, playItem))
      {
        Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "IncludeEnableIntervals returned false.", "ContentPlayer");
        return false;
      }
      return true;
    }
    if (forward)
    {
      uint next = index;
      if (next < intervalList.Count)
      {
        do
        {
          if (intervalList[(int)next].Enabled)
          {
            if (!this.IncludeEnableIntervals(intervalList, intervalList[(int)next].StartPosition, playItem))
            {
              Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "IncludeEnableIntervals returned false.", "ContentPlayer");
              return false;
            }
            resultIndex = next;
            // Uses InTime rather than the interval's own start, because IncludeEnableIntervals
            // widens the window to the start of the whole enabled run.
            resultPosition = playItem.InTime;
            return true;
          }
          next++;
        }
        while (next < intervalList.Count);
      }
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "Not found enable interval.", "ContentPlayer");
      return false;
    }
    int previous = (int)index;
    if ((int)index >= 0)
    {
      previous = (int)index;
      do
      {
        if (intervalList[previous].Enabled)
        {
          if (!this.IncludeEnableIntervals(intervalList, intervalList[previous].StartPosition, playItem))
          {
            Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "IncludeEnableIntervals returned false.", "ContentPlayer");
            return false;
          }
          resultIndex = (uint)previous;
          // A backward seek lands at the end of the earlier run rather than at its start.
          resultPosition = playItem.OutTime;
          return true;
        }
        previous--;
      }
      while (previous >= 0);
    }
    Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::SearchSeekInterval" + " " + "Not found enable interval.", "ContentPlayer");
    return false;
  }

  /// <summary>
  /// Groups consecutive enabled intervals into runs, each running from its first start to the start
  /// of the next disabled interval, or to EndPosition. Returns the first run that contains
  /// position, or else the run ending at EndPosition. Example: starts 0 and 100 enabled, 200
  /// disabled, 300 enabled, end 400; position 150 gives 0..200, and position 250 gives 300..400.
  /// InTime and OutTime are zeroed first, so both stay 0 on failure.
  /// </summary>
  private bool IncludeEnableIntervals(IntervalList intervalList, uint position, [Out] PlayItem playItem)
  {
    playItem.InTime = 0u;
    playItem.OutTime = 0u;
    if (intervalList == null)
    {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::IncludeEnableIntervals" + " " + "intervalList is nullptr.", "ContentPlayer");
      return false;
    }
    if (intervalList.Count == 0)
    {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::IncludeEnableIntervals" + " " + "intervalList count is zero.", "ContentPlayer");
      return false;
    }
    uint enabledIndex = 0u;
    while (enabledIndex < intervalList.Count && !intervalList[(int)enabledIndex].Enabled)
    {
      enabledIndex++;
    }
    if (enabledIndex >= intervalList.Count)
    {
      Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::IncludeEnableIntervals" + " " + "Not found enable interval.", "ContentPlayer");
      return false;
    }
    uint current = 0u;
    while (current < intervalList.Count)
    {
      if (intervalList[(int)current].Enabled)
      {
        uint inTime = intervalList[(int)current].StartPosition;
        while (current < intervalList.Count && intervalList[(int)current].Enabled)
        {
          current++;
        }
        uint outTime = intervalList.EndPosition;
        // A next start of 0 is not taken as an end, so the run then extends to EndPosition.
        if (current < intervalList.Count && intervalList[(int)current].StartPosition != 0)
        {
          outTime = intervalList[(int)current].StartPosition;
        }
        // A run that reaches EndPosition is accepted even when position falls outside it.
        if (inTime <= position && position < outTime || outTime == intervalList.EndPosition)
        {
          playItem.InTime = inTime;
          playItem.OutTime = outTime;
          return true;
        }
      }
      // Skips the disabled interval that stopped the run, since it cannot start a new run.
      current++;
    }
    Logger.Write("LOG " + "Ixtevik::DigitalTV::ContentPlayer::IncludeEnableIntervals" + " " + "Not found include interval.", "ContentPlayer");
    return false;
  }

  /// <summary>
  /// Starting from an enabled interval, crosses the disabled gap after it (forward) or before it
  /// (backward) and takes the first enabled interval beyond that gap. Forward returns that run's
  /// InTime, backward its OutTime. Fails if index is out of range or not enabled, or if no enabled
  /// interval lies past a gap.
  /// </summary>
  private bool SearchNextEnableInterval(IntervalList intervalList, uint index, [MarshalAs(UnmanagedType.U1)] bool forward, out uint resultPosition, out uint resultIndex, [Out] PlayItem playItem)
  {
    resultPosition = 0u;
    resultIndex = 0u;
    if (intervalList == null)
    {
      return false;
    }
    if (index >= intervalList.Count)
    {
      return false;
    }
    if (!intervalList[(int)index].Enabled)
    {
      return false;
    }
    if (forward)
    {
      uint next = index;
      if (index < intervalList.Count)
      {
        do
        {
          // Only a disabled interval starts the inner scan, so the rest of the starting run is
          // passed over.
          if (!intervalList[(int)next].Enabled && next < intervalList.Count)
          {
            do
            {
              if (intervalList[(int)next].Enabled)
              {
                if (!this.IncludeEnableIntervals(intervalList, intervalList[(int)next].StartPosition, playItem))
                {
                  return false;
                }
                resultIndex = next;
                resultPosition = playItem.InTime;
                return true;
              }
              next++;
            }
            while (next < intervalList.Count);
          }
          next++;
        }
        while (next < intervalList.Count);
      }
      return false;
    }
    int previous = (int)index;
    if ((int)index >= 0)
    {
      previous = (int)index;
      do
      {
        if (!intervalList[previous].Enabled && previous >= 0)
        {
          do
          {
            if (intervalList[previous].Enabled)
            {
              if (!this.IncludeEnableIntervals(intervalList, intervalList[previous].StartPosition, playItem))
              {
                return false;
              }
              resultIndex = (uint)previous;
              resultPosition = playItem.OutTime;
              return true;
            }
            previous--;
          }
          while (previous >= 0);
        }
        previous--;
      }
      while (previous >= 0);
    }
    return false;
  }

  /// <summary>
  /// Clears the current play window and drops the interval timeline.
  /// </summary>
  private void ResetPlayPosition()
  {
    this.CurrentInTime = 0u;
    this.CurrentOutTime = 0u;
    this.PlayTime = 0u;
    this.Intervals = null;
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      try
      {
        this.ReleaseResources();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else
    {
      base.Dispose(false);
    }
  }
}
