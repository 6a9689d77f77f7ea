// Stand-in for Easy Save 2 (ES2): a path "file?tag=T&encrypt=true&password=P" keeps tag T in the file under
// Application.persistentDataPath, all of a file's tags in one JSON object (values as JSON via System.Text.Json),
// so they survive a restart. Encryption is ignored: files are stored plain. A path without a tag names the file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T data, string path)
	{
		string file, tag; Parse(path, out file, out tag);
		JsonObject tags = Read(file) ?? new JsonObject();
		tags[tag ?? ""] = JsonSerializer.SerializeToNode(data);
		File.WriteAllText(file, tags.ToJsonString());
	}

	public static T Load<T>(string path) { return Node(path).Deserialize<T>(); }
	public static List<T> LoadList<T>(string path) { return Node(path).Deserialize<List<T>>(); }
	public static Dictionary<K, V> LoadDictionary<K, V>(string path) { return Node(path).Deserialize<Dictionary<K, V>>(); }

	public static bool Exists(string path)
	{
		string file, tag; Parse(path, out file, out tag);
		if (tag == null) return File.Exists(file);
		JsonObject tags = Read(file);
		return tags != null && tags.ContainsKey(tag);
	}

	static JsonNode Node(string path)
	{
		string file, tag; Parse(path, out file, out tag);
		JsonObject tags = Read(file);
		if (tags == null || !tags.ContainsKey(tag ?? "")) throw new IOException("ES2: no data saved at " + path);
		return tags[tag ?? ""];
	}

	static JsonObject Read(string file) { return File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : null; }

	static void Parse(string path, out string file, out string tag)
	{
		string[] parts = path.Split(new[] { '?' }, 2);
		file = Path.Combine(Application.persistentDataPath, parts[0]);
		tag = parts.Length < 2 ? null : parts[1].Split('&').Where(p => p.StartsWith("tag=")).Select(p => p.Substring(4)).FirstOrDefault();
	}
}
