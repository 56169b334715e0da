/*
 * Control for writing to a disc drive. The two-argument drive selection passes false to the
 * three-argument form, and disposal runs ReleaseResources before ControlBase disposal.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV.Type;

internal partial class DiscWriter : ControlBase, Ixtevik.DigitalTV.IWritingControl
{
  private uint selectedDrive;

  private const uint MaxDriveCode = 245u;

  public unsafe DiscWriter(ArthurControl* control)
    : base(control)
  {
  }

  private void ReleaseResources()
  {
  }

  public virtual DriveStatus SelectDrive(MediumFormatType formatType, uint driveNumber)
  {
    // Forwards to the three-argument overload with false as the third argument.
    return this.SelectDrive(formatType, driveNumber, false);
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      try
      {
        // ReleaseResources has an empty body, so this step only leads into ControlBase disposal.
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
