// Stand-in for Boomlagoon's JSON parser (Boomlagoon.JSON): hands on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        JsonElement root;

        public JSONObject()
        {
        }

        public static JSONObject Parse(string text)
        {
            JSONObject json = new JSONObject();
            // Malformed text throws here; Boomlagoon's Parse returns null instead.
            json.root = JsonDocument.Parse(text).RootElement;
            return json;
        }

        public string GetString(string key)
        {
            return root.GetProperty(key).GetString();
        }
    }
}
