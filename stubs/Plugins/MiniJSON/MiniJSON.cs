// Stand-in for the MiniJSON helper: wraps a dictionary so that its ToString is the JSON text
// (written through System.Text.Json, see JsonOrg.Json.Serialize).
using System.Collections.Generic;

namespace MiniJSON
{
    public class MiniJSON
    {
        private readonly Dictionary<string, object> data;

        public MiniJSON(Dictionary<string, object> data)
        {
            this.data = data;
        }

        public override string ToString()
        {
            return JsonOrg.Json.Serialize(data);
        }
    }
}
