// Stand-in for Boomlagoon's JSONObject: the members the game calls, handed on to System.Text.Json.
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON {
	/// <summary>
	/// Malformed or empty text throws here, where Boomlagoon logs and returns null.
	/// </summary>
	public class JSONObject {
		private readonly JsonObject values;

		public JSONObject () : this(new JsonObject()) {}

		private JSONObject (JsonObject values) { this.values = values; }

		public void Add (string key, string value) { values[key] = value; }

		public string GetString (string key) {
			JsonNode node = values[key];
			return node == null ? null : node.GetValue<string>();
		}

		public static JSONObject Parse (string jsonString) {
			JsonObject parsed = JsonNode.Parse(jsonString) as JsonObject;
			return parsed == null ? null : new JSONObject(parsed);
		}

		public override string ToString () { return values.ToJsonString(); }
	}
}
