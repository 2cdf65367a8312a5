using System;
using System.IO;

// The example: starts at scene "logo" and reads one command a line from standard input or from a file.
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start("logo");
		using (TextReader reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
		{
			Host.RunAll(reader);
		}
	}
}
