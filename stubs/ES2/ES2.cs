// Stands in for Easy Save 2's ES2 class: values under "file?tag=name" kept in plain text files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// A file holds one "tag&lt;TAB&gt;type&lt;TAB&gt;value" line per tag. Saving a tag rewrites that line
/// only; deleting the file drops every tag in it.
/// </summary>
public class ES2
{
	const string TagMark = "?tag=";

	public static bool Exists(string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		if (!File.Exists(PathOf(file))) return false;
		return tag == null || Read(file).ContainsKey(tag);
	}

	public static void Save<T>(T param, string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		Dictionary<string, string> entries = Read(file);
		entries[tag ?? ""] = typeof(T).Name + "\t" + Format(param);
		Write(file, entries);
	}

	/// <summary>
	/// A tag that is not there logs an error and gives default(T).
	/// </summary>
	public static T Load<T>(string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		string entry;
		if (!Read(file).TryGetValue(tag ?? "", out entry))
		{
			Debug.LogError("[ES2::Load] nothing saved at " + identifier);
			return default(T);
		}
		return (T)Parse(typeof(T), entry.Substring(entry.IndexOf('\t') + 1));
	}

	public static void Delete(string identifier)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		if (tag == null)
		{
			File.Delete(PathOf(file));
			return;
		}
		Dictionary<string, string> entries = Read(file);
		if (entries.Remove(tag)) Write(file, entries);
	}

	static void Split(string identifier, out string file, out string tag)
	{
		int at = identifier.IndexOf(TagMark, StringComparison.Ordinal);
		file = at < 0 ? identifier : identifier.Substring(0, at);
		tag = at < 0 ? null : identifier.Substring(at + TagMark.Length);
	}

	static string PathOf(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	static Dictionary<string, string> Read(string file)
	{
		var entries = new Dictionary<string, string>();
		if (!File.Exists(PathOf(file))) return entries;
		foreach (string line in File.ReadAllLines(PathOf(file)))
		{
			int tab = line.IndexOf('\t');
			if (tab > 0) entries[line.Substring(0, tab)] = line.Substring(tab + 1);
		}
		return entries;
	}

	static void Write(string file, Dictionary<string, string> entries)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		var lines = new List<string>();
		foreach (KeyValuePair<string, string> entry in entries) lines.Add(entry.Key + "\t" + entry.Value);
		File.WriteAllLines(PathOf(file), lines);
	}

	static string Format(object value)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		Transform t = value as Transform;
		if (t != null)
		{
			Vector3 p = t.position, s = t.localScale;
			Quaternion r = t.rotation;
			return string.Join(" ", Array.ConvertAll(new[] { p.x, p.y, p.z, r.x, r.y, r.z, r.w, s.x, s.y, s.z }, f => f.ToString(c)));
		}
		if (value is IFormattable) return ((IFormattable)value).ToString(null, c);
		return value == null ? "" : value.ToString().Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	/// <summary>
	/// A Transform comes back on an object of its own, outside the scene, holding the saved position,
	/// rotation and scale.
	/// </summary>
	static object Parse(Type type, string value)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		if (type == typeof(Transform))
		{
			if (value == "") return null;
			float[] f = Array.ConvertAll(value.Split(' '), v => float.Parse(v, c));
			GameObject go = new GameObject("ES2 Transform");
			Engine.MarkPrefab(go);
			go.transform.position = new Vector3(f[0], f[1], f[2]);
			go.transform.rotation = new Quaternion(f[3], f[4], f[5], f[6]);
			go.transform.localScale = new Vector3(f[7], f[8], f[9]);
			return go.transform;
		}
		if (type == typeof(string))
		{
			var b = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				char ch = value[i];
				if (ch == '\\' && i + 1 < value.Length)
				{
					ch = value[++i];
					ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch;
				}
				b.Append(ch);
			}
			return b.ToString();
		}
		return Convert.ChangeType(value, type, c);
	}
}
