// Stand-in for SimpleJSON: parses JSON text into nodes read by key, with their string value (through System.Text.Json).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Wrap(JsonNode.Parse(aJSON));
		}
	}

	public class JSONNode
	{
		private readonly JsonNode _node;

		private JSONNode(JsonNode node) { _node = node; }

		internal static JSONNode Wrap(JsonNode node) { return node == null ? null : new JSONNode(node); }

		/// <summary>The member of an object by name; null when absent.</summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JsonObject o = _node as JsonObject;
				JsonNode child;
				return o != null && o.TryGetPropertyValue(aKey, out child) ? Wrap(child) : null;
			}
		}

		/// <summary>A string as is; other values as their JSON text.</summary>
		public string Value
		{
			get
			{
				JsonValue v = _node as JsonValue;
				return v != null && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : _node.ToJsonString();
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}
	}
}
