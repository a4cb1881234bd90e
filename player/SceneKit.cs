using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// What the scenes are made of: layers, cameras, plain objects and NGUI buttons and labels.
	/// </summary>
	public static class SceneKit
	{
		public static readonly string[] UserLayers = {
			"Enemies", "Grid", "Tower", "WorldLimit", "Entity", "Building", "2DGUI", "ResourcePack", "EnemyGround", "Wall", "EnemySensor",
		};

		/// <summary>
		/// The GUI lies far from the world, under its own camera, with its buttons in a corner of that camera's view.
		/// </summary>
		public static readonly Vector3 GuiOrigin = new Vector3(10000f, 0f, 0f);

		public static void Layers()
		{
			for (int i = 0; i < UserLayers.Length; i++) Engine.LayerNames[8 + i] = UserLayers[i];
		}

		/// <summary>
		/// A top-down orthographic main camera over the world, and the GUI camera NGUI draws with.
		/// </summary>
		public static Camera Cameras()
		{
			GameObject main = Object("Main Camera", null);
			main.tag = "MainCamera";
			main.transform.position = new Vector3(0f, 100f, 0f);
			main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Camera cam = main.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 60f;
			GameObject gui = Object("UI Camera", null);
			gui.transform.position = GuiOrigin + new Vector3(0f, 100f, 0f);
			gui.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Camera guiCam = gui.AddComponent<Camera>();
			guiCam.orthographic = true;
			guiCam.orthographicSize = 60f;
			gui.AddComponent<UICamera>();
			UICamera.currentCamera = guiCam;
			return cam;
		}

		public static GameObject Object(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>
		/// A blank, non-looping animation clip of the given length in seconds.
		/// </summary>
		public static AnimationClip Clip(string name, float length)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.wrapMode = WrapMode.Once;
			return clip;
		}

		/// <summary>
		/// A blank mesh of the given size, so the object has render bounds.
		/// </summary>
		public static Renderer Renderer(GameObject go, Vector3 size)
		{
			Renderer renderer = go.AddComponent<MeshRenderer>();
			renderer.localSize = size;
			return renderer;
		}

		public static UILabel Label(string name, string text, GameObject parent)
		{
			UILabel label = Object(name, parent).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		/// <summary>
		/// An NGUI button: a collider on the GUI layer, a UIButton and a label.
		/// </summary>
		public static GameObject Button(string name, string text, GameObject parent)
		{
			GameObject go = Object(name, parent);
			go.layer = LayerMask.NameToLayer("2DGUI");
			go.transform.position = GuiOrigin + new Vector3(-58f, 0f, 58f);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>();
			Label("Label", text, go);
			return go;
		}
	}
}
