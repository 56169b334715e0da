namespace Ixtevik.WebSocket.Data
{
    // One-value response bodies (resProgramThumbnail, resEpgPopup, resGetEpgMagnificationRatio, resSearchProgramCount).
    class PowerOnOff<T>
    {
        public T value { get; set; }

        public PowerOnOff(T value)
        {
            this.value = value;
        }
    }

    class i<T> : PowerOnOff<T> { public i(T value) : base(value) { } }
    class h<T> : PowerOnOff<T> { public h(T value) : base(value) { } }
    class f<T> : PowerOnOff<T> { public f(T value) : base(value) { } }
}
