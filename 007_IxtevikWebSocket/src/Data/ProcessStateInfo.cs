/*
 * Base for results that hold one ProcessState, which the constructor sets.
 */
namespace Ixtevik.WebSocket.Data
{
    public class ProcessStateInfo
    {
        public ProcessState state { get; set; }

        public ProcessStateInfo(ProcessState procState)
        {
            this.state = procState;
        }
    }
}
