/*
 * Answers queries about the current output (source audio channel, output rectangle, overscan, wide
 * mode, source video geometry, subtitle and text-super captions, program info) and keeps a keyed
 * set of 32bpp ARGB bitmaps placed on the video output. Each public method follows the same
 * pattern: log ENTER, reject a disposed instance, and in most cases also reject restriction mode
 * and a missing OutputParameter, then log and rethrow any exception and log LEAVE in a finally.
 * Embedded bitmaps are stored as clones with coordinates relative to the output rectangle, and
 * every change is followed by RedrawEmbeddedBitmap, whose failure becomes an
 * InvalidOperationException. Disposal runs either managed or native cleanup, and the base disposal
 * follows even when that cleanup throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

internal partial class OutputControl : DeviceEntry, IOutputControl
{
	protected uint VideoFlags;

	protected bool HasOutput = false;

	/// <summary>
	/// When null, the audio, position, overscan, wide-mode and source-video getters throw "Invalid
	/// status."; CurrentOutputParameter returns it unchanged, null included.
	/// </summary>
	protected OutputParameter OutputParameter = null;

	protected bool HasCaption = false;

	/// <summary>
	/// GetSubtitle returns a CaptionParameter constructed from this one rather than this instance,
	/// and throws while it is null.
	/// </summary>
	protected CaptionParameter SubtitleParameter = null;

	protected uint[] SubtitleIndexes = null;

	protected bool[] SubtitleFlags = null;

	protected int SubtitleCount;

	/// <summary>
	/// GetTextSuper treats this field the way GetSubtitle treats SubtitleParameter.
	/// </summary>
	protected CaptionParameter TextSuperParameter = null;

	protected uint[] TextSuperIndexes = null;

	protected bool[] TextSuperFlags = null;

	protected int TextSuperCount;

	protected ChannelInfo CurrentChannel = null;

	protected ProgramInfo[] ProgramInfos = null;

	/// <summary>
	/// Held as a boxed ValueType so that null can mean no rectangle yet; GetVideoOutputPosition
	/// throws on null and otherwise unboxes it to Rectangle.
	/// </summary>
	protected ValueType VideoOutputRectangle;

	protected int OverScan;

	protected VideoWideMode WideMode;

	protected AspectRatio SourceAspectRatio;

	/// <summary>
	/// If either SourceWidth or SourceHeight is zero, the source geometry counts as unknown and
	/// GetSourceVideoInfo throws.
	/// </summary>
	protected uint SourceWidth = 0u;

	protected uint SourceHeight = 0u;

	/// <summary>
	/// SetEmbeddedBitmap and UnsetEmbeddedBitmap both refuse to work while this is null.
	/// </summary>
	protected unsafe NativeBuffer* NativeHandle = null;

	protected bool IsPreviewEnabled;

	protected bool IsExclusive = false;

	protected const uint DefaultIndex = 1u;

	/// <summary>
	/// Unknown means no channel has been reported, and GetSourceAudioInfo throws in that case
	/// instead of returning Unknown.
	/// </summary>
	protected AudioChannel SourceAudioChannel = AudioChannel.Unknown;

	protected bool HasVideo = false;

	protected bool HasAudio = false;

	protected bool HasData = false;

	/// <summary>
	/// Maps a bitmap index to its parameter. The Bitmap inside each value is a clone owned by this
	/// map and is disposed when replaced or unset. While the map is null, both bitmap operations
	/// throw "Invalid status."
	/// </summary>
	protected Dictionary<uint, BitmapParameter> EmbeddedBitmaps;

	protected const uint MaxWidth = 960u;

	protected const uint MaxHeight = 540u;

	protected bool IsRestricted = false;

	protected bool IsTransitioning = false;

	/// <summary>
	/// When true, every public method except GetProgramInfo and IsEnabled throws "Not supported by
	/// restriction mode." right after the disposal check.
	/// </summary>
	protected bool IsRestrictionMode;

	private object objectSlot1 = null;

	private object objectSlot2 = null;

	private object objectSlot3 = null;

	private bool enabled = false;

	public OutputParameter CurrentOutputParameter => OutputParameter;

	/// <summary>
	/// MarshalAs U1 marshals the bool as a single byte; the accessors do no disposal or state
	/// checks.
	/// </summary>
	public unsafe bool IsEnabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return enabled;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			enabled = value;
		}
	}

	/// <summary>
	/// The checks run in a fixed order: disposed, restriction mode, OutputParameter, a known
	/// channel, then HasAudio. The first one that fails decides the logged message. Every failure
	/// throws, so the out value is assigned only on success.
	/// </summary>
	public virtual void GetSourceAudioInfo(out AudioChannel channel)
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo", "IOutputControl");
		// The inner catch logs the full exception text and rethrows with throw; so the stack trace
		// is kept, and the outer finally logs LEAVE on both the success and the failure path.
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (OutputParameter == null)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo" + " " + "invalid status", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				if (SourceAudioChannel == AudioChannel.Unknown)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo" + " " + "invalid geometry", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				if (!HasAudio)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo" + " " + "no audio", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				channel = SourceAudioChannel;
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetSourceAudioInfo", "IOutputControl");
		}
	}

	/// <summary>
	/// SetEmbeddedBitmap calls this too, so its checks also gate bitmap placement.
	/// </summary>
	public virtual Rectangle GetVideoOutputPosition()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetVideoOutputPosition", "IOutputControl");
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoOutputPosition" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoOutputPosition" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (OutputParameter == null)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoOutputPosition" + " " + "invalid status", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				// Reads the boxed field once, so the null test and the unboxing act on the same
				// value.
				ValueType valueType = VideoOutputRectangle;
				if (valueType == null)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoOutputPosition" + " " + "invalid rectangle", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				// Unboxing needs the field to hold a Rectangle; a boxed value of any other type
				// would throw InvalidCastException.
				return (Rectangle)valueType;
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetVideoOutputPosition", "IOutputControl");
		}
	}

	/// <summary>
	/// Returns the stored value as is, with no range check.
	/// </summary>
	public virtual int GetOverScan()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetOverScan", "IOutputControl");
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetOverScan" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetOverScan" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (OutputParameter == null)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetOverScan" + " " + "invalid status", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				return OverScan;
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetOverScan", "IOutputControl");
		}
	}

	public virtual VideoWideMode GetVideoWideMode()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetVideoWideMode", "IOutputControl");
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoWideMode" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoWideMode" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (OutputParameter == null)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetVideoWideMode" + " " + "invalid status", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				return WideMode;
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetVideoWideMode", "IOutputControl");
		}
	}

	/// <summary>
	/// Both dimensions must be non-zero and HasVideo must be true. For example, 1920x0 is logged as
	/// invalid geometry, and 1920x1080 with HasVideo false is logged as no video; both throw.
	/// </summary>
	public virtual void GetSourceVideoInfo(out AspectRatio ratio, out uint sourceWidth, out uint sourceHeight)
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo", "IOutputControl");
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (OutputParameter == null)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo" + " " + "invalid status", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				// The geometry test comes before the HasVideo test, so a zero dimension is
				// reported as invalid geometry even when there is no video.
				if (SourceWidth != 0 && SourceHeight != 0)
				{
					if (!HasVideo)
					{
						Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo" + " " + "no video", "IOutputControl");
						throw new InvalidOperationException("Invalid status.");
					}
					ratio = SourceAspectRatio;
					sourceWidth = SourceWidth;
					sourceHeight = SourceHeight;
					return;
				}
				Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo" + " " + "invalid geometry", "IOutputControl");
				throw new InvalidOperationException("Invalid status.");
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetSourceVideoInfo", "IOutputControl");
		}
	}

	/// <summary>
	/// Validates the state and the argument, stores a clone of the bitmap under its index with
	/// coordinates relative to the output rectangle, then redraws every embedded bitmap.
	/// </summary>
	public virtual unsafe void SetEmbeddedBitmap(BitmapParameter parameter)
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap", "IOutputControl");
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				// Bitmap changes are refused while IsUnderExclusiveModeTransition reports true.
				if (IsUnderExclusiveModeTransition())
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "Under exclusive mode transition.", "IOutputControl");
					throw new InvalidOperationException("Under exclusive mode transition.");
				}
				// The null check comes after the state checks, so on a disposed instance a null
				// argument still gets the disposal error.
				if (parameter == null)
				{
					throw new ArgumentNullException("parameter");
				}
				// Only Format32bppArgb is accepted; a 24bpp RGB bitmap, for example, throws
				// ArgumentException.
				if (parameter.EmbeddedBitmap.PixelFormat != PixelFormat.Format32bppArgb)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "invalid pixel format", "IOutputControl");
					throw new ArgumentException("Invalid Pixel Format", "parameter.EmbeddedBitmap");
				}
				if (NativeHandle != null && EmbeddedBitmaps != null)
				{
					// This nested call logs its own ENTER and LEAVE, and it throws when
					// OutputParameter or VideoOutputRectangle is missing.
					Rectangle videoOutputPosition = GetVideoOutputPosition();
					// Rectangle.IsEmpty is true only when all four values are zero, so the width
					// and height checks are needed to reject a zero-size rectangle at a non-zero
					// position.
					if (!videoOutputPosition.IsEmpty && videoOutputPosition.Width != 0 && videoOutputPosition.Height != 0)
					{
						Rectangle rectangle = parameter.Rectangle;
						// The whole target rectangle must lie inside the output rectangle, in the
						// same coordinate space, and an all-zero target is rejected.
						if (rectangle.IsEmpty || !videoOutputPosition.Contains(parameter.Rectangle))
						{
							throw new ArgumentOutOfRangeException("parameter.Rectangle");
						}
						// The map stores and later disposes its own clone, while the caller keeps
						// and disposes the bitmap it passed in.
						Bitmap bitmap = (Bitmap)parameter.EmbeddedBitmap.Clone();
						BitmapParameter bitmapParameter = new BitmapParameter(parameter.Index, bitmap);
						bitmapParameter.Rectangle = parameter.Rectangle;
						Rectangle target = bitmapParameter.Rectangle;
						float height = target.Height;
						float width = target.Width;
						float y = target.Y;
						float x = target.X;
						// Each coordinate is divided by the output size. For example, with output
						// (0,0,960,540) and target (96,54,480,270), the result is
						// (0.1,0.1,0.5,0.5).
						bitmapParameter.RelativeCoordinate = new RectangleF(x / (float)videoOutputPosition.Width, y / (float)videoOutputPosition.Height, width / (float)videoOutputPosition.Width, height / (float)videoOutputPosition.Height);
						// A duplicate index replaces the earlier entry, and the earlier clone is
						// disposed first so it is released before the reference is overwritten.
						if (EmbeddedBitmaps.ContainsKey(bitmapParameter.Index))
						{
							EmbeddedBitmaps[bitmapParameter.Index].EmbeddedBitmap.Dispose();
							EmbeddedBitmaps[bitmapParameter.Index] = bitmapParameter;
						}
						else
						{
							EmbeddedBitmaps.Add(bitmapParameter.Index, bitmapParameter);
						}
						// The map already holds the new entry when a failed redraw throws here.
						if (!RedrawEmbeddedBitmap())
						{
							Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "RedrawEmbeddedBitmap failed", "IOutputControl");
							throw new InvalidOperationException("Error occurred while internal method.");
						}
						return;
					}
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "Video output position is Empty.", "IOutputControl");
					throw new InvalidOperationException("Invalid status.");
				}
				Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap" + " " + "invalid status", "IOutputControl");
				throw new InvalidOperationException("Invalid status.");
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::SetEmbeddedBitmap", "IOutputControl");
		}
	}

	/// <summary>
	/// An index of 0 removes and disposes every bitmap. Any other index must already be present, or
	/// ArgumentOutOfRangeException is thrown. The remaining set is redrawn in both cases.
	/// </summary>
	public virtual unsafe void UnsetEmbeddedBitmap(uint index)
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap", "IOutputControl");
		try
		{
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (IsUnderExclusiveModeTransition())
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap" + " " + "Under exclusive mode transition.", "IOutputControl");
					throw new InvalidOperationException("Under exclusive mode transition.");
				}
				Dictionary<uint, BitmapParameter> dictionary = EmbeddedBitmaps;
				if (dictionary != null && NativeHandle != null)
				{
					if (index == 0)
					{
						// Bitmaps are disposed during enumeration and the map is cleared only
						// afterwards, because changing a Dictionary inside its own foreach would
						// throw.
						foreach (KeyValuePair<uint, BitmapParameter> item in dictionary)
						{
							if (item.Value.EmbeddedBitmap == null)
							{
								continue;
							}
							Bitmap embeddedBitmap = item.Value.EmbeddedBitmap;
							if (embeddedBitmap != null)
							{
								embeddedBitmap.Dispose();
							}
						}
						EmbeddedBitmaps.Clear();
					}
					else
					{
						// An index that is absent throws before anything is disposed or redrawn.
						if (!dictionary.ContainsKey(index))
						{
							throw new ArgumentOutOfRangeException("index");
						}
						BitmapParameter bitmapParameter = EmbeddedBitmaps[index];
						if (bitmapParameter != null && bitmapParameter.EmbeddedBitmap != null)
						{
							Bitmap embeddedBitmap = bitmapParameter.EmbeddedBitmap;
							if (embeddedBitmap != null)
							{
								embeddedBitmap.Dispose();
							}
						}
						// Remove returns false only if the key is gone, which cannot happen right
						// after the ContainsKey check unless the map changes in between.
						if (!EmbeddedBitmaps.Remove(index))
						{
							Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap" + " " + "Can't Remove", "IOutputControl");
							throw new InvalidOperationException("Error occurred while internal method.");
						}
					}
					// Runs after either removal path, so the output reflects the emptied or
					// reduced set.
					if (!RedrawEmbeddedBitmap())
					{
						Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap" + " " + "RedrawEmbeddedBitmap failed", "IOutputControl");
						throw new InvalidOperationException("Error occurred while internal method.");
					}
					return;
				}
				// This failure is not logged as a LOG line, only by the catch below.
				throw new InvalidOperationException("Invalid status.");
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::UnsetEmbeddedBitmap", "IOutputControl");
		}
	}

	/// <summary>
	/// Unlike the geometry getters, this needs no OutputParameter, only a stored subtitle.
	/// </summary>
	public virtual CaptionParameter GetSubtitle()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetSubtitle", "IOutputControl");
		try
		{
			CaptionParameter captionParameter;
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSubtitle" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetSubtitle" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (SubtitleParameter == null)
				{
					throw new InvalidOperationException("Invalid status.");
				}
				captionParameter = new CaptionParameter(SubtitleParameter);
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
			return captionParameter;
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetSubtitle", "IOutputControl");
		}
	}

	public virtual CaptionParameter GetTextSuper()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetTextSuper", "IOutputControl");
		try
		{
			CaptionParameter captionParameter;
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetTextSuper" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (IsRestrictionMode)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetTextSuper" + " " + "Disable Preview Mode.", "IOutputControl");
					throw new InvalidOperationException("Not supported by restriction mode.");
				}
				if (TextSuperParameter == null)
				{
					throw new InvalidOperationException("Invalid status.");
				}
				captionParameter = new CaptionParameter(TextSuperParameter);
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
			return captionParameter;
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetTextSuper", "IOutputControl");
		}
	}

	/// <summary>
	/// Needs no OutputParameter and ignores restriction mode. At least two entries are required, so
	/// a null, empty or one-element array throws "Cannot get EIT."
	/// </summary>
	public virtual ProgramInfo[] GetProgramInfo()
	{
		Logger.Write("ENTER Ixtevik::DigitalTV::OutputControl::GetProgramInfo", "IOutputControl");
		try
		{
			ProgramInfo[] array;
			try
			{
				if (IsDisposed)
				{
					Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::GetProgramInfo" + " " + "Already disposed.", "IOutputControl");
					throw new InvalidOperationException("Error occurred while internal method.");
				}
				if (ProgramInfos == null || ProgramInfos.Length < 2)
				{
					throw new InvalidOperationException("Cannot get EIT.");
				}
				try
				{
					// Array.Clone makes a shallow copy: the caller gets a new array that refers to
					// the same ProgramInfo objects.
					array = (ProgramInfo[])ProgramInfos.Clone();
				}
				catch (OutOfMemoryException)
				{
					// An out-of-memory failure during the copy is turned into
					// InvalidOperationException, which the outer catch logs like any other
					// failure.
					throw new InvalidOperationException("Out of memory occurred while gcnew.");
				}
			}
			catch (Exception ex)
			{
				Logger.Write("EXCEPTION with message '" + ex.ToString() + "'", "IOutputControl");
				throw;
			}
			return array;
		}
		finally
		{
			Logger.Write("LEAVE Ixtevik::DigitalTV::OutputControl::GetProgramInfo", "IOutputControl");
		}
	}

	/// <summary>
	/// After this runs, GetProgramInfo throws "Cannot get EIT." until ProgramInfos again holds two
	/// or more entries.
	/// </summary>
	private void ClearCurrentInformation()
	{
		Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::ClearCurrentInformation" + " " + "enter", "OutputControl");
		CurrentChannel = null;
		ProgramInfos = null;
		Logger.Write("LOG Ixtevik::DigitalTV::OutputControl::ClearCurrentInformation" + " " + "leave", "OutputControl");
	}

	/// <summary>
	/// On .NET Framework this attribute lets the method's exception handling observe
	/// corrupted-state exceptions.
	/// </summary>
	[HandleProcessCorruptedStateExceptions]
	protected override void DisposeEntry([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// When disposing is true, only managed cleanup runs here; the return inside try still runs
		// the finally, so base.DisposeEntry(true) runs even if DisposeManaged throws.
		if (disposing)
		{
			try
			{
				DisposeManaged();
				return;
			}
			finally
			{
				base.DisposeEntry(true);
			}
		}
		// When disposing is false, only native cleanup runs, followed in the same way by
		// base.DisposeEntry(false).
		try
		{
			DisposeNative();
		}
		finally
		{
			base.DisposeEntry(false);
		}
	}
}
