// The JSON string quoting that the JSON stand-ins (MiniJSON, SimpleJson, JSONObject) share.
using System.Globalization;
using System.Text;

internal static class JsonText
{
	/// <summary>Appends the string in quotes with JSON escapes; nonAscii: the characters past '~' as \u escapes too.</summary>
	public static void Quote(StringBuilder sb, string s, bool nonAscii = false)
	{
		sb.Append('"');
		foreach (char c in s ?? string.Empty)
		{
			switch (c)
			{
				case '"':
					sb.Append("\\\"");
					break;
				case '\\':
					sb.Append("\\\\");
					break;
				case '\b':
					sb.Append("\\b");
					break;
				case '\f':
					sb.Append("\\f");
					break;
				case '\n':
					sb.Append("\\n");
					break;
				case '\r':
					sb.Append("\\r");
					break;
				case '\t':
					sb.Append("\\t");
					break;
				default:
					if (c < ' ' || nonAscii && c > '~')
					{
						sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					}
					else
					{
						sb.Append(c);
					}
					break;
			}
		}
		sb.Append('"');
	}

	/// <summary>
	/// Reads the string whose opening quote is at pos and leaves pos past its closing quote, or at
	/// the fault. Null when the text ends first or a \u escape is bad; strict: also at a raw control
	/// character or an unknown escape, which are otherwise kept as they are.
	/// </summary>
	public static string Unquote(string text, ref int pos, bool strict = false)
	{
		StringBuilder sb = new StringBuilder();
		pos++;
		while (pos < text.Length)
		{
			char c = text[pos++];
			if (c == '"')
			{
				return sb.ToString();
			}
			if (strict && c < ' ')
			{
				pos--;
				return null;
			}
			if (c != '\\')
			{
				sb.Append(c);
				continue;
			}
			if (pos >= text.Length)
			{
				return null;
			}
			c = text[pos++];
			switch (c)
			{
				case 'b':
					sb.Append('\b');
					break;
				case 'f':
					sb.Append('\f');
					break;
				case 'n':
					sb.Append('\n');
					break;
				case 'r':
					sb.Append('\r');
					break;
				case 't':
					sb.Append('\t');
					break;
				case 'u':
					int code;
					if (pos + 4 > text.Length || !int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
					{
						return null;
					}
					sb.Append((char)code);
					pos += 4;
					break;
				case '"':
				case '\\':
				case '/':
					sb.Append(c);
					break;
				default:
					if (strict)
					{
						pos--;
						return null;
					}
					sb.Append(c);
					break;
			}
		}
		return null;
	}
}
