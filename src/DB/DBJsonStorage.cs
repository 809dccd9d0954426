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
		/// Reads a JSON file; a missing or corrupt file gives null instead of throwing.
		/// </summary>
		public static JsonData LoadConfig(string path)
		{
			try
			{
				if (!File.Exists(path))
				{
					return null;
				}
				return JsonMapper.ToObject(File.ReadAllText(path));
			}
			catch (Exception ex)
			{
				GLConsole.Log("DBJsonStorage:LoadConfig:" + path + ": " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Writes the JSON file.
		/// </summary>
		public static void SaveConfig(string path, JsonData data)
		{
			File.WriteAllText(path, data.ToJson());
		}

		/// <summary>
		/// A field of a loaded JSON object as a number, or def when missing.
		/// </summary>
		internal static double GetNumber(JsonData obj, string key, double def)
		{
			if (obj == null || !obj.ContainsKey(key))
			{
				return def;
			}
			JsonData v = obj[key];
			if (v.IsDouble) return (double)v;
			return (int)v;
		}

		internal static string GetString(JsonData obj, string key, string def)
		{
			if (obj == null || !obj.ContainsKey(key))
			{
				return def;
			}
			return (string)obj[key];
		}

		internal static bool GetBool(JsonData obj, string key, bool def)
		{
			if (obj == null || !obj.ContainsKey(key))
			{
				return def;
			}
			return (bool)obj[key];
		}
	}
}
