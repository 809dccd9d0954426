using System;
using System.IO;
using LitJson;

namespace DB
{
	/// <summary>
	/// Small JSON files holding saved game state.
	/// </summary>
	public static class DBJsonStorage
	{
		/// <summary>
		/// Reads a JSON file; a missing, empty or corrupt file gives null instead of throwing.
		/// </summary>
		public static JsonData LoadConfig(string path)
		{
			try
			{
				if (!File.Exists(path))
				{
					return null;
				}
				string text = File.ReadAllText(path);
				if (string.IsNullOrWhiteSpace(text))
				{
					return null;
				}
				return JsonMapper.ToObject(text);
			}
			catch (Exception ex)
			{
				GLConsole.Log("DBJsonStorage:LoadConfig:" + path + ": " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Writes the JSON file, creating its folder; the text goes to a temporary file first so a
		/// failed write never leaves half a file behind.
		/// </summary>
		public static void SaveConfig(string path, JsonData data)
		{
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir))
			{
				Directory.CreateDirectory(dir);
			}
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, data == null ? "{}" : data.ToJson());
			File.Move(tmp, path, true);
		}

		/// <summary>
		/// A field of a loaded JSON object as a number, or def when missing or not a number.
		/// </summary>
		internal static double GetNumber(JsonData obj, string key, double def)
		{
			if (obj == null || !obj.IsObject || !obj.ContainsKey(key))
			{
				return def;
			}
			JsonData v = obj[key];
			if (v == null) return def;
			if (v.IsDouble) return (double)v;
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (long)v;
			return def;
		}

		internal static string GetString(JsonData obj, string key, string def)
		{
			if (obj == null || !obj.IsObject || !obj.ContainsKey(key) || obj[key] == null || !obj[key].IsString)
			{
				return def;
			}
			return (string)obj[key];
		}

		internal static bool GetBool(JsonData obj, string key, bool def)
		{
			if (obj == null || !obj.IsObject || !obj.ContainsKey(key) || obj[key] == null || !obj[key].IsBoolean)
			{
				return def;
			}
			return (bool)obj[key];
		}
	}
}
