// Stand-in for the SimpleJSON library: a read-only node over System.Text.Json, which does the parsing.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(JsonDocument.Parse(aJSON).RootElement);
    }

    public class JSONNode
    {
        readonly JsonElement _element;

        public JSONNode(JsonElement element) { _element = element; }

        /// <summary>A missing key gives an empty node, whose Value is "".</summary>
        public JSONNode this[string aKey] => new JSONNode(_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(aKey, out var v) ? v : default);

        public JSONNode this[int aIndex] => new JSONNode(_element[aIndex]);

        public string Value => _element.ValueKind switch
        {
            JsonValueKind.String => _element.GetString(),
            JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => _element.GetRawText(),
            _ => ""
        };

        public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;

        public JSONNode AsArray => this;

        /// <summary>
        /// An object counts 0 here, while in SimpleJSON an object's Count is its number of keys.
        /// </summary>
        public int Count => _element.ValueKind == JsonValueKind.Array ? _element.GetArrayLength() : 0;

        public static implicit operator string(JSONNode node) => node.Value;
    }
}
