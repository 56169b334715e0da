/// <summary>
/// Names three int values: Idle 0, Running 1 and Stopped 2.
/// </summary>
internal enum ScanCommand : int
{
    Idle = 0,
    Running = 1,
    Stopped = 2,
}
