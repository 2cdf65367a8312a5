// Stand-in for the Prime31 ResultLogger helper (not the real library): prints a plugin result (Hashtable, list or value) on one line.
using System.Collections;
using System.Linq;
using UnityEngine;

public class ResultLogger
{
	public static void logHashtable(Hashtable hashtable)
	{
		Debug.Log(Format(hashtable));
	}

	static string Format(object value)
	{
		if (value == null) return "null";
		if (value is string) return (string)value;
		if (value is IDictionary)
		{
			IDictionary table = (IDictionary)value;
			return "{" + string.Join(", ", table.Keys.Cast<object>().OrderBy(k => k.ToString(), System.StringComparer.Ordinal).Select(k => k + ": " + Format(table[k]))) + "}";
		}
		if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return value.ToString();
	}
}
