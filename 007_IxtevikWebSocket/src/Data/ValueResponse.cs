namespace Ixtevik.WebSocket.Data
{
    // One-value response bodies (resProgramThumbnail, resEpgPopup, resGetEpgMagnificationRatio, resSearchProgramCount).
    class ValueResponse<T>
    {
        public T value { get; set; }

        public ValueResponse(T value)
        {
            this.value = value;
        }
    }
}
