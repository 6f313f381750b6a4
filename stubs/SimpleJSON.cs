// Stand-in for SimpleJSON, a JSON reader that no registry serves: JSON.Parse, a node's [string] and [int]
// indexers and Value, with the parsing handed to System.Text.Json. A missing key or index gives a node whose Value is "".
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return new JSONNode(JsonNode.Parse(text));
        }
    }

    public class JSONNode
    {
        readonly JsonNode node;

        internal JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[string key] => new JSONNode(node is JsonObject o ? o[key] : null);

        public JSONNode this[int index] => new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null);

        public string Value => node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : "";
    }
}
