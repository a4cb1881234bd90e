using System;
using System.IO;
using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The start: registers the scenes, loads the first and plays the commands read from standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Engine.PersistentDataPath = Environment.GetEnvironmentVariable("TD_DATA_PATH")
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TowerDefence");
			Directory.CreateDirectory(Engine.PersistentDataPath);
			Scenes.Register();
			Engine.LoadScene(Scenes.First);
			Engine.Frame();
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string output = Host.Execute(line);
				if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
			}
			if (!Engine.QuitRequested) Engine.Quit();
			return 0;
		}
	}
}
