// Stand-in for the community script PreviewLabs.PlayerPrefs: saved values by key, kept in memory,
// written to one file under Application.persistentDataPath by Flush and read back on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		public const string FILE_NAME = "PlayerPrefs.txt";

		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, FILE_NAME); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		// Reads the file again (as at a new start of the program).
		public static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3)
				{
					continue;
				}
				string key = Unescape(part[0]);
				string v = part[2];
				switch (part[1])
				{
					case "i": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "l": values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
					case "f": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
					case "b": values[key] = v == "1"; break;
					default: values[key] = Unescape(v); break;
				}
			}
		}

		public static void Flush()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is long ? "l" : kv.Value is float ? "f" : kv.Value is bool ? "b" : "s";
				string v = kv.Value is bool ? ((bool)kv.Value ? "1" : "0") : kv.Value is string ? Escape((string)kv.Value) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(v).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void SetInt(string key, int v) { Values[key] = v; }
		public static void SetLong(string key, long v) { Values[key] = v; }
		public static void SetFloat(string key, float v) { Values[key] = v; }
		public static void SetBool(string key, bool v) { Values[key] = v; }
		public static void SetString(string key, string v) { Values[key] = v ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int default_value) { return Get(key, default_value); }
		public static long GetLong(string key) { return GetLong(key, 0L); }
		public static long GetLong(string key, long default_value) { return Get(key, default_value); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float default_value) { return Get(key, default_value); }
		public static bool GetBool(string key) { return GetBool(key, false); }
		public static bool GetBool(string key, bool default_value) { return Get(key, default_value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string default_value) { return Get(key, default_value); }

		static T Get<T>(string key, T default_value)
		{
			object v;
			if (Values.TryGetValue(key, out v) && v is T)
			{
				return (T)v;
			}
			return default_value;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}
}
