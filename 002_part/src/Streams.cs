/*
 * Static helpers that write a string to a path, replacing the file's contents, and read a whole
 * file back as one string, logging each completion.
 */
using System.IO;
using UnityEngine;

public class Streams
{
	public static void Write(string path, string text)
	{
		using (StreamWriter streamWriter = new StreamWriter(path))
		{
			streamWriter.Write(text);
			UnityEngine.Debug.Log("..stream saved.");
		}
	}
	public static string Read(string path)
	{
		string result;
		using (StreamReader streamReader = new StreamReader(path))
		{
			result = streamReader.ReadToEnd().ToString();
			UnityEngine.Debug.Log("..stream loaded.");
		}
		return result;
	}
}
