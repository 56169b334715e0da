/*
 * Lists window display states, with unknown as the default zero value.
 */
namespace Ixtevik.CognitiveModel
{
    public enum WindowState
    {
        unknown,
        normal,
        maximized,
        minimized
    }
}
