using System;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player's part. Loads Splash, then reads commands from standard input,
/// one a line (`help` lists them). Arguments: the screen's width and height (default 1280 720).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int width = args.Length > 1 ? int.Parse(args[0]) : 1280;
		int height = args.Length > 1 ? int.Parse(args[1]) : 720;
		Host.Boot(width, height);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Host.Run(line)) break;
		}
	}
}
