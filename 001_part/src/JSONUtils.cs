using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Writes a Hashtable back to JSON text: nested Hashtables become objects, arrays and lists become
/// arrays, strings are quoted and escaped, numbers and bools are written as they are.
/// </summary>
public class JSONUtils
{
	public static string HashtableToJSON(Hashtable hash)
	{
		StringBuilder builder = new StringBuilder();
		WriteValue(builder, hash);
		return builder.ToString();
	}

	static void WriteValue(StringBuilder builder, object value)
	{
		if (value == null)
			builder.Append("null");
		else if (value is string)
			builder.Append(System.Text.Json.JsonSerializer.Serialize((string)value));
		else if (value is bool)
			builder.Append((bool)value ? "true" : "false");
		else if (value is IDictionary)
		{
			builder.Append('{');
			string separator = string.Empty;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				builder.Append(separator);
				WriteValue(builder, entry.Key.ToString());
				builder.Append(':');
				WriteValue(builder, entry.Value);
				separator = ",";
			}
			builder.Append('}');
		}
		else if (value is IEnumerable)
		{
			builder.Append('[');
			string separator = string.Empty;
			foreach (object item in (IEnumerable)value)
			{
				builder.Append(separator);
				WriteValue(builder, item);
				separator = ",";
			}
			builder.Append(']');
		}
		else
			builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
	}
}
