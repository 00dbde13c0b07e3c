// Stand-in of I2 Localization: looks terms up in the tab-separated table Resources "I2Languages" (a TextAsset), in the current language's column.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// The table is the TextAsset Resources.Load&lt;TextAsset&gt;("I2Languages"), e.g.
	/// Assets/Resources/I2Languages.txt. Its first line names the languages:
	/// "Term&lt;TAB&gt;English (United States)&lt;TAB&gt;Chinese (Simplified)...", each further line is
	/// "term&lt;TAB&gt;text&lt;TAB&gt;text...". In a text, \n stands for a line break, \t for a tab and \\
	/// for a backslash. Empty lines and lines starting with '#' are skipped.
	/// </summary>
	public static class LocalizationManager
	{
		const string TableName = "I2Languages";

		static bool loaded;
		static readonly List<string> languages = new List<string>();
		static readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
		static string currentLanguage;

		/// <summary>Set to any name; until set, the table's first language ("" without a table).</summary>
		public static string CurrentLanguage
		{
			get
			{
				if (currentLanguage != null)
					return currentLanguage;
				Load();
				return languages.Count > 0 ? languages[0] : string.Empty;
			}
			set { currentLanguage = value; }
		}

		/// <summary>
		/// The term's text in the current language. An empty cell, or a language the table does not
		/// have, gives the first language's text; a term not in the table gives the term itself.
		/// </summary>
		internal static string GetTranslation(string term)
		{
			Load();
			string[] texts;
			if (term == null || !terms.TryGetValue(term, out texts))
				return term;
			int column = languages.IndexOf(CurrentLanguage);
			if (column >= 0 && column < texts.Length && texts[column].Length > 0)
				return texts[column];
			return texts.Length > 0 ? texts[0] : string.Empty;
		}

		static void Load()
		{
			if (loaded)
				return;
			loaded = true;
			TextAsset asset = Resources.Load<TextAsset>(TableName);
			if (asset == null)
			{
				Debug.LogWarning("I2 stand-in: no " + TableName + " table in Resources; terms are shown as they are");
				return;
			}
			string[] lines = asset.text.Split('\n');
			bool header = true;
			foreach (string rawLine in lines)
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Length == 0 || line[0] == '#')
					continue;
				string[] cells = line.Split('\t');
				if (header)
				{
					header = false;
					for (int i = 1; i < cells.Length; i++)
						languages.Add(cells[i].Trim());
					continue;
				}
				string[] texts = new string[Math.Max(cells.Length - 1, 0)];
				for (int i = 1; i < cells.Length; i++)
					texts[i - 1] = Unescape(cells[i]);
				terms[cells[0]] = texts;
			}
		}

		static string Unescape(string cell)
		{
			if (cell.IndexOf('\\') < 0)
				return cell;
			StringBuilder sb = new StringBuilder(cell.Length);
			for (int i = 0; i < cell.Length; i++)
			{
				char c = cell[i];
				if (c == '\\' && i + 1 < cell.Length)
				{
					char next = cell[i + 1];
					if (next == 'n' || next == 't' || next == '\\')
					{
						sb.Append(next == 'n' ? '\n' : next == 't' ? '\t' : '\\');
						i++;
						continue;
					}
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term)
		{
			return LocalizationManager.GetTranslation(term);
		}
	}
}
