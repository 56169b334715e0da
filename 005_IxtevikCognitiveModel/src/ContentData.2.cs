using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtevik.CognitiveModel
{
    public partial class ContentData
    {
    }
}
