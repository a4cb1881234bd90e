using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The intro: its buttons load the scenes they name.
	/// </summary>
	public static class IntroScene
	{
		public static void Build()
		{
			SceneKit.Layers();
			SceneKit.Cameras();
			GameObject root = SceneKit.Object("UI Root", null);
			Intro intro = SceneKit.Object("Intro", null).AddComponent<Intro>();
			intro.items = new Intro.GUIMenuItem[] {
				new Intro.GUIMenuItem { button = SceneKit.Button("PlayButton", "Play", root), sceneToLoad = "Main" },
			};
		}
	}
}
