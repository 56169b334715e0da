using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;

namespace Ixtevik.CognitiveModel
{
    public class DeviceName : Dictionary<string, string>
    {
        public DeviceName(string name)
        {
            Add("name", name);
        }
    }
}
