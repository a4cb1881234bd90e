using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The scenes of the build, in build order, each built in code in place of a scene file.
	/// </summary>
	public static class Scenes
	{
		public const string First = "Intro";

		public static void Register()
		{
			Engine.ClearScenes();
			Engine.RegisterScene("Intro", IntroScene.Build);
			Engine.RegisterScene("Main", MainScene.Build);
			if (!Host.Describers.Contains(MainScene.Describe)) Host.Describers.Add(MainScene.Describe);
		}
	}
}
