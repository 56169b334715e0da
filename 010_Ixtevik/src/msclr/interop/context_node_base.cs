/*
 * Base class for the marshaling helpers; _Needs_Context starts true.
 */
using System.Runtime;

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }
}
