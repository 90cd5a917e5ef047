// Stand-in for the small JSON reader the crash-log code uses (JSON.Parse and JSONNode), handing on
// to System.Text.Json.
using System.Text.Json.Nodes;

public static class JSON
{
	public static JSONNode Parse(string text) { return new JSONNode(JsonNode.Parse(text)); }
}

public class JSONNode
{
	readonly JsonNode _node;

	internal JSONNode(JsonNode node) { _node = node; }

	public JSONNode this[string key]
	{
		// A key that is missing gives a JSONNode object around null, not null itself, so a test
		// such as node["x"] == null is false here; in SimpleJSON that comparison is true for a
		// missing key.
		get { return new JSONNode(_node is JsonObject ? _node[key] : null); }
		set { _node[key] = value == null ? null : value._node?.DeepClone(); }
	}

	public JSONNode this[int index] { get { return new JSONNode(_node is JsonArray && index < ((JsonArray)_node).Count ? _node[index] : null); } }

	public int Count { get { return _node is JsonArray ? ((JsonArray)_node).Count : _node is JsonObject ? ((JsonObject)_node).Count : 0; } }

	public string Value
	{
		get
		{
			if (_node == null) return null;
			JsonValue v = _node as JsonValue;
			return v != null && v.TryGetValue(out string s) ? s : _node.ToJsonString();
		}
	}

	public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }

	public static implicit operator JSONNode(string s) { return new JSONNode(s == null ? null : JsonValue.Create(s)); }

	public override string ToString() { return _node == null ? "null" : _node.ToJsonString(); }
}
