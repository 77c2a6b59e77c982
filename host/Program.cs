using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Stands in for the Unity player: builds the game's scene, starts it, then runs one command a line
/// from standard input. The optional first argument is the data folder.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		HostScene.Build(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data"));
		HostScene.Execute("help");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine("> " + line);
			HostScene.Execute(line);
		}
	}
}
