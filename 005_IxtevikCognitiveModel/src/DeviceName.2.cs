using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;

namespace Ixtevik.CognitiveModel
{
    public partial class DeviceName : Dictionary<string, string>
    {
    }
}
