/*
 * Extends ProcessStateInfo with the objectId of the content whose process state it reports.
 */
namespace Ixtevik.WebSocket.Data
{
    public class EditorStateInfo : ProcessStateInfo
    {
        public uint objectId { get; set; }

        public EditorStateInfo(ProcessState procState, uint contentId)
            : base(procState)
        {
            this.objectId = contentId;
        }
    }
}
