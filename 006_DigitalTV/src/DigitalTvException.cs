/*
 * Defines a serializable exception carrying a message and an optional inner exception; the
 * protected constructor serves deserialization.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal class DigitalTvException : System.Exception
{
    protected DigitalTvException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public DigitalTvException(string message, System.Exception inner)
        : base(message, inner)
    {
    }
    public DigitalTvException(string message)
        : base(message)
    {
    }
}
