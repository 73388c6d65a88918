// Stand-in for the MiniJSON plugin, on System.Text.Json: objects become Dictionary<string, object>,
// arrays List<object>, integers long, other numbers double; bad JSON gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                    return convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        dict[property.Name] = convert(property.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(convert(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    // A number with an exponent, or an integer too large for a long, becomes a
                    // double here, whereas MiniJSON's own parser reads every number without a dot
                    // as a long.
                    if (element.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out integer))
                        return integer;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
