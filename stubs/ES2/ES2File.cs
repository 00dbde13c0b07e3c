// Stand-in of Easy Save 2: where save files live and how they are kept, a JSON object of tag -> value.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace ES2Internal
{
	internal static class ES2File
	{
		static readonly JsonSerializerOptions format = new JsonSerializerOptions { WriteIndented = true };

		/// <summary>
		/// Splits "name?tag=X" into the file's full path (a relative name is under
		/// Application.persistentDataPath) and the tag, null when none is given.
		/// </summary>
		public static void Split(string path, out string file, out string tag)
		{
			tag = null;
			int query = path.IndexOf('?');
			if (query >= 0)
			{
				foreach (string parameter in path.Substring(query + 1).Split('&'))
				{
					int equals = parameter.IndexOf('=');
					if (equals > 0 && string.Equals(parameter.Substring(0, equals).Trim(), "tag", StringComparison.OrdinalIgnoreCase))
					{
						tag = parameter.Substring(equals + 1);
					}
				}
				path = path.Substring(0, query);
			}
			file = Path.Combine(Application.persistentDataPath, path);
		}

		public static JsonObject Load(string file)
		{
			string text = File.ReadAllText(file);
			if (string.IsNullOrWhiteSpace(text))
			{
				return new JsonObject();
			}
			JsonObject data = JsonNode.Parse(text) as JsonObject;
			if (data == null)
			{
				throw new InvalidDataException("ES2: " + file + " is not a JSON object of tags");
			}
			return data;
		}

		/// <summary>Writes a temporary file first, so a save cut short leaves the old file whole.</summary>
		public static void Save(string file, JsonObject data)
		{
			string folder = Path.GetDirectoryName(file);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			string temporary = file + ".tmp";
			File.WriteAllText(temporary, data.ToJsonString(format));
			File.Move(temporary, file, true);
		}
	}
}
