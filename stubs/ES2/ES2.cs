// Stand-in for Easy Save 2: values saved by "file?tag=name" identifiers in JSON files under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Values are kept as JSON, in one object per file keyed by tag, whereas Easy Save 2 itself writes
/// its data in its own binary format.
/// </summary>
public static class ES2 {
	public static void Save<T> (T value, string identifier) {
		string file, tag;
		split(identifier, out file, out tag);
		JsonObject data = read(file) ?? new JsonObject();
		data[tag] = JsonSerializer.SerializeToNode(value);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(file, data.ToJsonString());
	}

	public static T Load<T> (string identifier) {
		string file, tag;
		split(identifier, out file, out tag);
		JsonObject data = read(file);
		if (data == null || !data.ContainsKey(tag)) throw new FileNotFoundException("No data saved as " + identifier);
		return data[tag].Deserialize<T>();
	}

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue> (string identifier) {
		return Load<Dictionary<TKey, TValue>>(identifier);
	}

	public static bool Exists (string identifier) {
		string file, tag;
		split(identifier, out file, out tag);
		JsonObject data = read(file);
		return data != null && data.ContainsKey(tag);
	}

	private static void split (string identifier, out string file, out string tag) {
		int at = identifier.IndexOf("?tag=");
		file = Path.Combine(Application.persistentDataPath, at < 0 ? identifier : identifier.Substring(0, at));
		tag = at < 0 ? string.Empty : identifier.Substring(at + 5);
	}

	private static JsonObject read (string file) {
		return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null;
	}
}
