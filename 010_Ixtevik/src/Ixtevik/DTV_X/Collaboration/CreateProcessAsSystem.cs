/*
 * Declares an empty public class whose only member is a parameterless constructor.
 */
namespace Ixtevik.DTV_X.Collaboration
{
    public class CreateProcessAsSystem
    {
        public CreateProcessAsSystem()
        {
        }
    }
}
