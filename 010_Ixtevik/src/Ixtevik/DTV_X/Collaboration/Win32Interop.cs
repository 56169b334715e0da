/*
 * Declares an empty public class holding only a parameterless constructor.
 */
namespace Ixtevik.DTV_X.Collaboration
{
    public class Win32Interop
    {
        public Win32Interop()
        {
        }
    }
}
