using System;
using System.Linq;

public static class StringExtensions
{
	public static string DecodeHtmlChars(this string source)
	{
		// Splitting on "&#x" drops the markers. For example, "A&#x41;B" gives ["A", "41;B"] and
		// then "AAB".
		string[] array = source.Split(new string[]
		{
			"&#x"
		}, StringSplitOptions.None);
		// Starts at 1 because piece 0 is the text before the first marker.
		for (int i = 1; i < array.Length; i++)
		{
			int num = array[i].IndexOf(';');
			if (num < 0)
			{
				continue;
			}
			string value = array[i].Substring(0, num);
			try
			{
				int charCode = Convert.ToInt32(value, 16);
				array[i] = (char)charCode + array[i].Substring(num + 1);
			}
			catch
			{
				// Not a code: the marker stays.
				array[i] = "&#x" + array[i];
			}
		}
		return string.Join(string.Empty, array);
	}
}
