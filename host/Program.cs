using System;
using System.IO;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// The start: sets the data and resources folders, registers the scene table, loads
	/// SplashScene and then reads commands from standard input (see README).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = args.Length > 1 && args[0] == "--data" ? args[1] : Environment.GetEnvironmentVariable("BLOOMIX_DATA") ?? "data";
			Directory.CreateDirectory(data);
			var game = new Game(Path.GetFullPath(data), Console.Out);
			game.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Console.WriteLine("> " + line);
				if (!game.Run(line))
					break;
			}
			game.Quit();
			return 0;
		}
	}
}
