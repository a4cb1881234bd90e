using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// Plays the player's part: one command a line (click NAME, key NAME, wait SECONDS, screen, pause, quit).
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Lines that describe the world objects a player sees; the scenes add their own.
		/// </summary>
		public static readonly List<Func<GameObject, string>> Describers = new List<Func<GameObject, string>>();

		public static string Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "click": return Click(arg);
				case "key": Engine.KeyDown(arg); Engine.Frame(); return null;
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds, e.g. wait 2";
					Engine.Run(seconds);
					return null;
				case "screen": return Screen();
				case "pause": Engine.Pause(true); Engine.Frame(); Engine.Pause(false); Engine.Frame(); return null;
				case "quit": Application.Quit(); Engine.Frame(); return null;
				default: return "unknown command: " + parts[0] + " (click NAME, key NAME, wait SECONDS, screen, pause, quit)";
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.SceneObjects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		public static bool IsButton(GameObject go)
		{
			return go.GetComponent<UIButton>() != null || go.GetComponent<UIEventListener>() != null;
		}

		/// <summary>
		/// A button gets NGUI's click; a world object gets the mouse over it, pressed and released.
		/// </summary>
		public static string Click(string name)
		{
			GameObject go = Find(name);
			int space = name.LastIndexOf(' ');
			float value;
			if (go == null && space > 0 && float.TryParse(name.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return Slide(name.Substring(0, space), value);
			if (go == null) return "nothing named " + name + " is shown";
			if (IsButton(go))
			{
				UIButton button = go.GetComponent<UIButton>();
				if (button != null && !button.isEnabled) return name + " is disabled";
				UICamera.hoveredObject = go;
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				UICamera.hoveredObject = null;
				Engine.Frame();
				return null;
			}
			Collider col = go.GetComponent<Collider>();
			Vector3 point = col != null ? col.bounds.center : go.transform.position;
			Engine.MousePosition = Camera.main.WorldToScreenPoint(point);
			Engine.Frame();
			Engine.MouseDown(0);
			Engine.Frame();
			Engine.MouseUp(0);
			Engine.Frame();
			return null;
		}

		/// <summary>
		/// A click on a slider at a point along it (0 its start, 1 its end) sets it there, as NGUI does.
		/// </summary>
		public static string Slide(string name, float value)
		{
			GameObject go = Find(name);
			UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
			if (slider == null) return "no slider named " + name + " is shown";
			UICamera.hoveredObject = go;
			slider.sliderValue = value;
			UICamera.hoveredObject = null;
			Engine.Frame();
			return null;
		}

		/// <summary>
		/// What a player would see: the scene, every shown label and button, and the world objects.
		/// </summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("scene ").Append(Application.loadedLevelName).Append('\n');
			foreach (GameObject go in Engine.SceneObjects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				if (IsButton(go))
				{
					UIButton button = go.GetComponent<UIButton>();
					UILabel caption = go.GetComponentInChildren<UILabel>();
					sb.Append("button ").Append(go.name);
					if (caption != null && caption.text != "") sb.Append(" \"").Append(caption.text).Append('"');
					sb.Append(button == null || button.isEnabled ? "" : " (disabled)").Append('\n');
					continue;
				}
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null) sb.Append("slider ").Append(go.name).Append(": ").Append(slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture)).Append('\n');
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && (go.transform.parent == null || !IsButton(go.transform.parent.gameObject)))
					sb.Append("label ").Append(go.name).Append(": ").Append(label.text).Append('\n');
				foreach (Func<GameObject, string> describe in Describers)
				{
					string text = describe(go);
					if (text != null) sb.Append(text).Append('\n');
				}
			}
			return sb.ToString().TrimEnd('\n');
		}
	}
}
