using System;
using System.IO;
using System.Linq;
using TowerDefence.Core;
using TowerDefence.Player;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// A test that starts the game the way the player does: the host's scenes, its frames and its
	/// commands, with a save folder of its own.
	/// </summary>
	public abstract class SceneTest : IDisposable
	{
		protected readonly string data = Path.Combine(Path.GetTempPath(), "td-tests-" + Guid.NewGuid().ToString("N"));

		protected SceneTest()
		{
			Engine.Reset();
			Engine.Echo = false;
			Directory.CreateDirectory(data);
			Engine.PersistentDataPath = data;
			Scenes.Register();
		}

		public void Dispose()
		{
			Directory.Delete(data, true);
		}

		/// <summary>
		/// Runs the commands; each must be taken (no "nothing named ..." or "... is disabled" answer)
		/// and the game must throw nothing.
		/// </summary>
		protected static void Play(params string[] commands)
		{
			foreach (string command in commands) Assert.Null(Host.Execute(command));
			Assert.Empty(Engine.Exceptions);
		}

		protected static void Start()
		{
			Engine.LoadScene(Scenes.First);
			Engine.Frame();
			Play("click PlayButton", "wait 1");
		}

		protected static void Build(string target, string button, float seconds)
		{
			Play("click " + target, "wait 0.5", "click " + button, "wait " + seconds);
		}

		protected static string[] Lines(string prefix)
		{
			return Host.Screen().Split('\n').Where(l => l.StartsWith(prefix)).ToArray();
		}

		protected static GameTechnicalLevel Level { get { return TechnicalLevelManger.GetInstance().TheLevel; } }

		protected static float Food { get { return GameResourceManger.GetInstance().storage.ResourceValue(GameResourceType.Food); } }
	}
}
