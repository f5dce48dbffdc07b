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

        // Null when the text is not a JSON object.
        public static JSONObject Parse(string text)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(text))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return null;
                    }
                    JSONObject json = new JSONObject();
                    json.root = document.RootElement.Clone();
                    return json;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        // The string under key; an empty string when it is missing or not a string.
        public string GetString(string key)
        {
            JsonElement value;
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return string.Empty;
        }
    }
}
