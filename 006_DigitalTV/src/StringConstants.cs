/// <summary>
/// Holds two shared text values: an empty string and a null reference.
/// </summary>
internal struct StringConstants
{
    public static string EmptyText = Empty.Value;
    public static string NullText = null;
    public struct Empty
    {
        public static readonly string Value = "";
    }
}
